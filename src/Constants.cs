/// <summary>
/// The game's fixed values.
/// </summary>
public static class Constants
{
    // One target a level, indexed by UserPrefs.currentLevel.
    public static readonly int[] LevelTargetPoints = { 2, 4, 6 };

    public enum AttackType { STOMP }
}

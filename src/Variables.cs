/// <summary>
/// The run's state.
/// </summary>
public static class Variables
{
    public static int points;
    public static bool isAttack;
}

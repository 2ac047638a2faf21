/// <summary>
/// The game's state and its sounds.
/// </summary>
public class GameManager : SingeltonBase<GameManager>
{
    public enum SoundState { LEVELUPSOUND, BUTTONCLICKSOUND, LEVELCOMPLETIONSOUND }
    public enum GameState { GAMEPLAY, CAMERAROTATION, LEVELCOMPLETE, PAUSE }

    public GameState currentGameState = GameState.GAMEPLAY;
    public GameState previousGameState;

    public void ChangeState(SoundState sound)
    {
        SingeltonBase<SoundManager>.Instance.playGameSound(sound);
    }

    public void ChangeState(SoundState sound, GameState state)
    {
        ChangeState(sound);
        ChangeState(state);
    }

    // Moves to the state, keeping the one it leaves.
    public void ChangeState(GameState state)
    {
        if (state == currentGameState)
            return;
        previousGameState = currentGameState;
        currentGameState = state;
    }

    public GameState GetPreviousGameState()
    {
        return previousGameState;
    }
}

using UnityEngine;

public class PauseResume : MonoBehaviour
{
    // The state a pop-up interrupted becomes the previous one. Time runs on, so the pop-ups'
    // delayed calls still come.
    public void pauseGame()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.PAUSE);
    }
}

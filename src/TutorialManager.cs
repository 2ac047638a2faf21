using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public enum TutorialState { NONE, JOYSTICK_TUTORIAL, SIMPLE_ATTACK_TUTORIAL }

    public TutorialState currentTutorialState;

    public void ManageTutorials(TutorialState state)
    {
        currentTutorialState = state;
    }
}

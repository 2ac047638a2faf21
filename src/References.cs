using UnityEngine;

/// <summary>
/// The scene's wiring, filled in the inspector.
/// </summary>
public class References : MonoBehaviour
{
    public static References Instance;

    public Animator DragonAnimator, RoboAnimator;
    public Joystick Joystick;
    public TutorialManager _tutorialManager;
    public SmoothFollow smooth_follow;
    public NPCDetectionManager _npcDetectionManager;
    public PlayerAttackController _playerAttackController;
    public Transform player;

    private void Awake()
    {
        Instance = this;
    }
}

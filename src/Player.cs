/*
 * Moves a CharacterController-driven player each frame from joystick input: y drives forward and
 * backward movement and x drives turning. Input is forced to zero once the level's target points
 * are reached and during some tutorial states. The y value also selects a speed band and the
 * "motion" animator float, which is set on whichever of the robot or dragon animator is active,
 * robot checked first. Start must run InitializeComponents before Update can use the controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    #region Variable
    /// <summary>
    /// Degrees per second at full x; for example, x = 0.5 turns 32.5 degrees per second.
    /// </summary>
    float turnSpeed = 65;
    /// <summary>
    /// Subtracted from the vertical velocity each frame to keep the controller pressed down.
    /// </summary>
    float Gravity = 200;
    public float moveSpeed = 6;

   
    

    /// <summary>
    /// Last joystick values, marked ReadOnlyAttribute for display.
    /// </summary>
    [ReadOnlyAttribute]
    public float x;
    [ReadOnlyAttribute]
    public float y;
    bool isRotationStart;

    protected CharacterController controller;
    protected GameObject playerObject;
    protected Transform playerTransform;
    protected Rigidbody playerRigidbody;
    protected PlayerAnimation playerAnimation;
    protected PlayerHealth playerHealth;

    Vector3 moveDirection;
    Vector3 restrictedRotationY;
    Vector3 eulerAngles;
    Vector3 lastValidPosition;
    private int randomIdle;
    #endregion
    #region Private Methods

    void Start()
    {
        InitializeComponents();
        InitializeJoystick();
    }

    void Update()
    {
        NavigatePlayer();
    }

    public void InitializeJoystick()
    {
        x = y = 0;
    }

    public void InitializeComponents()
    {
        playerObject = gameObject;
        playerTransform = transform;
        playerRigidbody = GetComponent<Rigidbody>();
        playerAnimation = new PlayerAnimation(GetComponent<Animator>());
        playerHealth = new PlayerHealth(20);
        controller = GetComponent<CharacterController>();
    }

    /// <summary>
    /// NavigatePlayer overwrites moveSpeed whenever y reaches 0.4 or more or drops below -0.2, so
    /// the speed given here lasts only until then.
    /// </summary>
    public void IntializeParamters(float speed)
    {
        moveSpeed = speed;
        turnSpeed = 65;
    }

    public void NavigatePlayer()
    {

        // Target points are indexed by currentLevel; once they are reached, the run sound stops
        // and input is zeroed, so the player stands still.
        if (Variables.points >= Constants.LevelTargetPoints[UserPrefs.currentLevel])
        {
            SingeltonBase<SoundManager>.Instance.stopRunSound();
        }
        if (Variables.points < Constants.LevelTargetPoints[UserPrefs.currentLevel])
        {
            x = References.Instance.Joystick.position.x;
            y = References.Instance.Joystick.position.y;
        }
        if (Variables.points >= Constants.LevelTargetPoints[UserPrefs.currentLevel])
        {
            x = y = 0;
        }

        #region Tutorial Scripts
        // In the joystick tutorial turning is blocked, and the first nonzero y ends it and enables
        // the TrafficAI on the first object tagged TrafficCar. In the simple attack tutorial all
        // movement is blocked.
        if (!UserPrefs.isTutorialFinished)
        {
            if (References.Instance._tutorialManager.currentTutorialState.Equals(TutorialManager.TutorialState.JOYSTICK_TUTORIAL))
            {
                x = 0;
                if (y != 0)
                {
                    References.Instance._tutorialManager.ManageTutorials(TutorialManager.TutorialState.NONE);
                    GameObject.FindWithTag("TrafficCar").GetComponent<TrafficAI>().enabled = true;
                    GameObject.FindWithTag("TrafficCar").GetComponent<TrafficAI>().active = true;
                }
            }
            if (References.Instance._tutorialManager.currentTutorialState.Equals(TutorialManager.TutorialState.SIMPLE_ATTACK_TUTORIAL))
            {
                x = y = 0;
            }
        }
        #endregion

        // Any forward or backward input ends the camera's fight sequence.
        if (y != 0)
        {
            References.Instance.smooth_follow.isFightSequence = false;
        }
        // Bands: above 0.2 and below 0.4 sets motion 1 and volume 0.71 and keeps the speed; 0.4 to
        // 0.8 uses speed 6; 0.8 and up uses speed 8; below -0.2 reverses at 4 with motion -0.8;
        // exactly 0 stops. Other small values change nothing here but still move at the current
        // speed.
        if (y > 0.2f)
        {
            if (y > 0.1f && y < 0.4f)
            {
                SingeltonBase<SoundManager>.Instance.stopRunSound();
                SingeltonBase<SoundManager>.Instance.BackgroundSoundSource.volume = 0.71f;

                if (References.Instance.RoboAnimator.gameObject.activeInHierarchy)
                    References.Instance.RoboAnimator.SetFloat("motion", 1.0f);
                else if (References.Instance.DragonAnimator.gameObject.activeInHierarchy)
                    References.Instance.DragonAnimator.SetFloat("motion", 1.0f);
            }
            else if (y >= 0.4f && y < 0.8f)
            {
                // Volume drops only when the robot animator's base layer is in MovementBlendTree,
                // and this is checked even when the dragon is the active model.
                if (References.Instance.RoboAnimator.GetCurrentAnimatorStateInfo(0).IsName("MovementBlendTree"))
                {
                    SingeltonBase<SoundManager>.Instance.BackgroundSoundSource.volume = 0.45f;
                }

                if (References.Instance.RoboAnimator.gameObject.activeInHierarchy)
                    References.Instance.RoboAnimator.SetFloat("motion", 1.0f);
                else if (References.Instance.DragonAnimator.gameObject.activeInHierarchy)
                    References.Instance.DragonAnimator.SetFloat("motion", 1.0f);

                moveSpeed = 6;
            }
            else
            {
                if (References.Instance.RoboAnimator.GetCurrentAnimatorStateInfo(0).IsName("MovementBlendTree"))
                {
                    SingeltonBase<SoundManager>.Instance.BackgroundSoundSource.volume = 0.45f;                
                }

                if (References.Instance.RoboAnimator.gameObject.activeInHierarchy)
                    References.Instance.RoboAnimator.SetFloat("motion", 1.0f);
                else if (References.Instance.DragonAnimator.gameObject.activeInHierarchy)
                    References.Instance.DragonAnimator.SetFloat("motion", 1.0f);

                moveSpeed = 8;
            }       
        }

        else if (y < -0.2f)
        {
            moveSpeed = 4;
            if (References.Instance.RoboAnimator.gameObject.activeInHierarchy)
                References.Instance.RoboAnimator.SetFloat("motion", -0.8f);
            else if (References.Instance.DragonAnimator.gameObject.activeInHierarchy)
                References.Instance.DragonAnimator.SetFloat("motion", -0.8f);
            SingeltonBase<SoundManager>.Instance.BackgroundSoundSource.volume = 0.45f;
        }

        else if (y == 0)
        {
            if (References.Instance.RoboAnimator.gameObject.activeInHierarchy)
                References.Instance.RoboAnimator.SetFloat("motion", 0);
            else if (References.Instance.DragonAnimator.gameObject.activeInHierarchy)
                References.Instance.DragonAnimator.SetFloat("motion", 0);
            SingeltonBase<SoundManager>.Instance.stopRunSound();
        }
        // Forward is the local z axis scaled by y. For example, y = 0.5 at speed 6 gives 3 units/s
        // forward; with Gravity 200 and a 0.02 s frame it gives -4 vertically, so Move shifts the
        // player 0.06 forward and 0.08 down.
        moveDirection = new Vector3(0, 0, y);
        moveDirection = transform.TransformDirection(moveDirection);
        moveDirection *= moveSpeed;
        moveDirection.y -= Gravity * Time.deltaTime;
        // Move is skipped while the controller is disabled, but the turn below still applies.
        if (controller.enabled == true)
            controller.Move(moveDirection * Time.deltaTime);
        moveDirection.y -= Gravity * Time.deltaTime;
        // A 0.01 deadzone keeps tiny x values from turning the player.
        if (x > 0.01f || x < -0.01f)
            transform.Rotate(0, x * turnSpeed * Time.deltaTime, 0);
    }

    public void GetHit(int damage, int hitTrigger)
    {
        // Only switches the Animator to root motion.
        GetComponent<Animator>().applyRootMotion = true;
    }

    //make this player's animation on getting damage.
    public void HitAnimation()
    {
        playerAnimation.GetHitAnimation();
    }

    private void restartGamePlay()
    {
        // Reloads the scene named "Gameplay".
        Application.LoadLevel("Gameplay");

    }



    protected void startRotaion()
    {
        isRotationStart = true;
    }

    private void SetRandomIdle()
    {
        // The integer Random.Range(0, 3) yields 0, 1 or 2, and that value is written as "Idle" on
        // the active animator, with the robot checked first.
        randomIdle = Random.Range(0, 3);
        if (randomIdle == 0)
        {
            if (References.Instance.RoboAnimator.gameObject.activeInHierarchy)
                References.Instance.RoboAnimator.SetInteger("Idle", 0);
            else if (References.Instance.DragonAnimator.gameObject.activeInHierarchy)
                References.Instance.DragonAnimator.SetInteger("Idle", 0);
        }

        if (randomIdle == 1)
        {
            if (References.Instance.RoboAnimator.gameObject.activeInHierarchy)
                References.Instance.RoboAnimator.SetInteger("Idle", 1);
            else if (References.Instance.DragonAnimator.gameObject.activeInHierarchy)
                References.Instance.DragonAnimator.SetInteger("Idle", 1);
        }

        if (randomIdle == 2)
        {
            if (References.Instance.RoboAnimator.gameObject.activeInHierarchy)
                References.Instance.RoboAnimator.SetInteger("Idle", 2);
            else if (References.Instance.DragonAnimator.gameObject.activeInHierarchy)
                References.Instance.DragonAnimator.SetInteger("Idle", 2);
        }     
    }
    #endregion
}

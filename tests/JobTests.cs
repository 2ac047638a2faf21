/*
 * Exercises the gameplay scene end to end with xUnit. The constructor resets saved preferences,
 * builds the scene and captures console output. Each test drives the scene by moving the joystick,
 * sending messages to named objects and stepping fixed 0.1-second frames. Results are read back
 * from transforms, animator parameters, sound sources, game state and saved preferences, while
 * sounds, opened links and analytics events are counted as lines of the captured output. Movement
 * tests come first, then the dragon's attacks and enemy behaviour, then the rating and more-games
 * popups.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameState = GameManager.GameState;

// The tests share the engine's scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/jobs.md, then the rules they rest on, through the example's scene.
public class JobTests
{
    readonly StringWriter log = new StringWriter();
    readonly Transform player;
    readonly Animator dragon;
    readonly DinoAttackController attacks;

    /// <summary>
    /// xUnit makes a new instance for every test, so this reset runs before each one. Preferences
    /// are set and saved before Scene.Build. The console is redirected only afterwards, so nothing
    /// written while the scene is built reaches the log that Lines reads.
    /// </summary>
    public JobTests()
    {
        Application.LoadLevel("Gameplay");
        Variables.points = 0;
        UserPrefs.isSound = UserPrefs.isMusic = true;
        UserPrefs.isRatesUS = UserPrefs.isTutorialFinished = UserPrefs.isAmazonBuild = false;
        UserPrefs.currentLevel = 0;
        UserPrefs.Save();
        Scene.Build();
        Console.SetOut(log);
        player = References.Instance.player;
        dragon = References.Instance.DragonAnimator;
        attacks = dragon.GetComponent<DinoAttackController>();
    }

    static GameObject Find(string name) => GameObject.Find(name);
    static void Send(string target, string method, object value = null) => Find(target).SendMessage(method, value);
    static SoundManager Sounds => SingeltonBase<SoundManager>.Instance;
    static GameState State => SingeltonBase<GameManager>.Instance.currentGameState;
    /// <summary>
    /// Counts live transforms with exactly this name, so spawned effects are matched by their
    /// "(Clone)" names; tests use it to see them appear and disappear.
    /// </summary>
    static int Count(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name);
    /// <summary>
    /// Counts output lines that begin with the prefix, so a short prefix such as "OpenURL" counts
    /// every opened link, whatever its address.
    /// </summary>
    int Lines(string start) => log.ToString().Split('\n').Count(line => line.StartsWith(start));

    /// <summary>
    /// Every frame advances 0.1 seconds, so Frames(n) covers n / 10 seconds; the waits below are
    /// measured in these steps.
    /// </summary>
    static void Frames(int count)
    {
        for (; count > 0; count--)
            Engine.RunFrame(0.1f);
    }

    /// <summary>
    /// Sets the stick and then runs one frame, so each call both feeds the input and advances 0.1
    /// seconds.
    /// </summary>
    static void Joystick(float x, float y)
    {
        References.Instance.Joystick.position = new Vector2(x, y);
        Frames(1);
    }

    // Attacks the named target, left alone in front of the player.
    static GameObject Alone(string name)
    {
        // The named object goes 4 units ahead of a player at the origin and every other candidate
        // goes to (100, 0, 100). Names not in the scene, such as destroyed objects, are skipped by
        // the null check, so a name matching none of them leaves no target.
        foreach (string other in new[] { "TrafficCar", "Enemy", "RobotEnemy", "Villain" })
            Find(other)?.transform.position = other == name ? new Vector3(0, 0, 4) : new Vector3(100, 0, 100);
        Send("Dragon", "AttackFire");
        // Looked up after the attack, so a name absent from the scene gives null, as
        // AttackFireWithoutTargetStillAttacks expects.
        return Find(name);
    }

    [Fact]
    public void JoystickMovesAndTurnsThePlayer()
    {
        // Starting one unit up shows that the frame also brings y to 0. Full forward input at
        // speed 8 for one 0.1-second frame gives the 0.8 step in z.
        player.position = new Vector3(0, 1, 0);
        References.Instance.smooth_follow.isFightSequence = true;
        Joystick(0, 1);
        Assert.Equal(new Vector3(0, 0, 0.8f), player.position);
        Assert.Equal(1f, dragon.GetFloat("motion"));
        Assert.False(References.Instance.smooth_follow.isFightSequence);
        // Pure sideways input turns the player 6.5 degrees in one frame, but it sets motion to 0
        // and keeps the run sound off.
        Joystick(1, 0);
        Assert.Equal(6.5f, player.rotation.eulerAngles.y, 3);
        Assert.Equal(0f, dragon.GetFloat("motion"));
        Assert.False(Sounds.RunSoundSource.isPlaying);
    }

    [Fact]
    public void JoystickBandsSetSpeedMotionAndVolume()
    {
        Player script = player.GetComponent<Player>();
        // The asserted bands: 0.9 gives speed 8 and full music volume; 0.5 gives speed 6 with the
        // run sound; 0.3 keeps speed 6 but lowers the volume to 0.71 and stops the run sound.
        Joystick(0, 0.9f);
        Assert.Equal(8, script.moveSpeed);
        Assert.Equal(1f, Sounds.BackgroundSoundSource.volume);
        Joystick(0, 0.5f);
        Assert.Equal(6, script.moveSpeed);
        Assert.True(Sounds.RunSoundSource.isPlaying);
        Joystick(0, 0.3f);
        Assert.Equal(6, script.moveSpeed);
        Assert.Equal(0.71f, Sounds.BackgroundSoundSource.volume);
        Assert.False(Sounds.RunSoundSource.isPlaying);
        // With the robot's movement state playing, the same 0.9 input lowers the volume to 0.45
        // instead.
        References.Instance.RoboAnimator.Play("MovementBlendTree");
        Joystick(0, 0.9f);
        Assert.Equal(0.45f, Sounds.BackgroundSoundSource.volume);
        // Backward input gives speed 4 and a dragon motion of -0.8.
        Joystick(0, -0.5f);
        Assert.Equal(4, script.moveSpeed);
        Assert.Equal(-0.8f, dragon.GetFloat("motion"));
        // Once the robot is active, its animator takes the motion value 1 while the dragon's stays
        // at -0.8, and an x of 0.005 leaves the heading at 0.
        References.Instance.RoboAnimator.gameObject.SetActive(true);
        Joystick(0.005f, 1);
        Assert.Equal(1f, References.Instance.RoboAnimator.GetFloat("motion"));
        Assert.Equal(-0.8f, dragon.GetFloat("motion"));
        Assert.Equal(0f, player.rotation.eulerAngles.y);
    }

    [Fact]
    public void LevelTargetStopsThePlayer()
    {
        UserPrefs.currentLevel = 1;
        Variables.points = 3;
        // The expected 0.3 in z equals 6 × 0.5 × 0.1, which is one frame at speed 6 and input 0.5.
        // So once points reach 4 on level 1, the second frame adds neither movement nor a turn.
        Joystick(0, 0.5f);
        Variables.points = 4;
        Joystick(1, 1);
        Assert.Equal(0.3f, player.position.z, 3);
        Assert.Equal(0f, player.rotation.eulerAngles.y);
        Assert.False(Sounds.RunSoundSource.isPlaying);
    }

    [Fact]
    public void JoystickTutorialIgnoresTurningAndEndsOnForwardInput()
    {
        TutorialManager tutorial = References.Instance._tutorialManager;
        TrafficAI traffic = Find("TrafficCar").GetComponent<TrafficAI>();
        tutorial.ManageTutorials(TutorialManager.TutorialState.JOYSTICK_TUTORIAL);
        // Sideways input neither ends the joystick tutorial nor starts traffic. Forward input ends
        // it, turns traffic on and moves the player 0.8 straight along z.
        Joystick(1, 0);
        Assert.Equal(TutorialManager.TutorialState.JOYSTICK_TUTORIAL, tutorial.currentTutorialState);
        Assert.False(traffic.enabled || traffic.active);
        Joystick(1, 1);
        Assert.Equal(TutorialManager.TutorialState.NONE, tutorial.currentTutorialState);
        Assert.True(traffic.enabled && traffic.active);
        Assert.Equal(new Vector3(0, 0, 0.8f), player.position);
    }

    [Fact]
    public void AttackTutorialLocksMovementUntilTheTutorialIsFinished()
    {
        // During the simple attack tutorial, input leaves the player at the origin; marking the
        // tutorial finished lets the next forward input move it.
        References.Instance._tutorialManager.ManageTutorials(TutorialManager.TutorialState.SIMPLE_ATTACK_TUTORIAL);
        Joystick(1, 1);
        Assert.Equal(new Vector3(0, 0, 0), player.position);
        UserPrefs.isTutorialFinished = true;
        Joystick(0, 1);
        Assert.Equal(new Vector3(0, 0, 0.8f), player.position);
    }

    [Fact]
    public void PlayerHit()
    {
        Frames(1);
        // A hit followed by the HitAnimation message turns root motion on and sets the Hit
        // parameter.
        player.GetComponent<Player>().GetHit(5, 1);
        Send("Player", "HitAnimation");
        Assert.True(player.GetComponent<Animator>().applyRootMotion);
        Assert.True((bool)player.GetComponent<Animator>().parameters["Hit"]);
    }

    [Fact]
    public void AttackFireFreezesTheFirstTargetAndTurnsThePlayerToIt()
    {
        TrafficAI traffic = Find("TrafficCar").GetComponent<TrafficAI>();
        traffic.active = true;
        // The car is 4 right, 3 up and 2 ahead of a player at the origin. The turn ignores height,
        // so pitch stays 0 and yaw is atan2(4, 2) = 63.43 degrees, reached one frame after the
        // attack.
        traffic.transform.position = new Vector3(4, 3, 2);
        Send("Dragon", "AttackFire");
        Assert.False(traffic.active);
        Assert.Equal(1, dragon.GetInteger("attack"));
        Frames(1);
        Assert.Equal(63.43f, player.rotation.eulerAngles.y, 2);
        Assert.Equal(0f, player.rotation.eulerAngles.x);
    }

    [Fact]
    public void AttackFireWithoutTargetStillAttacks()
    {
        // With every candidate far away, the attack still sets attack to 1 and leaves the enemy
        // wandering, and KillEnemy then clears isAttack.
        Assert.Null(Alone("none"));
        Assert.Equal(1, dragon.GetInteger("attack"));
        Assert.True(Find("Enemy").GetComponent<WanderingAI>().enabled);
        Variables.isAttack = true;
        Send("Dragon", "KillEnemy");
        Assert.False(Variables.isAttack);
    }

    [Fact]
    public void BiteHoldsTheVictimThenLetsItGoAndStomps()
    {
        GameObject car = Find("TrafficCar");
        GameObject enemy = Find("Enemy");
        // The enemy's agent is turned off and the enemy is placed 2.5 behind the player. The bite
        // then sets attack to 5, parents the car to headOfCroc and puts stompEffect2 where the car
        // is.
        enemy.GetComponent<NavMeshAgent>().enabled = false;
        enemy.transform.position = new Vector3(0, 0, -2.5f);
        Send("Dragon", "BiteAttack");
        Assert.Equal(5, dragon.GetInteger("attack"));
        Assert.Same(attacks.headOfCroc, car.transform.parent);
        Assert.Equal(car.transform.position, Find("stompEffect2(Clone)").transform.position);
        // The car is still held after 14 frames (1.4 seconds) and is released by the 15th, when
        // the enemy behind is gone and one point has been scored.
        Frames(14);
        Assert.Same(attacks.headOfCroc, car.transform.parent);
        Frames(1);
        Assert.Null(car.transform.parent);
        Assert.True(enemy == null);
        Assert.Equal(1, Variables.points);
    }

    [Fact]
    public void TailAndSimpleAttacks()
    {
        Send("Dragon", "tailAttack");
        Assert.Equal(3, dragon.GetInteger("attack"));
        Send("Dragon", "SimpleAttack");
        Assert.Equal(2, dragon.GetInteger("attack"));
    }

    [Fact]
    public void FiringPutsEffectsAtTheFirePoints()
    {
        // Fire places the first blast at FirePosition1, and five frames later there are two of
        // them.
        Send("Dragon", "Fire");
        Assert.Equal(attacks.FirePosition1.transform.position, Find("MouthBlast(Clone)").transform.position);
        Frames(5);
        Assert.Equal(2, Count("MouthBlast(Clone)"));
        Send("Dragon", "FireNew");
        Send("Dragon", "FireCrawl");
        Assert.Equal(attacks.ShoulderPosition1.transform.position, Find("ShoulderBlast(Clone)").transform.position);
        Assert.Equal(attacks.CrawlPosition1.transform.position, Find("ShoulderFire(Clone)").transform.position);
        // After Fire, FireNew and FireCrawl, the counts are 5 bullet effects, 2 shoulder blasts, 2
        // shoulder fires and three fire sounds.
        Assert.Equal(new[] { 5, 2, 2 }, new[] { Count("BulletEffect(Clone)"), Count("ShoulderBlast(Clone)"), Count("ShoulderFire(Clone)") });
        Assert.Equal(3, Lines("Sound Fire"));
    }

    [Fact]
    public void FootprintsPlayTheStepOnlyWhenSoundIsOn()
    {
        // Sound is switched off between the two feet, so only the right step is heard, though both
        // footprint particle systems play.
        Send("Dragon", "LeaveRightFootPrint");
        UserPrefs.isSound = false;
        Send("Dragon", "LeaveLeftFootPrint");
        Assert.Equal(1, Lines("Sound Footstep"));
        Assert.True(Find("RightFootPrint").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Find("LeftFootPrint").GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void StompKillsNearbyEnemiesShakesTheCameraAndShowsTheTail()
    {
        Transform camera = Camera.main.transform;
        Vector3 cameraAt = camera.position;
        GameObject car = Find("TrafficCar");
        // The stomp plays the level-up sound and shows the tail trail at once. After one frame the
        // nearby car is destroyed for a point and the camera is displaced. After the second frame
        // the camera is back and its shake is off, and ten frames in total hide the trail.
        Send("Dragon", "SimpleStomp");
        Assert.Equal(1, Lines("Sound LevelUp"));
        Assert.True(attacks.tailtrail.activeSelf);
        Frames(1);
        Assert.True(car == null);
        Assert.Equal(1, Variables.points);
        Assert.NotEqual(cameraAt, camera.position);
        Frames(1);
        Assert.Equal(cameraAt, camera.position);
        Assert.False(camera.GetComponent<ObjectShake>().enabled);
        Frames(8);
        Assert.False(attacks.tailtrail.activeSelf);
        Send("Dragon", "StompEffect");
        Assert.Equal(attacks.stompAttackTransform.position, Find("stompEffect(Clone)").transform.position);
    }

    [Fact]
    public void KillEnemyHurtsAHeldVillain()
    {
        // The attack disables the villain's controller and behaviour tree. A frame later,
        // KillEnemy leaves health at 50, sets GotHit and spawns one of the two hit effects, which
        // are gone five frames later.
        GameObject villain = Alone("Villain");
        Assert.False(villain.GetComponent<NPCSuperVillian>().enabled || villain.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled);
        Frames(1);
        Send("Dragon", "KillEnemy");
        Assert.Equal(50, villain.GetComponent<NPCSuperVillian>().health);
        Assert.True(villain.GetComponent<Animator>().GetBool("GotHit"));
        Assert.Equal(1, Count("HitEffect1(Clone)") + Count("HitEffect2(Clone)"));
        Frames(5);
        Assert.Equal(0, Count("HitEffect1(Clone)") + Count("HitEffect2(Clone)"));
    }

    [Fact]
    public void KillEnemyDependsOnTheTargetsTag()
    {
        // The robot only drops to 50 health, while Enemy and TrafficCar are destroyed, together
        // leaving two Effect7 clones and two points. With the target's tag set to Untagged,
        // KillEnemy still clears isAttack.
        GameObject robot = Alone("RobotEnemy");
        Assert.False(robot.GetComponent<NPCRobotMovement>().enabled);
        Send("Dragon", "KillEnemy");
        Assert.Equal(50, robot.GetComponent<EnemyHealthController>().health);
        Frames(1);
        GameObject enemy = Alone("Enemy");
        Assert.False(enemy.GetComponent<NavMeshAgent>().enabled || enemy.GetComponent<WanderingAI>().enabled);
        Send("Dragon", "KillEnemy");
        Frames(1);
        GameObject car = Alone("TrafficCar");
        Send("Dragon", "KillEnemy");
        Frames(1);
        Assert.True(enemy == null && car == null);
        Assert.Equal(2, Count("Effect7(Clone)"));
        Assert.Equal(2, Variables.points);
        Alone("RobotEnemy").tag = "Untagged";
        Variables.isAttack = true;
        Send("Dragon", "KillEnemy");
        Assert.False(Variables.isAttack);
    }

    [Fact]
    public void EmptyBodyMovesUnderBodyParentAndBackWithItsPose()
    {
        // After a round trip under BodyParent and back to RootParent, the local position is
        // unchanged and the local yaw is 30 degrees.
        Vector3 position = attacks.EmptyBody.localPosition;
        Send("Dragon", "SetEmptyBodyParent");
        Assert.Same(attacks.BodyParent, attacks.EmptyBody.parent);
        Send("Dragon", "RemoveEmptyBodyParent");
        Assert.Same(attacks.RootParent, attacks.EmptyBody.parent);
        Assert.Equal(position, attacks.EmptyBody.localPosition);
        Assert.Equal(30, attacks.EmptyBody.localEulerAngles.y, 3);
    }

    [Fact]
    public void WandererPicksANewPointWhenItArrivesOrHasNoPath()
    {
        NavMeshAgent agent = Find("Enemy").GetComponent<NavMeshAgent>();
        // The first destination lies on y = 0 within 200 units of (10, 0, 10). Standing 0.5 from
        // it counts as arriving, and clearing hasPath also forces a new point. Re-enabling the
        // wanderer turns its agent back on.
        Vector3 first = agent.destination;
        Assert.True(agent.hasPath && first.y == 0);
        Assert.InRange(Vector3.Distance(first, new Vector3(10, 0, 10)), 0, 200);
        agent.transform.position = first + new Vector3(0.5f, 0, 0);
        Frames(1);
        Assert.NotEqual(first, agent.destination);
        Vector3 second = agent.destination;
        agent.hasPath = false;
        Frames(1);
        Assert.NotEqual(second, agent.destination);
        WanderingAI wanderer = agent.GetComponent<WanderingAI>();
        wanderer.enabled = agent.enabled = false;
        wanderer.enabled = true;
        Assert.True(agent.enabled);
    }

    [Fact]
    public void DetectorRunsWhileThePlayerIsInside()
    {
        GameObject detector = Find("Detector");
        NavMeshAgent agent = Find("Enemy").GetComponent<NavMeshAgent>();
        Animator animator = agent.GetComponent<Animator>();
        // The enemy walks at speed 2 until the player enters the detector, then runs at 4; only
        // the player's exit, not the car's, returns it to walking speed.
        Assert.True(detector.GetComponent<Rigidbody>().isKinematic);
        Frames(1);
        Assert.Equal(2, agent.speed);
        Assert.True(animator.GetBool("Walk") && !animator.GetBool("Run"));
        detector.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Assert.Equal(4, agent.speed);
        Assert.True(animator.GetBool("Run") && !animator.GetBool("Walk"));
        detector.SendMessage("OnTriggerExit", Find("TrafficCar").GetComponent<Collider>());
        Assert.Equal(4, agent.speed);
        detector.SendMessage("OnTriggerExit", player.GetComponent<Collider>());
        Assert.Equal(2, agent.speed);
    }

    [Fact]
    public void EnjoyingYesOpensTheStarRating()
    {
        // Opening the confirmation mutes the music and pauses the game. A product of two counts is
        // 1 only when both are 1, so Yes plays exactly one click and logs exactly one event. On
        // the next frame it swaps this popup for LevelRateUs.
        Scene.Open("RateUsConfirmation");
        Assert.True(Sounds.BackgroundSoundSource.mute);
        Assert.Equal(GameState.PAUSE, State);
        Send("RateUsConfirmation", "onBtnYes");
        Frames(1);
        Assert.Equal(1, Lines("Sound ButtonClick") * Lines("Analytics RateUs:Enjoying_Yes"));
        Assert.NotNull(Find("LevelRateUs(Clone)"));
        Assert.Null(Find("RateUsConfirmation"));
    }

    [Fact]
    public void EnjoyingNoCompletesTheLevelOnlyFromGameplay()
    {
        Scene.Open("RateUsConfirmation");
        // From gameplay, No saves isRatesUS, unmutes, completes the level and logs its event. When
        // the popup is reopened from the completed level, the same button leaves the game paused.
        Send("RateUsConfirmation", "onBtnNo");
        Assert.Equal(1, PlayerPrefs.GetInt("isRatesUS"));
        Assert.False(Sounds.BackgroundSoundSource.mute);
        Assert.Equal(GameState.LEVELCOMPLETE, State);
        Assert.Equal(1, Lines("Analytics RateUs:Enjoying_No"));
        Frames(1);
        Assert.Null(Find("RateUsConfirmation"));
        Scene.Open("RateUsConfirmation");
        Send("RateUsConfirmation", "onBtnNo");
        Assert.Equal(GameState.PAUSE, State);
    }

    [Fact]
    public void RatingAStarTogglesItsStarsThenOpensTheStore()
    {
        // Music is muted first so the test can see rating unmute it. Star3 turns on toggles 1 to 3
        // only, and five frames later the store link opens and the level completes.
        Sounds.MuteMusic();
        Scene.Open("LevelRateUs");
        Frames(1);
        Assert.Equal(GameState.PAUSE, State);
        Assert.True(SingeltonBase<SubMenuManager>.Instance.background.activeSelf);
        Send("Star3", "BtnOnClick");
        for (int i = 1; i <= 5; i++)
            Assert.Equal(i <= 3, Find("Image" + i).GetComponent<Toggle>().isOn);
        Assert.Equal(1, PlayerPrefs.GetInt("isRatesUS"));
        Frames(5);
        Assert.Equal(1, Lines("OpenURL market://"));
        Assert.False(Sounds.BackgroundSoundSource.mute);
        Assert.Equal(GameState.LEVELCOMPLETE, State);
        Assert.Null(Find("LevelRateUs"));
    }

    [Fact]
    public void NeverLaterCancelAndReview()
    {
        // Each pass resets the rating flag and reopens the popup. Never and Review save the flag,
        // only Cancel leaves the music muted, and every button closes the popup and completes the
        // level.
        foreach (string button in new[] { "btn_Never", "btn_Later", "btn_Cancel", "btn_Review" })
        {
            UserPrefs.isRatesUS = false;
            UserPrefs.Save();
            Sounds.MuteMusic();
            Scene.Open("LevelRateUs");
            Frames(1);
            Send(button, "BtnOnClick");
            Frames(5);
            Assert.Null(Find("LevelRateUs"));
            Assert.Equal(GameState.LEVELCOMPLETE, State);
            Assert.Equal(button == "btn_Never" || button == "btn_Review", PlayerPrefs.GetInt("isRatesUS") == 1);
            Assert.Equal(button == "btn_Cancel", Sounds.BackgroundSoundSource.mute);
            // Returning to gameplay makes each button start from the same state as the first one
            // did.
            SingeltonBase<GameManager>.Instance.ChangeState(GameState.GAMEPLAY);
        }
        // The three analytics prefixes add up to three events, and only one link is opened over
        // all four passes.
        Assert.Equal(3, Lines("Analytics RateUS:Never") + Lines("Analytics RateUS:Later") + Lines("Analytics RateUS:Cancel"));
        Assert.Equal(1, Lines("OpenURL"));
    }

    [Fact]
    public void StarRatingFillsStarsThenOpensTheStore()
    {
        Scene.Open("RateUsStars");
        Frames(1);
        Transform filled = Find("FilledStars").transform, empty = Find("EmptyStars").transform;
        // Star4 activates filled images 1 to 4 and empty image 5. Five frames later exactly one
        // store link and one click are logged, the flag is saved and the popup is closed.
        Send("Star4", "BtnOnClick");
        for (int i = 1; i <= 5; i++)
            Assert.Equal(new[] { i <= 4, i > 4 }, new[] { filled.FindChild("Image" + i).gameObject.activeSelf, empty.FindChild("Image" + i).gameObject.activeSelf });
        Frames(5);
        Assert.Equal(1, Lines("OpenURL market://") * Lines("Sound ButtonClick"));
        Assert.Equal(1, PlayerPrefs.GetInt("isRatesUS"));
        Assert.Equal(GameState.LEVELCOMPLETE, State);
        Assert.Null(Find("RateUsStars"));
    }

    [Fact]
    public void MoreGamesYesOpensTheDeveloperPageAndNoCloses()
    {
        // Yes and No both close the popup, but only Yes opens the developer page.
        Scene.Open("MoreGames");
        Send("MoreGames", "Button_Yes");
        Frames(1);
        Assert.Null(Find("MoreGames"));
        Scene.Open("MoreGames");
        Send("MoreGames", "Button_No");
        Frames(1);
        Assert.Null(Find("MoreGames"));
        Assert.Equal(1, Lines("OpenURL https://play.google.com/store/apps/developer"));
    }

    [Fact]
    public void AmazonBuildOpensAmazonPages()
    {
        // With the Amazon flag set, the developer page uses the ?s= link, while the review button
        // and the star rating each use the ?p= link. The total of three shows that no other link
        // is opened.
        UserPrefs.isAmazonBuild = true;
        Scene.Open("MoreGames");
        Send("MoreGames", "Button_Yes");
        Scene.Open("LevelRateUs");
        Frames(1);
        Send("btn_Review", "BtnOnClick");
        Frames(5);
        Scene.Open("RateUsStars");
        Frames(1);
        Send("Star1", "BtnOnClick");
        Frames(5);
        Assert.Equal(1, Lines("OpenURL amzn://apps/android?s="));
        Assert.Equal(2, Lines("OpenURL amzn://apps/android?p="));
        Assert.Equal(3, Lines("OpenURL"));
    }
}

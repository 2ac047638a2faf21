using System;
using System.IO;
using System.Linq;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share the engine's scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/jobs.md, then the rules they rest on, each through the example's
/// scene and the engine's frames.
/// </summary>
public class JobTests
{
    readonly StringWriter log = new StringWriter();
    readonly Transform player;
    readonly Animator dragon;
    readonly DinoAttackController attacks;

    public JobTests()
    {
        Application.LoadLevel("Gameplay");
        Variables.points = 0;
        Variables.isAttack = false;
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
    static GameManager.GameState State => SingeltonBase<GameManager>.Instance.currentGameState;
    static int Count(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name);
    string Log => log.ToString();

    static void Frames(int count)
    {
        for (; count > 0; count--)
            Engine.RunFrame(0.1f);
    }

    static void Joystick(float x, float y)
    {
        References.Instance.Joystick.position = new Vector2(x, y);
        Frames(1);
    }

    // Leaves the named target alone in front of the player, the other targets far away.
    static GameObject Alone(string name)
    {
        foreach (string other in new[] { "TrafficCar", "Enemy", "RobotEnemy", "Villain" })
            Find(other)?.transform.position = other == name ? new Vector3(0, 0, 4) : new Vector3(100, 0, 100);
        Send("Dragon", "AttackFire");
        return Find(name);
    }

    [Fact]
    public void JoystickMovesAndTurnsThePlayer()
    {
        player.position = new Vector3(0, 1, 0);
        References.Instance.smooth_follow.isFightSequence = true;
        Joystick(0, 1);
        Assert.Equal(new Vector3(0, 0, 0.8f), player.position);
        Assert.Equal(1f, dragon.GetFloat("motion"));
        Assert.False(References.Instance.smooth_follow.isFightSequence);
        Joystick(1, 0);
        Assert.Equal(6.5f, player.rotation.eulerAngles.y, 3);
        Assert.Equal(0f, dragon.GetFloat("motion"));
        Assert.False(Sounds.RunSoundSource.isPlaying);
    }

    [Fact]
    public void JoystickBandsSetSpeedMotionAndVolume()
    {
        Player script = player.GetComponent<Player>();
        Joystick(0, 0.5f);
        Assert.Equal(6, script.moveSpeed);
        Assert.True(Sounds.RunSoundSource.isPlaying);
        Joystick(0, 0.3f);
        Assert.Equal(6, script.moveSpeed);
        Assert.Equal(0.71f, Sounds.BackgroundSoundSource.volume);
        Assert.False(Sounds.RunSoundSource.isPlaying);
        Joystick(0, 0.9f);
        Assert.Equal(8, script.moveSpeed);
        Assert.Equal(0.71f, Sounds.BackgroundSoundSource.volume);
        References.Instance.RoboAnimator.Play("MovementBlendTree");
        Joystick(0, 0.9f);
        Assert.Equal(0.45f, Sounds.BackgroundSoundSource.volume);
        Joystick(0, -0.5f);
        Assert.Equal(4, script.moveSpeed);
        Assert.Equal(-0.8f, dragon.GetFloat("motion"));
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
        Joystick(0, 0.5f);
        Assert.Equal(0.3f, player.position.z, 3);
        Variables.points = 4;
        Joystick(1, 1);
        Assert.Equal(0.3f, player.position.z, 3);
        Assert.Equal(0f, player.rotation.eulerAngles.y);
        Assert.False(Sounds.RunSoundSource.isPlaying);
    }

    [Fact]
    public void JoystickTutorialIgnoresTurningAndEndsOnForwardInput()
    {
        References.Instance._tutorialManager.ManageTutorials(TutorialManager.TutorialState.JOYSTICK_TUTORIAL);
        TrafficAI traffic = Find("TrafficCar").GetComponent<TrafficAI>();
        Joystick(1, 0);
        Assert.Equal(TutorialManager.TutorialState.JOYSTICK_TUTORIAL, References.Instance._tutorialManager.currentTutorialState);
        Assert.False(traffic.enabled || traffic.active);
        Joystick(1, 1);
        Assert.Equal(TutorialManager.TutorialState.NONE, References.Instance._tutorialManager.currentTutorialState);
        Assert.True(traffic.enabled && traffic.active);
        Assert.Equal(new Vector3(0, 0, 0.8f), player.position);
    }

    [Fact]
    public void AttackTutorialLocksMovementUntilTheTutorialIsFinished()
    {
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
        player.GetComponent<Player>().GetHit(5, 1);
        Send("Player", "HitAnimation");
        Animator animator = player.GetComponent<Animator>();
        Assert.True(animator.applyRootMotion);
        Assert.True((bool)animator.parameters["Hit"]);
    }

    [Fact]
    public void AttackFireFreezesTheFirstTargetAndTurnsThePlayerToIt()
    {
        GameObject car = Find("TrafficCar");
        car.GetComponent<TrafficAI>().active = true;
        car.transform.position = new Vector3(4, 3, 2);
        Send("Dragon", "AttackFire");
        Assert.False(car.GetComponent<TrafficAI>().active);
        Assert.Equal(1, dragon.GetInteger("attack"));
        Frames(1);
        Assert.Equal(63.43f, player.rotation.eulerAngles.y, 2);
        Assert.Equal(0f, player.rotation.eulerAngles.x);
    }

    [Fact]
    public void AttackFireWithoutTargetStillAttacks()
    {
        foreach (string name in new[] { "TrafficCar", "Enemy", "Villain" })
            Find(name).transform.position = new Vector3(100, 0, 100);
        Send("Dragon", "AttackFire");
        Assert.Equal(1, dragon.GetInteger("attack"));
        Assert.True(Find("Enemy").GetComponent<WanderingAI>().enabled);
    }

    [Fact]
    public void BiteHoldsTheVictimThenLetsItGoAndStomps()
    {
        GameObject car = Find("TrafficCar");
        GameObject enemy = Find("Enemy");
        enemy.GetComponent<NavMeshAgent>().enabled = false;
        enemy.transform.position = new Vector3(0, 0, -2.5f);
        Send("Dragon", "BiteAttack");
        Assert.Equal(5, dragon.GetInteger("attack"));
        Assert.Same(attacks.headOfCroc, car.transform.parent);
        Assert.Equal(car.transform.position, Find("stompEffect2(Clone)").transform.position);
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
        Send("Dragon", "Fire");
        Assert.Contains("Sound Fire", Log);
        Assert.Equal(attacks.FirePosition1.transform.position, Find("BulletEffect(Clone)").transform.position);
        Assert.Equal(1, Count("MouthBlast(Clone)"));
        Frames(5);
        Assert.Equal(2, Count("MouthBlast(Clone)"));
        Send("Dragon", "FireNew");
        Send("Dragon", "FireCrawl");
        Assert.Equal(5, Count("BulletEffect(Clone)"));
        Assert.Equal(attacks.ShoulderPosition2.transform.position, UnityEngine.Object.FindObjectsOfType<Transform>().Last(t => t.name == "ShoulderBlast(Clone)").position);
        Assert.Equal(attacks.CrawlPosition2.transform.position, Find("ShoulderFire(Clone)").transform.position + (attacks.CrawlPosition2.transform.position - attacks.CrawlPosition1.transform.position));
        Assert.Equal(2, Count("ShoulderFire(Clone)"));
    }

    [Fact]
    public void FootprintsPlayTheStepOnlyWhenSoundIsOn()
    {
        Send("Dragon", "LeaveRightFootPrint");
        Assert.Contains("Sound Footstep", Log);
        Assert.True(Find("RightFootPrint").GetComponent<ParticleSystem>().isPlaying);
        UserPrefs.isSound = false;
        log.GetStringBuilder().Clear();
        Send("Dragon", "LeaveLeftFootPrint");
        Assert.DoesNotContain("Footstep", Log);
        Assert.True(Find("LeftFootPrint").GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void StompKillsNearbyEnemiesShakesTheCameraAndShowsTheTail()
    {
        Transform camera = Camera.main.transform;
        Vector3 cameraAt = camera.position;
        GameObject car = Find("TrafficCar");
        Send("Dragon", "SimpleStomp");
        Assert.Contains("Sound LevelUp", Log);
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
        GameObject villain = Alone("Villain");
        Assert.False(villain.GetComponent<NPCSuperVillian>().enabled || villain.GetComponent<BehaviorTree>().enabled);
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
        GameObject robot = Alone("RobotEnemy");
        Assert.False(robot.GetComponent<NPCRobotMovement>().enabled);
        Send("Dragon", "KillEnemy");
        Assert.Equal(50, robot.GetComponent<EnemyHealthController>().health);
        Frames(1);
        GameObject enemy = Alone("Enemy");
        Assert.False(enemy.GetComponent<NavMeshAgent>().enabled || enemy.GetComponent<WanderingAI>().enabled);
        Send("Dragon", "KillEnemy");
        Frames(1);
        Assert.True(enemy == null);
        Assert.Equal(1, Count("Effect7(Clone)"));
        Assert.Equal(1, Variables.points);
        GameObject car = Alone("TrafficCar");
        Send("Dragon", "KillEnemy");
        Frames(1);
        Assert.True(car == null);
        Assert.Equal(2, Count("Effect7(Clone)"));
        Alone("RobotEnemy").tag = "Untagged";
        Variables.isAttack = true;
        Send("Dragon", "KillEnemy");
        Assert.False(Variables.isAttack);
    }

    [Fact]
    public void EmptyBodyMovesUnderBodyParentAndBackWithItsPose()
    {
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
        GameObject enemy = Find("Enemy");
        NavMeshAgent agent = enemy.GetComponent<NavMeshAgent>();
        WanderingAI wanderer = enemy.GetComponent<WanderingAI>();
        Vector3 first = agent.destination;
        Assert.True(agent.hasPath);
        Assert.Equal(0, first.y);
        Assert.InRange(Vector3.Distance(first, new Vector3(10, 0, 10)), 0, 200);
        enemy.transform.position = first + new Vector3(0.5f, 0, 0);
        Frames(1);
        Assert.NotEqual(first, agent.destination);
        Vector3 second = agent.destination;
        agent.hasPath = false;
        Frames(1);
        Assert.NotEqual(second, agent.destination);
        wanderer.enabled = agent.enabled = false;
        wanderer.enabled = true;
        Assert.True(agent.enabled);
    }

    [Fact]
    public void DetectorRunsWhileThePlayerIsInside()
    {
        GameObject detector = Find("Detector");
        GameObject enemy = Find("Enemy");
        Assert.True(detector.GetComponent<Rigidbody>().isKinematic);
        Frames(1);
        Assert.Equal(4, enemy.GetComponent<NavMeshAgent>().speed);
        detector.SendMessage("OnTriggerExit", Find("TrafficCar").GetComponent<Collider>());
        Assert.Equal(4, enemy.GetComponent<NavMeshAgent>().speed);
        detector.SendMessage("OnTriggerExit", player.GetComponent<Collider>());
        Assert.Equal(2, enemy.GetComponent<NavMeshAgent>().speed);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Walk") && !enemy.GetComponent<Animator>().GetBool("Run"));
        detector.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Assert.Equal(4, enemy.GetComponent<NavMeshAgent>().speed);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Run") && !enemy.GetComponent<Animator>().GetBool("Walk"));
    }

    [Fact]
    public void EnjoyingYesOpensTheStarRating()
    {
        Scene.Open("RateUsConfirmation");
        Assert.True(Sounds.BackgroundSoundSource.mute);
        Assert.Equal(GameManager.GameState.PAUSE, State);
        Send("RateUsConfirmation", "onBtnYes");
        Frames(1);
        Assert.Contains("Sound ButtonClick", Log);
        Assert.Contains("Analytics RateUs:Enjoying_Yes", Log);
        Assert.NotNull(Find("LevelRateUs(Clone)"));
        Assert.Null(Find("RateUsConfirmation"));
    }

    [Fact]
    public void EnjoyingNoCompletesTheLevelOnlyFromGameplay()
    {
        Scene.Open("RateUsConfirmation");
        Send("RateUsConfirmation", "onBtnNo");
        Assert.Equal(1, PlayerPrefs.GetInt("isRatesUS"));
        Assert.False(Sounds.BackgroundSoundSource.mute);
        Assert.Equal(GameManager.GameState.LEVELCOMPLETE, State);
        Assert.Contains("Analytics RateUs:Enjoying_No", Log);
        Frames(1);
        Assert.Null(Find("RateUsConfirmation"));
        Scene.Open("RateUsConfirmation");
        Send("RateUsConfirmation", "onBtnNo");
        Assert.Equal(GameManager.GameState.PAUSE, State);
    }

    [Fact]
    public void RatingAStarTogglesItsStarsThenOpensTheStore()
    {
        Sounds.MuteMusic();
        Scene.Open("LevelRateUs");
        Frames(1);
        Assert.Equal(GameManager.GameState.PAUSE, State);
        Assert.True(SingeltonBase<SubMenuManager>.Instance.background.activeSelf);
        Send("Star3", "BtnOnClick");
        for (int i = 1; i <= 5; i++)
            Assert.Equal(i <= 3, Find("Image" + i).GetComponent<Toggle>().isOn);
        Assert.Equal(1, PlayerPrefs.GetInt("isRatesUS"));
        Frames(5);
        Assert.Contains("OpenURL market://", Log);
        Assert.False(Sounds.BackgroundSoundSource.mute);
        Assert.Equal(GameManager.GameState.LEVELCOMPLETE, State);
        Assert.Null(Find("LevelRateUs"));
    }

    [Fact]
    public void RateUsButtonsOtherThanStars()
    {
        foreach (string button in new[] { "btn_Never", "btn_Later", "btn_Cancel", "btn_Review" })
        {
            UserPrefs.isRatesUS = false;
            Sounds.MuteMusic();
            Scene.Open("LevelRateUs");
            Frames(1);
            Send(button, "BtnOnClick");
            Frames(5);
            Assert.Null(Find("LevelRateUs"));
            Assert.Equal(button != "btn_Never", State == GameManager.GameState.LEVELCOMPLETE);
            Assert.Equal(button == "btn_Never" || button == "btn_Review", UserPrefs.isRatesUS);
            Assert.Equal(button == "btn_Never" || button == "btn_Cancel", Sounds.BackgroundSoundSource.mute);
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.GAMEPLAY);
        }
        Assert.Contains("Analytics RateUS:Never", Log);
        Assert.Contains("Analytics RateUS:Later", Log);
        Assert.Contains("Analytics RateUS:Cancel", Log);
        Assert.Single(Log.Split('\n'), line => line.StartsWith("OpenURL"));
    }

    [Fact]
    public void StarRatingFillsStarsThenOpensTheStore()
    {
        Scene.Open("RateUsStars");
        Frames(1);
        Transform filled = Find("FilledStars").transform, empty = Find("EmptyStars").transform;
        Send("Star4", "BtnOnClick");
        for (int i = 1; i <= 5; i++)
        {
            Assert.Equal(i <= 4, filled.FindChild("Image" + i).gameObject.activeSelf);
            Assert.Equal(i > 4, empty.FindChild("Image" + i).gameObject.activeSelf);
        }
        Frames(5);
        Assert.Contains("OpenURL market://", Log);
        Assert.Contains("Sound ButtonClick", Log);
        Assert.True(UserPrefs.isRatesUS);
        Assert.Equal(GameManager.GameState.LEVELCOMPLETE, State);
        Assert.Null(Find("RateUsStars"));
    }

    [Fact]
    public void MoreGamesYesOpensTheDeveloperPageAndNoCloses()
    {
        Scene.Open("MoreGames");
        Send("MoreGames", "Button_Yes");
        Frames(1);
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer", Log);
        Assert.Null(Find("MoreGames"));
        Scene.Open("MoreGames");
        Send("MoreGames", "Button_No");
        Frames(1);
        Assert.Null(Find("MoreGames"));
    }

    [Fact]
    public void AmazonBuildOpensAmazonPages()
    {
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
        Assert.Contains("OpenURL amzn://apps/android?s=", Log);
        Assert.Equal(2, Log.Split('\n').Count(line => line.StartsWith("OpenURL amzn://apps/android?p=")));
        Assert.DoesNotContain("market://", Log);
    }
}

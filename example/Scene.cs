// The example's part of the engine: the game's scene and pop-ups as their level and prefabs would
// hold them, made in code.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    public static void Build()
    {
        GameObject manager = new GameObject("Manager") { tag = "Manager" };
        References references = manager.AddComponent<References>();
        SoundManager sounds = manager.AddComponent<SoundManager>();
        sounds.BackgroundSoundSource = Source(manager, "Music");
        sounds.SoundSource = Source(manager, "Sound");
        sounds.RunSoundSource = Source(manager, "RunSound");
        sounds.playerSounds = new[] { Clip("Footstep"), Clip("Fire") };
        sounds.gameSounds = new[] { Clip("LevelUp"), Clip("ButtonClick"), Clip("LevelComplete") };
        sounds.BackgroundSoundSource.Play();
        sounds.RunSoundSource.Play();
        manager.AddComponent<GameManager>();
        manager.AddComponent<GAManager>();
        GameObject background = Child(manager, "MenuBackground");
        background.SetActive(false);
        manager.AddComponent<SubMenuManager>().background = background;
        manager.AddComponent<PauseResume>();
        references._tutorialManager = manager.AddComponent<TutorialManager>();
        references._npcDetectionManager = manager.AddComponent<NPCDetectionManager>();
        references._playerAttackController = manager.AddComponent<PlayerAttackController>();
        references._playerAttackController.hit_effects = new[] { Child(manager, "HitEffect1"), Child(manager, "HitEffect2") };

        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 5, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<ObjectShake>().enabled = false;
        references.smooth_follow = camera.AddComponent<SmoothFollow>();
        references.Joystick = new GameObject("Joystick").AddComponent<Joystick>();

        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<CharacterController>();
        player.AddComponent<Animator>();
        player.AddComponent<Player>();
        references.player = player.transform;
        references._playerAttackController.player_hit_Effect_position = Child(player, "HitPoint").transform;
        GameObject dragon = Child(player, "Dragon");
        references.DragonAnimator = dragon.AddComponent<Animator>();
        DinoAttackController attacks = dragon.AddComponent<DinoAttackController>();
        // Every inspector field gets a small child of the dragon, named after the field.
        int index = 0;
        foreach (FieldInfo field in typeof(DinoAttackController).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (field.FieldType != typeof(GameObject) && field.FieldType != typeof(Transform) && field.FieldType != typeof(ParticleSystem))
                continue;
            GameObject part = Child(dragon, field.Name);
            part.transform.localPosition = new Vector3(0, 1, 0.1f * index++);
            field.SetValue(attacks, field.FieldType == typeof(GameObject) ? part : field.FieldType == typeof(Transform) ? part.transform : part.AddComponent<ParticleSystem>());
        }
        attacks.tailtrail.SetActive(false);
        attacks.EmptyBody.SetParent(attacks.RootParent);
        attacks.EmptyBody.localPosition = new Vector3(0, 0.5f, 0);
        attacks.EmptyBody.localEulerAngles = new Vector3(0, 30, 0);
        attacks.BodyParent.localEulerAngles = new Vector3(0, 90, 0);
        GameObject robot = Child(player, "Robot");
        references.RoboAnimator = robot.AddComponent<Animator>();
        robot.SetActive(false);

        GameObject car = Prop("TrafficCar", "TrafficCar", new Vector3(0, 0, 4));
        TrafficAI traffic = car.AddComponent<TrafficAI>();
        traffic.enabled = false;

        GameObject enemy = Prop("Enemy", "Enemy", new Vector3(10, 0, 10));
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<Animator>();
        enemy.AddComponent<WanderingAI>();
        GameObject detector = Child(enemy, "Detector");
        detector.AddComponent<Collider>();
        detector.AddComponent<PlayerDetection>();

        GameObject robotEnemy = Prop("RobotEnemy", "Robot", new Vector3(-15, 0, 20));
        robotEnemy.AddComponent<EnemyHealthController>();
        robotEnemy.AddComponent<NPCRobotMovement>();

        GameObject villain = Prop("Villain", "SuperVillian", new Vector3(15, 0, -5));
        villain.AddComponent<Animator>();
        villain.AddComponent<NPCSuperVillian>();
        villain.AddComponent<BehaviorDesigner.Runtime.BehaviorTree>();
    }

    public static void Open(string popup)
    {
        GameObject root = new GameObject(popup);
        if (popup == "RateUsConfirmation")
            root.AddComponent<RateUsConfirmationListener>();
        else if (popup == "MoreGames")
        {
            root.tag = "Popup";
            root.AddComponent<MoreGamesListener>();
        }
        else if (popup == "LevelRateUs")
        {
            root.tag = "RateUs";
            GameObject panel = Child(root, "StarsPanel");
            panel.tag = "StarsPanel";
            for (int i = 1; i <= 5; i++)
                Child(panel, "Image" + i).AddComponent<Toggle>();
            foreach (string button in new[] { "btn_Never", "btn_Later", "btn_Cancel", "btn_Review", "Star1", "Star2", "Star3", "Star4", "Star5" })
                Child(root, button).AddComponent<LevelRateUsListener>();
        }
        else if (popup == "RateUsStars")
        {
            root.tag = "RateUs";
            GameObject filled = Child(root, "FilledStars");
            GameObject empty = Child(root, "EmptyStars");
            for (int i = 1; i <= 5; i++)
            {
                Child(filled, "Image" + i).SetActive(false);
                Child(empty, "Image" + i);
                Child(root, "Star" + i).AddComponent<RateUsContoller>();
            }
        }
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = Vector3.zero;
        return child;
    }

    static GameObject Prop(string name, string tag, Vector3 position)
    {
        GameObject prop = new GameObject(name) { tag = tag };
        prop.transform.position = position;
        prop.AddComponent<Collider>();
        return prop;
    }

    static AudioSource Source(GameObject manager, string name)
    {
        AudioSource source = Child(manager, name).AddComponent<AudioSource>();
        source.clip = Clip(name);
        return source;
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }
}

// The start: does the host's part, what Unity and the scenes would do. It builds the menu,
// presses LoadGame, builds the scene that loads and plays it to the round's end.
using System;
using System.Reflection;
using Cinemachine;
using PathCreation;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds a menu scene, presses LoadGame, then builds whichever scene became active in its place
/// and plays it frame by frame. Every scene is built under an inactive root and switched on in one
/// step, so the scripts' Awake and OnEnable run only once the whole tree exists.
/// </summary>
public static class Example
{
    /// <summary>
    /// One frame in seconds: 0.05 gives 20 frames a second, so Play's cap of 60 / Step is 1200
    /// frames and its report every 20 frames comes once a simulated second.
    /// </summary>
    public const float Step = 0.05f;
    // Prefabs wait under an inactive holder, outside the scene.
    static Transform assets;

    /// <summary>
    /// Returns 1 if the round has not ended after a minute, and 0 after printing the end-of-round
    /// board.
    /// </summary>
    public static int Main(string[] args)
    {
        // An optional stored level: above the last bonus level, LoadGame picks the bonus round.
        if (args.Length > 0) PlayerPrefs.SetInt("playerLevel", int.Parse(args[0]));
        Menu();
        Object.FindObjectOfType<UILoaderButton>().LoadGame();
        // One simulated second of frames passes before the active scene's build index is read.
        Run(1);
        int scene = SceneManager.GetActiveScene().buildIndex;
        Console.WriteLine("Loaded scene " + scene);
        // Index 2 is the bonus range set in Menu, so any other index is treated as a race.
        // Building the round here takes the place of the scene Unity would load.
        if (scene == 2) Bonus();
        else Race();
        Object.FindObjectOfType<PlayerInputUI>().Move(true);
        // Play returns false when the minute runs out while the state is still Gameplay.
        if (!Play(true)) return 1;
        Console.WriteLine("Game over");
        foreach (Transform place in Object.FindObjectOfType<UILeaderBoard>().infoPlaces)
        {
            UILeaderInfo row = place.GetComponentInChildren<UILeaderInfo>();
            // A place with no UILeaderInfo under it prints nothing.
            if (row == null) continue;
            // The winner image wins over the dead image, and a row with neither shows its place
            // text.
            string mark = row.firstImage.gameObject.activeSelf ? "winner" : row.deadImage.gameObject.activeSelf ? "dead" : row.placeText.text;
            Console.WriteLine($"  {mark,-7}{row.nameText.text,-12}panel {row.mainPanel.color} text {row.nameText.color}");
        }
        return 0;
    }

    public static void Run(float seconds)
    {
        // The end is half a step early so float rounding cannot add a frame: from time 0 with
        // seconds 1, end is 0.975 and 20 frames reach about 1.0; against an end of exactly 1, a
        // sum of 0.99999 would run a 21st frame.
        for (float end = Time.time + seconds - Step / 2; Time.time < end;) Engine.Frame(Step);
    }

    // Runs the round to its end, a minute at most, and tells whether it ended.
    public static bool Play(bool report)
    {
        // The state is checked before every frame, so the loop stops on the frame after
        // StartGameOver.
        for (int frame = 1; frame <= 60 / Step && GameManager.instance.gameState == GameManager.GameState.Gameplay; frame++)
        {
            Engine.Frame(Step);
            if (report && frame % 20 == 0)
            {
                Console.WriteLine($"{Time.time:F0}s, camera {CameraController.instance.cameraAngle}");
                foreach (CharacterController racer in GameManager.instance.players)
                {
                    // P0 prints the runner's share of the path as a whole percent, so 0.5 prints
                    // as 50.
                    Console.WriteLine($"  {racer.name,-22}{racer.GetCurrentPosNormilized(),6:P0}{(racer.IsDown ? " down" : "")}");
                }
            }
        }
        // True only when the round reached GameOver, not when the frame cap ran out.
        return GameManager.instance.gameState == GameManager.GameState.GameOver;
    }

    public static void Menu()
    {
        Transform scene = NewScene();
        // Loader, animator and button share one object, which is how Main finds the button with
        // FindObjectOfType.
        LevelLoader loader = Make("LevelLoader", scene, typeof(Animator), typeof(LevelLoader), typeof(UILoaderButton)).GetComponent<LevelLoader>();
        // Build index 1 is the only race scene and 2 the only bonus scene; Main's check for 2
        // depends on this.
        loader.raceScenes = new LevelLoader.Range { first = 1, last = 1 };
        loader.bonusScenes = new LevelLoader.Range { first = 2, last = 2 };
        scene.gameObject.SetActive(true);
    }

    public static void Race()
    {
        Transform scene = Round(GameManager.LevelType.Normal);
        // The player runs fastest at 6 in the middle lane; the two bots run at 5.5 and 5, offset
        // 0.8 to either side, and start without input.
        CharacterController player = Runner("Player", scene, 6, 0, typeof(PlayerInput));
        // The "Player" tag gives this runner the larger tracker icon in GameManager.Start.
        player.gameObject.tag = "Player";
        // EventTrigger compares against this target, so only the player turns the camera.
        scene.GetComponentInChildren<CameraController>().target = player.transform;
        Runner("Bot", scene, 5.5f, -0.8f, typeof(RandomName)).runAtStart = true;
        Runner("Bot", scene, 5, 0.8f, typeof(RandomName)).runAtStart = true;
        Obstacle("Spikes", scene, new Vector3(0, 0, 10), 0.5f, typeof(Animator), typeof(Spikes)).GetComponent<Spikes>().beginAt = 0.5f;
        // The path runs straight along z from 0, so a pad's z equals its distance along the path:
        // ladder at 20, ladder exit at 28, jump at 40.
        Pad(scene, 20, ActionTrigger.TriggerType.Ladder, false);
        Pad(scene, 28, ActionTrigger.TriggerType.Ladder, true);
        Pad(scene, 40, ActionTrigger.TriggerType.Jump, false);

        PathEvents events = Add<PathEvents>("PathEvents", scene);
        // Set is needed because these fields are private and serialized.
        Set(events, "path", scene.GetComponentInChildren<PathCreator>());
        // The trigger prefab sits under the inactive assets holder, so it never takes part in play
        // itself.
        Set(events, "evenTriggerPrefab", Make("EventTrigger", assets, typeof(Collider), typeof(EventTrigger)));
        // At path distance 5 the view turns to the side, and at 45 to the top.
        events.pathEvents = new[] { new PathEvents.PathEvent { distance = 5, cameraAngle = CameraController.CameraAngle.Side }, new PathEvents.PathEvent { distance = 45, cameraAngle = CameraController.CameraAngle.Top } };
        // The editor validated it twice: once to make the triggers, once to place them.
        Engine.Send(events, "OnValidate");
        Engine.Send(events, "OnValidate");
        Add<UICoinsDisplay>("Coins", scene).coinsText = Add<Text>("Text", scene);
        scene.gameObject.SetActive(true);
    }

    public static void Bonus(int characters = 5)
    {
        Transform scene = Round(GameManager.LevelType.Bonus);
        Add<CinemachineTargetGroup>("TargetGroup", scene);
        BonusCharacterController crowd = Add<BonusCharacterController>("Crowd", scene);
        crowd.characters = characters;
        // The bonus prefab is a runner with a BonusCharacter role, kept under the inactive assets
        // holder.
        Set(crowd, "bonusCharacterPrefab", Runner("BonusCharacter", assets, 5, 0, typeof(BonusCharacter)).gameObject);
        Transform[] spawnPoints = new Transform[characters];
        for (int i = 0; i < characters; i++)
        {
            spawnPoints[i] = Make("SpawnPoint", crowd.transform).transform;
            // Integer division centres the row: with 5 characters, characters / 2 is 2, so x runs
            // from -2 to 2, and odd indexes sit one unit back at z -1.
            spawnPoints[i].localPosition = new Vector3(i - characters / 2, 0, -(i % 2));
        }
        Set(crowd, "spawnPoints", spawnPoints);
        foreach (float x in new[] { -1.5f, 1.5f })
        {
            // Two hammers at x -1.5 and 1.5, 20 units along the path, each with a radius of 1.5.
            GameObject hammer = Obstacle("Hammer", scene, new Vector3(x, 0, 20), 1.5f, typeof(Rigidbody), typeof(Rotating));
            Set(hammer.GetComponent<Rotating>(), "rotatingPart", hammer.GetComponent<Rigidbody>());
        }
        scene.gameObject.SetActive(true);
    }

    // What both rounds hold: the path, the game manager with its trackers and end-of-round board,
    // the camera and the run button.
    static Transform Round(GameManager.LevelType levelType)
    {
        Transform scene = NewScene();
        // A single straight segment 60 units long.
        Add<PathCreator>("Path", scene).path = new VertexPath(new Vector3(0, 0, 0), new Vector3(0, 0, 60));
        GameManager manager = Add<GameManager>("GameManager", scene);
        manager.levelType = levelType;
        // Offsets are indexed by CameraAngle, so their order must follow the enum: Back, Side,
        // Top.
        Add<CameraController>("Camera", scene).offsets = new[] { new Vector3(0, 3, -6), new Vector3(6, 2, 0), new Vector3(0, 12, 0) };
        Add<PlayerInputUI>("RunButton", scene);
        Set(manager, "progressBar", Make("ProgressBar", scene).transform);
        GameObject tracker = Make("Tracker", assets, typeof(RectTransform), typeof(Image), typeof(Tracker));
        Set(tracker.GetComponent<Tracker>(), "image", tracker.GetComponent<Image>());
        Set(manager, "trackerPrefab", tracker);

        UILeaderBoard board = Add<UILeaderBoard>("GameOverPanel", scene);
        // Hidden until StartGameOver switches it on.
        board.gameObject.SetActive(false);
        // Three places, one for each of the three racers in a race.
        board.infoPlaces = new[] { Make("Place", board.transform).transform, Make("Place", board.transform).transform, Make("Place", board.transform).transform };
        UILeaderInfo info = Make("LeaderInfo", assets, typeof(Image), typeof(UILeaderInfo)).GetComponent<UILeaderInfo>();
        board.leaderInfoPrefab = info.gameObject;
        info.mainPanel = info.GetComponent<Image>();
        info.placeText = Add<Text>("Place", info.transform);
        info.nameText = Add<Text>("Name", info.transform);
        info.firstImage = Add<Image>("First", info.transform);
        info.deadImage = Add<Image>("Dead", info.transform);
        info.lineAnim = Add<Animator>("Line", info.transform);
        info.colorSets = new UILeaderInfo.ColorSets
        {
            place = new UILeaderInfo.ColorSet { panelColor = new Color(0.9f, 0.9f, 0.9f), textColor = new Color(0, 0, 0) },
            dead = new UILeaderInfo.ColorSet { panelColor = new Color(0.3f, 0.3f, 0.3f), textColor = new Color(0, 0, 0) },
            player = new UILeaderInfo.ColorSet { panelColor = new Color(0.2f, 0.4f, 1), textColor = new Color(1, 1, 0) }
        };
        Set(manager, "gameOverPanel", board.gameObject);
        return scene;
    }

    static CharacterController Runner(string name, Transform parent, float speed, float lane, Type role)
    {
        // The role type comes last, after the parts that every runner shares.
        GameObject runner = Make(name, parent, typeof(SkinnedMeshRenderer), typeof(Animator), typeof(Collider), typeof(CharacterSkin), typeof(CharacterController), role);
        CharacterController controller = runner.GetComponent<CharacterController>();
        controller.speed = speed;
        controller.offset = new Vector3(lane, 0, 0);
        return controller;
    }

    static GameObject Obstacle(string name, Transform scene, Vector3 position, float radius, params Type[] parts)
    {
        GameObject obstacle = Make(name, scene, parts);
        obstacle.tag = "Obstacle";
        obstacle.transform.localPosition = position;
        obstacle.AddComponent<Collider>().radius = radius;
        // The scripts are gathered before Obstacle is added, so its list holds only the parts'
        // scripts and never itself.
        MonoBehaviour[] behaviours = obstacle.GetComponents<MonoBehaviour>();
        // global:: is needed because this method's name hides the Obstacle class.
        obstacle.AddComponent<global::Obstacle>().monoBehaviours = behaviours;
        return obstacle;
    }

    static void Pad(Transform scene, float z, ActionTrigger.TriggerType type, bool isExit)
    {
        // The object is named after the type, with Exit added for an exit pad, e.g. "LadderExit".
        ActionTrigger pad = Add<ActionTrigger>(type + (isExit ? "Exit" : ""), scene);
        pad.transform.localPosition = new Vector3(0, 0, z);
        pad.gameObject.AddComponent<Collider>().radius = 2;
        pad.triggerType = type;
        pad.isExit = isExit;
    }

    // A new scene, whose root stays inactive until it is built.
    static Transform NewScene()
    {
        // Each scene starts from an empty world with a fresh assets holder, so prefabs from the
        // scene before are gone.
        Engine.Clear();
        assets = Make("Assets", null).transform;
        return Make("Scene", null).transform;
    }

    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject made = new GameObject(name);
        // Only roots start inactive; a child stays active itself and goes live when its root does.
        if (parent == null) made.SetActive(false);
        else made.transform.SetParent(parent);
        // A component added under an inactive root gets no Awake until that root is switched on.
        foreach (Type type in components) made.AddComponent(type);
        return made;
    }

    public static T Add<T>(string name, Transform parent) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();

    // Sets a serialized field as the scene holds it.
    public static void Set(object target, string field, object value)
    {
        // Only non-public instance fields are found; a public or misspelt name makes GetField
        // return null and SetValue throw.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}

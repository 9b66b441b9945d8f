/*
 * Builds both scenes in code: Register gives Host one build method per scene index, and Host runs
 * it when that scene loads. BuildGame lays out the world, a camera rig whose camera carries the
 * score and the game-over panel, the corgi, the orbiting chaser and the platforms.
 * BuildCharacterSelect lays out the carousel, the selector and its buttons. Make and Box are the
 * shared helpers for objects and colliders.
 */
using UnityEngine;

/// <summary>
/// The host's part that the Unity editor would hold: scene 0 (the game) and scene 1 (character
/// select), built in code from the game's scripts. Art is blank: empty materials, meshes and clips.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The platforms and the space reservation sit on this layer. PlatformUnderChaser masks with 1
    /// &lt;&lt; 8, which is 256, so its ray meets nothing else.
    /// </summary>
    public const int PlatformLayer = 8;

    public static void Register()
    {
        Host.RegisterScene(0, BuildGame);
        Host.RegisterScene(1, BuildCharacterSelect);
    }

    /// <summary>
    /// With a null parent the object stays at the root, where its local position is its world
    /// position. The tag is set in the initializer, before any component is added.
    /// </summary>
    private static GameObject Make(string name, Transform parent, Vector3 localPosition, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>
    /// Triggers are used only for the coin and the selector; the platforms, buttons and corgi get
    /// solid boxes.
    /// </summary>
    private static BoxCollider Box(GameObject go, Vector3 size, bool isTrigger = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    private static void BuildGame()
    {
        LoadSeason seasons = Make("Seasons", null, Vector3.zero).AddComponent<LoadSeason>();
        seasons.Seasons = new[] { new Material(), new Material(), new Material(), new Material() };
        GameObject ground = Make("Ground", null, new Vector3(0f, -5f, 0f));
        ground.AddComponent<MeshRenderer>();
        ground.AddComponent<LoadSeasonMaterial>();
        GameObject sky = Make("Sky", null, new Vector3(0f, -20f, 0f));
        sky.AddComponent<MeshRenderer>();
        sky.AddComponent<SkyChange>();
        Make("Screen Resolution", null, Vector3.zero).AddComponent<ScreenResolution>();
        GameObject audio = Make("Audio Manager", null, Vector3.zero);
        // The AudioSource must come before AudioManager. In Unity, AddComponent runs Awake at once
        // on an active object, and Awake fetches this AudioSource for PlayAudioClip; added later,
        // that field would stay null.
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioManager>();
        Make("Leaderboards And Achievements", null, Vector3.zero).AddComponent<LeaderboardsAndAchievements>();
        Make("Advertisement Interstitial", null, Vector3.zero).AddComponent<AdvertisementInterstitial>();

        // FollowTarget moves the rig at speed 5. The camera hangs off the rig at a fixed local
        // offset and angle, so it moves with the rig and keeps its view.
        GameObject rig = Make("Camera Rig", null, new Vector3(0f, -1f, 0f));
        rig.AddComponent<FollowTarget>().MovementSpeed = 5f;
        GameObject camera = Make("Main Camera", rig.transform, new Vector3(-12f, 14f, -12f), "MainCamera");
        camera.transform.localEulerAngles = new Vector3(30f, 45f, 0f);
        camera.AddComponent<Camera>().orthographicSize = 8f;
        camera.AddComponent<CameraRotation>().RotationSpeed = 5f;
        camera.AddComponent<CameraZoomOut>().TransitionSpeed = 5f;
        // As a child one unit ahead, the shutter stays just in front of the camera.
        GameObject shutter = Make("Shutter", camera.transform, new Vector3(0f, 0f, 1f));
        shutter.AddComponent<MeshRenderer>();
        shutter.AddComponent<Shutter>();
        // The score and the panel are children of the camera, so they travel with it.
        BuildScore(camera.transform);
        BuildGameOverPanel(camera.transform);

        GameObject corgi = Make("Corgi", null, Vector3.zero, "Player");
        // A centre of 0.5 puts the unit box between the corgi's feet and one unit above them.
        Box(corgi, Vector3.one).center = new Vector3(0f, 0.5f, 0f);
        // Kinematic, so in Unity gravity and forces leave it alone; only scripts move it.
        corgi.AddComponent<Rigidbody>().isKinematic = true;
        corgi.AddComponent<Corgi>();

        GameObject chaser = Make("Chaser", null, Vector3.zero);
        chaser.AddComponent<ChaseObject>();
        // The chase object is 1.8 up and 2.4 out from Chaser. ChaseObjectRotation turns it about
        // its parent's y axis at 90° a second, so it circles at radius 2.4 once every 4 seconds.
        // PlatformUnderChaser casts its ray from this object.
        GameObject chaseObject = Make("Chase Object", chaser.transform, new Vector3(0f, 1.8f, 2.4f), "ChaseObject");
        chaseObject.AddComponent<ChaseObjectRotation>().RotationSpeed = 90f;
        Make("Chaser Model", chaseObject.transform, Vector3.zero).AddComponent<CharacterModel>().Name = "Ball";

        BuildPlatforms();
    }

    /// <summary>
    /// Each digit has ten children, 0 to 9, of which only 0 is shown; tens and hundreds start hidden.
    /// </summary>
    private static void BuildScore(Transform camera)
    {
        Score score = Make("Score", camera, new Vector3(0f, 5f, 10f)).AddComponent<Score>();
        score.TransitionOutSpeed = 3f;
        Digit[] digits = new Digit[3];
        string[] names = { "Ones", "Tens", "Hundreds" };
        for (int i = 0; i < 3; i++)
        {
            digits[i] = Make(names[i], score.transform, Vector3.zero).AddComponent<Digit>();
            digits[i].Digits = new GameObject[10];
            for (int n = 0; n < 10; n++)
            {
                // Digit n is stored at index n, so an index is the value that digit shows.
                digits[i].Digits[n] = Make(names[i] + " " + n, digits[i].transform, Vector3.zero);
                digits[i].Digits[n].SetActive(n == 0);
            }
            digits[i].gameObject.SetActive(i == 0);
        }
        // The score gets its digits only after all three are built.
        score.OnesDigit = digits[0];
        score.TensDigit = digits[1];
        score.HundredsDigit = digits[2];
    }

    /// <summary>
    /// Every child slides in from below when the screenshot is taken; each button dips when pressed.
    /// </summary>
    private static void BuildGameOverPanel(Transform camera)
    {
        GameObject panel = Make("Game Over Panel", camera, new Vector3(0f, 0f, 8f));
        panel.AddComponent<Transitions>();
        string[] names = { "Restart", "Share", "Leaderboard", "Achievements", "Audio", "Characters", "Best Score", "Screenshot" };
        GameObject[] items = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // Items run from x -3.5 to 3.5, one unit apart. With boxes 0.9 wide, that leaves 0.1
            // between neighbours.
            items[i] = Make(names[i], panel.transform, new Vector3(-3.5f + i, -3f, 0f));
            Box(items[i], new Vector3(0.9f, 0.9f, 0.2f));
            Transition transition = items[i].AddComponent<Transition>();
            transition.offScreenY = -15f;
            transition.overShootY = 5f;
            // Delays step by 0.05 s, so the eighth item starts 0.35 s after the first.
            transition.timeDelay = 0.05f * i;
            // Only the first six, Restart to Characters, get GameOverButton; Best Score and
            // Screenshot do not.
            if (i < 6)
                items[i].AddComponent<GameOverButton>();
        }
        items[0].AddComponent<RestartButton>();
        // Restart alone hovers, at speed 4 and height 0.2.
        ButtonHover hover = items[0].AddComponent<ButtonHover>();
        hover.Speed = 4f;
        hover.HeightOffset = 0.2f;
        items[1].AddComponent<ShareButton>();
        items[2].AddComponent<LeaderboardButton>();
        items[3].AddComponent<AchievementsButton>();
        // The audio button gets a MeshFilter ahead of AudioButton, whose ActiveMaterial and
        // InActiveMaterial fields take Mesh objects.
        items[4].AddComponent<MeshFilter>();
        AudioButton audioButton = items[4].AddComponent<AudioButton>();
        audioButton.ActiveMaterial = new Mesh();
        audioButton.InActiveMaterial = new Mesh();
        items[5].AddComponent<CharactersButton>();
        // Best Score's TextMesh is one that Report prints whenever its text changes.
        items[6].AddComponent<TextMesh>();
        items[6].AddComponent<HighScore>();
        items[7].AddComponent<MeshRenderer>();
        items[7].AddComponent<CaptureScreenshot>().ShutterAudioClip = new AudioClip();
    }

    /// <summary>
    /// The start platform and the prefabs of the seven kinds that it and its followers spawn. A platform is a box 2
    /// wide and 1.2 high on layer 8; a space reservation is a flat box that sideways rays meet and
    /// the chaser's ray down does not reach.
    /// </summary>
    private static void BuildPlatforms()
    {
        GameObject reservation = Make("Platform Space Reservation", null, Vector3.zero);
        reservation.layer = PlatformLayer;
        Box(reservation, new Vector3(2f, 0.2f, 2f));
        Host.Prefab(reservation);

        GameObject coin = Make("Coin", null, Vector3.zero);
        // The coin's box is a trigger, so the corgi passes through it and Coin.OnTriggerEnter
        // counts the coin.
        Box(coin, new Vector3(0.5f, 0.5f, 0.5f), true);
        coin.AddComponent<Coin>();
        Host.Prefab(coin);

        // The order is the wiring: index 0 is the start platform, and the loop below takes indexes
        // 1 to 7 as the prefabs, so reordering this list swaps the kinds.
        Platform[] platforms = {
            MakePlatform<DefaultPlatform>("Start Platform"),
            MakePlatform<DefaultPlatform>("Platform"),
            MakePlatform<SideToSidePlatform>("Side To Side Platform"),
            MakePlatform<FrontToBackPlatform>("Front To Back Platform"),
            MakePlatform<ReverseRotationPlatform>("Reverse Rotation Platform"),
            MakePlatform<SlowDownPlatform>("Slow Down Platform"),
            MakePlatform<SpeedUpPlatform>("Speed Up Platform"),
            MakePlatform<CameraRotationPlatform>("Camera Rotation Platform"),
        };
        foreach (Platform platform in platforms)
        {
            // Every platform, the start one included, gets the same seven prefab references, its
            // own among them.
            platform.GenericPlatform = platforms[1].gameObject;
            platform.SideToSidePlatform = platforms[2].gameObject;
            platform.FrontToBackPlatform = platforms[3].gameObject;
            platform.ReverseRotationPlatform = platforms[4].gameObject;
            platform.SlowDownPlatform = platforms[5].gameObject;
            platform.SpeedUpPlatform = platforms[6].gameObject;
            platform.CameraRotationPlatform = platforms[7].gameObject;
            platform.PlatformSpaceReservation = reservation;
            // Start Platform and Platform are both DefaultPlatform, so only these two carry the
            // coin prefab.
            if (platform is DefaultPlatform defaultPlatform)
                defaultPlatform.Coin = coin;
            // The start platform is the one left out of Host.Prefab; the other seven are
            // registered.
            if (platform != platforms[0])
                Host.Prefab(platform.gameObject);
        }
    }

    private static Platform MakePlatform<T>(string name) where T : Platform, new()
    {
        // Report counts objects with the Platform tag. The chaser's ray sees only layer 8.
        GameObject platform = Make(name, null, Vector3.zero, "Platform");
        platform.layer = PlatformLayer;
        Box(platform, new Vector3(2f, 1.2f, 2f));
        platform.AddComponent<MeshRenderer>();
        platform.AddComponent<LoadSeasonMaterial>();
        // Returns the added component so that BuildPlatforms can wire it up.
        return platform.AddComponent<T>();
    }

    /// <summary>
    /// Five characters 6 apart inside the window that CharacterCircleClamp keeps (x from 0 to 30),
    /// the last an in-app purchase; the selector stands at x 18.
    /// </summary>
    private static void BuildCharacterSelect()
    {
        // The camera stands at x 18, in line with the selector.
        Make("Main Camera", null, new Vector3(18f, 0f, -10f), "MainCamera").AddComponent<Camera>();
        // Items at local x -6i put Corgi at world x 30, Husky at 24, Pug at 18 on the selector,
        // Poodle at 12 and Golden Corgi at 6. MinX of -24 is the last item's offset, 4 × -6. 30 is
        // a multiple of 6, so Characters leaves the carousel where it starts.
        GameObject carousel = Make("Characters", null, new Vector3(30f, 0f, 0f));
        carousel.AddComponent<Characters>().MinX = -24f;
        string[] names = { "Corgi", "Husky", "Pug", "Poodle", "Golden Corgi" };
        int[] prices = { 0, 10, 25, 50, 0 };
        for (int i = 0; i < names.Length; i++)
        {
            bool inAppPurchase = i == names.Length - 1;
            // The last item is tagged InAppPurchase, the others Character.
            GameObject item = Make(names[i] + " Item", carousel.transform, new Vector3(-6f * i, 0f, 0f), inAppPurchase ? "InAppPurchase" : "Character");
            Box(item, new Vector3(2f, 2f, 2f));
            item.AddComponent<CharacterCircleClamp>();
            GameObject model = Make(names[i], item.transform, Vector3.zero);
            // InAppPurchaseInfo carries the same name, which PlayBuyButton sends to the store and
            // saves once paid.
            if (inAppPurchase)
                model.AddComponent<InAppPurchaseInfo>().Name = names[i];
            CharacterModel character = model.AddComponent<CharacterModel>();
            character.Name = names[i];
            character.Price = prices[i];
        }

        GameObject nameText = Make("Name", null, new Vector3(18f, 3f, 0f));
        nameText.AddComponent<MeshRenderer>();
        // The selector's trigger box stands at x 18, where a settled item rests.
        CharacterSelect selector = Make("Selector", null, new Vector3(18f, 0f, 0f)).AddComponent<CharacterSelect>();
        Box(selector.gameObject, Vector3.one, true);
        selector.Name = nameText.AddComponent<TextMesh>();
        selector.Center = Make("Center", null, new Vector3(18f, 2f, 0f)).AddComponent<TextMesh>();
        GameObject playBuy = Make("PlayBuy", null, new Vector3(18f, -3f, 0f));
        // The TextMesh is added before PlayBuyButton, whose Awake fetches it for the Play, price
        // and Buy labels.
        playBuy.AddComponent<TextMesh>();
        Box(playBuy, Vector3.one);
        selector.PlayBuy = playBuy.AddComponent<PlayBuyButton>();
        GameObject back = Make("Back", null, new Vector3(12f, -5f, 0f));
        Box(back, Vector3.one);
        back.AddComponent<BackButton>();
        Make("Ask For Review", null, Vector3.zero).AddComponent<AskForReview>();
    }
}

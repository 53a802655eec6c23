/*
 * Builds the menu (scene 0) and the game (scene 1) as callbacks the engine runs during a load,
 * creating every object, component and button listener in code. Serialized fields are set by Add,
 * which takes name and value pairs and writes them through reflection, private ones included.
 * Prefab objects are created under a parent that is switched off before its children get
 * components, so nothing inside it wakes, and the game's spawners clone them. Boot clears the
 * engine, applies the optional save folder and seed, makes the skins once, registers both builders
 * and asks for scene 0.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The two scenes, built in code as Unity would load them from scene files: the game's classes with
/// their serialized fields and button listeners, and blank placeholder sprites and clips named
/// after their role. Prefabs sit under an inactive "Prefabs" object, so only their clones play.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One frame of real time, matching the 60 frames per second that wait uses.
    /// </summary>
    public const float Frame = 1f / 60;
    /// <summary>
    /// Made in Boot and reused by every menu load, so purchases see the same skin objects.
    /// </summary>
    static skinsScriptable[] skins;

    /// <summary>Starts afresh: registers the scenes, loads the main menu and runs its first frame.</summary>
    public static void Boot(string saveFolder, int? seed)
    {
        // Reset also destroys kept objects, so a second Boot starts empty.
        Engine.Reset();
        if (saveFolder != null) Application.persistentDataPath = saveFolder;
        // Without a seed, random colours and layouts differ from run to run.
        if (seed is int s) Random.InitState(s);
        // Skins are assets: made once a start, they outlive scene loads.
        skins = new[] { Skin(1, 5, "RedBall"), Skin(2, 20, "GoldBall") };
        SceneManager.Register(0, Menu);
        SceneManager.Register(1, Game);
        SceneManager.LoadScene(0);
        Engine.Step(Frame);
    }

    static void Menu()
    {
        Add<AudioManager>(Obj("Audio"), "buttonPress", Clip("buttonPress"));
        GameObject menuObject = Obj("Menu");
        // The background starts on MenuBG1, the first entry of the BGList passed below.
        var background = Add<SpriteRenderer>(Obj("MenuBackground"), "sprite", Art("MenuBG1"));
        menuObject.AddComponent<AudioSource>();
        var menu = Add<mainMenuManager>(menuObject, "BG", background, "BGList", new[] { Art("MenuBG1"), Art("MenuBG2"), Art("MenuBG3") });
        GameObject canvas = Obj("Canvas");
        // The menu's bank gets only the two coin texts; the game's bank further down gets other
        // fields.
        Add<PlayerBank>(Obj("Bank"), "mainMenuCoinTxt", Text("MenuCoins", canvas), "shopCoinTxt", Text("ShopCoins", canvas));
        var ballIcon = Add<Image>(Obj("BallIcon", canvas), "sprite", Art("Ball"));
        var slots = new List<skinSlot>();
        // One-based so names read BuySkin1, Equip1, Slot1; i = 1 pairs them with skins[0], RedBall
        // at cost 5.
        for (int i = 1; i <= skins.Length; i++)
        {
            GameObject buy = Obj("BuySkin" + i, canvas);
            // The buy object carries the ShopItem, its cost text and, next, its button.
            var item = Add<ShopItem>(buy, "itemIcon", Obj("ShopIcon" + i, canvas).AddComponent<Image>(),
                                     "costText", buy.AddComponent<TextMeshProUGUI>(), "skin", skins[i - 1]);
            WithButton(buy, item.Purchase);
            GameObject equip = Obj("Equip" + i, canvas);
            // Every slot is given the same BallIcon image, so equipping any slot changes that one
            // icon.
            var slot = Add<skinSlot>(Obj("Slot" + i, canvas), "itemIcon", Obj("SlotIcon" + i, canvas).AddComponent<Image>(),
                                     "BallIcon", ballIcon, "equipText", equip.AddComponent<TextMeshProUGUI>());
            WithButton(equip, slot.EquipBall);
            slots.Add(slot);
        }
        Add<PlayerSkins>(Obj("Skins"), "slots", slots);
        var ads = Add<AdmobManager>(Obj("Ads"), "isHomeScreen", true, "isForTesting", true);
        // Both listeners sit on one button, so play gives the sound and the load of scene 1.
        WithButton(Obj("Play", canvas), menu.playSound, () => menu.PlayGame(1));
        WithButton(Obj("Background", canvas), menu.changeBG);
        WithButton(Obj("Quit", canvas), menu.CloseGame);
        WithButton(Obj("HideBanner", canvas), ads.HideBanner);
    }

    static void Game()
    {
        GameObject camera = Obj("Camera");
        camera.AddComponent<Animator>();
        Add<CameraManager>(camera, "canShake", true);
        var audio = Add<AudioManager>(Obj("Audio"));
        // Every public AudioClip field gets a clip named after the field, so look shows which
        // field a clip came from.
        foreach (FieldInfo clip in typeof(AudioManager).GetFields())
            if (clip.FieldType == typeof(AudioClip)) clip.SetValue(audio, Clip(clip.Name));
        // The music array is not an AudioClip field, so the loop above skips it.
        audio.gameMusic = new[] { Clip("Music1"), Clip("Music2") };
        Obj("Colors").AddComponent<RandomColor>();
        Obj("Time").AddComponent<TimeManager>();

        GameObject prefabs = Obj("Prefabs");
        // Switched off before its children get components, so they stay asleep: the load wakes
        // only active roots. Clones copy each child's own active flag, which is true, so they play
        // once placed outside this parent.
        prefabs.SetActive(false);
        GameObject hitSound = Obj("HitSound", prefabs), particles = Obj("HitParticles", prefabs);
        hitSound.AddComponent<AudioSource>();
        particles.AddComponent<ParticleSystem>();
        GameObject splat = Piece("Splat", prefabs, 0.2f, "Splat");
        splat.AddComponent<Splat>();
        GameObject ball = Piece("Ball", prefabs, 0.25f, "Ball", "Ball");
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<Animator>();
        ball.AddComponent<AudioSource>();
        // Only hitSound, particles and splat point outside the ball, so every cloned ball keeps
        // using these shared prefabs, while its Arrow child is copied with it and the clone's
        // field is pointed at that copy.
        Add<Bullet>(ball, "bulletLife", 5f, "arrowGameObject", Obj("Arrow", ball), "hitSfx", hitSound, "hitFx", particles, "splatterFX", splat);
        GameObject platform = Piece("Platform", prefabs, 0.6f, "Platform");
        platform.transform.localScale = new Vector3(0.3f, 0.05f, 0.3f);
        Add<Platform>(platform, "rotating", true);
        GameObject goalSound = Obj("EnterSound", prefabs);
        goalSound.AddComponent<AudioSource>();
        GameObject goal = Piece("Goal", prefabs, 0.5f, "Goal");
        Add<Goal>(goal, "radius", 0.5f, "ballLayer", (LayerMask)256, "goalAudio", goalSound);
        GameObject coin = Piece("Coin", prefabs, 0.3f, "Coin");
        Add<Coin>(coin, "coinFX", Obj("PickupEffect", prefabs));
        // The hazard shares the Objects tag and takes Death and movingObjects alongside its sound.
        GameObject hazard = Piece("Hazard", prefabs, 0.4f, "Spikes", "Objects");
        hazard.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        hazard.AddComponent<AudioSource>();
        hazard.AddComponent<Death>();
        hazard.AddComponent<movingObjects>();
        GameObject lifeNotice = Obj("LifeNotice", prefabs);
        // This text is the notice prefab that ScoreSystem receives as addNotifTextPrefab below.
        lifeNotice.AddComponent<TextMeshProUGUI>().text = "+1 life";
        GameObject bankNotice = Obj("BankNotice", prefabs);
        Text("BankNoticeText", bankNotice);

        var background = Add<SpriteRenderer>(Obj("Background"), "sprite", Art("Sky1"));
        var music = Obj("Music").AddComponent<AudioSource>();
        var layouts = new GameObject[2];
        // Each layout gets twelve tagged spawn points, three for each tag.
        for (int l = 0; l < layouts.Length; l++)
        {
            // The second layout mirrors the first; GameManagerSystem switches them by their parent.
            layouts[l] = Obj("Layout" + (l + 1));
            // For the second layout the x values flip: ("SpawnGoal", -1.5, 3) lands at x = 1.5.
            float side = l == 0 ? 1 : -1;
            foreach ((string tag, float x, float y) in new[] {
                ("SpawnGoal", -1.5f, 3f), ("SpawnGoal", 0f, 3.5f), ("SpawnGoal", 1.5f, 2.5f),
                ("SpawnPlatform", -1f, 1f), ("SpawnPlatform", 1f, 0.5f), ("SpawnPlatform", 0f, 1.5f),
                ("SpawnHazard", -1.5f, 0f), ("SpawnHazard", 1.5f, -0.5f), ("SpawnHazard", 0f, -1f),
                ("SpawnCoin", -2f, 2f), ("SpawnCoin", 2f, 1f), ("SpawnCoin", 0f, 0.5f) })
                Obj(tag, layouts[l], side * x, y).tag = tag;
        }
        // Tag searches see active objects only, so at first only Layout1's points are found.
        layouts[1].SetActive(false);
        GameObject[] lightRays = { Obj("LightRays1"), Obj("LightRays2") };
        GameObject level = Obj("Level");
        var generator = Add<ProceduralGenerationSystem>(Obj("Generator"),
            "platformTag", "SpawnPlatform", "goaltag", "SpawnGoal", "harmfulTag", "SpawnHazard", "coinTag", "SpawnCoin",
            "platformPrefab", new[] { platform }, "goalPrefab", goal, "coinPrefab", coin, "harmfulPrefab", new[] { hazard },
            "levelParent", level.transform);
        var gameManager = Add<GameManagerSystem>(Obj("GameManager"), "gameLevelSize", 2, "BG", background,
            "BGSprites", new[] { Art("Sky1"), Art("Sky2"), Art("Sky3") }, "spawnPointsLayOut", layouts, "audioM", audio,
            "lightRays", lightRays, "BGMAudio", music);
        var ads = Add<AdmobManager>(Obj("Ads"), "isForTesting", true, "regularAD", "ca-app-pub-3940256099942544/1033173712");

        GameObject canvas = Obj("Canvas"), gui = Obj("GUI", canvas), lives = Obj("Lives", canvas);
        GameObject gameOver = Obj("GameOverWindow", canvas), pause = Obj("PauseWindow", canvas);
        // Both windows start hidden; the load's wake skips inactive children, so their scripts
        // wake only when shown.
        gameOver.SetActive(false);
        pause.SetActive(false);
        pause.AddComponent<TextMeshProUGUI>().text = "Paused";
        var pendingScore = Text("PendingScore", gui, "+0.0");
        pendingScore.gameObject.AddComponent<Animator>();
        GameObject newBest = Obj("NewBest", gameOver);
        newBest.AddComponent<TextMeshProUGUI>().text = "New best!";
        GameObject scoreObject = Obj("ScoreSystem");
        // The lists of thresholds and the bank notice are prefabs or plain values; the texts live
        // under gui and gameOver.
        Add<ScoreSystem>(scoreObject, "finalScoreText", Text("TotalScore", gui, "0"), "addScoreText", pendingScore,
            "bonusBallTreshold", 3f, "thresholdArr", new[] { 2f, 3f }, "scoreMult", 1f, "CanvasParent", canvas.transform,
            "addNotifTextPrefab", lifeNotice, "newPersonalBestObj", newBest, "sfxSource", scoreObject.AddComponent<AudioSource>(),
            "currentScoreText", Text("FinalScore", gameOver), "highScoreText", Text("HighScore", gameOver), "audioMan", audio);
        GameObject bank = Obj("Bank");
        Add<PlayerBank>(bank, "isSpawned", true, "SFX", bank.AddComponent<AudioSource>(), "coinNotifObj", bankNotice,
            "canvasParent", canvas.transform);

        // A root at y = -4; the muzzle below is made at world y = -3.5, half a unit above the
        // cannon.
        GameObject cannonObject = Obj("Cannon", null, 0, -4);
        cannonObject.AddComponent<Animator>();
        cannonObject.AddComponent<AudioSource>();
        GameObject continueButton = Obj("Continue", gameOver);
        Obj("ContinueAdIcon", continueButton);
        // WithButton returns the Button, so the continue button both shows the rewarded ad and is
        // handed to the cannon.
        var cannon = Add<CannonScript>(cannonObject, "muzzlePos", Obj("Muzzle", cannonObject, 0, -3.5f).transform,
            "bulletPrefab", ball, "bulletWindow", lives, "gameOverWindow", gameOver, "gameGUI", gui,
            "offObj", Obj("CannonBase", null, 0, -4.3f), "pauseWindow", pause, "bulletCountText", Text("LivesText", lives),
            "contButton", WithButton(continueButton, ads.ShowRewardedAd), "continueLimit", 2, "shootSpeed", 10f);
        foreach ((string name, float x) in new[] { ("WallLeft", -13f), ("WallRight", 13f) })
        {
            // A wide circle whose edge stands at the side of the screen.
            GameObject wall = Piece(name, null, 10, "Wall", "Walls");
            wall.transform.position = new Vector3(x, 0, 0);
            wall.AddComponent<OuterWall>();
        }

        WithButton(Obj("Pause", gui), gameManager.ShowPauseMenu);
        WithButton(Obj("Ad", gui), ads.OnClickShowAdd);
        WithButton(Obj("Resume", pause), cannon.ResumeGame);
        // Both windows get Restart and Home buttons with the same names; press chooses the one in
        // the window that is showing.
        foreach (GameObject window in new[] { pause, gameOver })
        {
            // RestartLevel(1) reloads the game and RestartLevel(0) goes back to the menu.
            WithButton(Obj("Restart", window), () => generator.RestartLevel(1));
            WithButton(Obj("Home", window), () => generator.RestartLevel(0));
        }
    }

    /// <summary>
    /// The skin asset's name is its sprite's name, so both print alike.
    /// </summary>
    static skinsScriptable Skin(int index, int cost, string sprite) =>
        new skinsScriptable { name = sprite, skinIndex = index, cost = cost, skin = Art(sprite) };

    static Sprite Art(string name) => new Sprite { name = name };
    static AudioClip Clip(string name) => new AudioClip { name = name };

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        // Set after the parent, so x and y are world coordinates even for children.
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>A level piece: a sprite and a collider of the given radius.</summary>
    static GameObject Piece(string name, GameObject parent, float radius, string sprite, string tag = "Untagged")
    {
        GameObject g = Obj(name, parent);
        g.tag = tag;
        g.AddComponent<SpriteRenderer>().sprite = Art(sprite);
        g.AddComponent<Collider2D>().radius = radius;
        return g;
    }

    static TextMeshProUGUI Text(string name, GameObject parent, string text = "") =>
        Add<TextMeshProUGUI>(Obj(name, parent), "text", text);

    static Button WithButton(GameObject g, params UnityAction[] listeners)
    {
        var button = g.AddComponent<Button>();
        foreach (UnityAction listener in listeners) button.onClick.AddListener(listener);
        return button;
    }

    /// <summary>Adds a component and sets its serialized fields by name, as a scene file does.</summary>
    static T Add<T>(GameObject g, params object[] fields) where T : Component, new()
    {
        T component = g.AddComponent<T>();
        // Arguments come in name and value pairs. A name with no field on T itself makes GetField
        // return null and SetValue throw NullReferenceException, which Commands does not catch;
        // private fields of base classes are not found.
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(component, fields[i + 1]);
        return component;
    }
}

/*
 * Builds the game scene's objects in code and lets a host drive them the way the player and
 * physics would. Register ties Build to the scene name. Build fills a fresh GameScene, publishes
 * it in Current, and wires the camera, music, level settings, GUI and level pieces, then the
 * player with its Feet and Body triggers. After loading, the host reaches every object through
 * Current's fields. Land, TakeOff, Touch and Leave send trigger messages to Feet or Body, Play
 * starts the run from the Get Ready panel, and Describe reports the visible state in one line.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game scene's content, built in code the way the Unity scene holds it, with blank sprites and
/// silent clips, and the host's side of it: reporting the contacts that Unity's physics would.
/// </summary>
public class GameScene
{
    /// <summary>
    /// The y at which the player stands. Land snaps the player to it, and Build places the player,
    /// walkers and ground-level pickups on it.
    /// </summary>
    public const float GroundY = -6.5f;

    /// <summary>
    /// Set by each Build, so it holds the most recently built scene. Load and Program read it only
    /// after frames have run following LoadScene.
    /// </summary>
    public static GameScene Current;

    /// <summary>
    /// Filled by Build, so a host can reach each object directly instead of searching the hierarchy
    /// by name or tag.
    /// </summary>
    public GameObject Camera;
    public GameObject Background;
    public GameObject Foreground;
    public GameMusicManager Music;
    public LevelSettings Level;
    public GameMenusController Menus;
    public rac_btn Weapons;
    public RateGUIController Rate;
    public SceneFadeOut Fade;
    public SoundsManager Sounds;
    public ToastController Toast;
    public GameObject Player;
    public PlayerController Controller;
    public GameObject Feet;
    public GameObject Body;
    public GameObject Ground;
    public GameObject[] Coins;
    public GameObject Diamond;
    public GameObject Mushroom;
    public GameObject Shield;
    public GameObject Trap;
    public GameObject Checkpoint;
    public GameObject BonusEnter;
    public GameObject BonusExit;
    public GameObject BonusBaloon;
    public GameObject BonusCloudsExit;
    public EnemyControllerBase Enemy;
    public EnemyControllerBase Shell;
    public GameObject FinishFlag;

    public static void Register()
    {
        Application.identifier = "com.example.platformer";
        Engine.AddScene("GameScene", Build);
    }

    /// <summary>
    /// A fresh run of the given level, for tests: the engine and the run's state are cleared first.
    /// </summary>
    public static GameScene Load(int level)
    {
        // Both resets run before anything else, so no object, scene or score from an earlier run
        // survives into this one.
        Engine.Reset();
        GameManager.Instance.Reset();
        // The level is set before the scene loads, so components that read CurrentLevel while the
        // scene starts see the requested level.
        GameManager.Instance.CurrentLevel = level;
        // Registration follows Engine.Reset, so the scene name is tied to Build again on the
        // freshly reset engine.
        Register();
        SceneManager.LoadScene("GameScene");
        // Two frames pass before Current is read, which is the same wait Program uses after
        // loading GameScene.
        Engine.Frames(2);
        return Current;
    }

    /// <summary>
    /// The Get Ready panel's button: it hides the panel and starts the game.
    /// </summary>
    public void Play()
    {
        // Both panels are hidden before StartGame runs.
        Menus.GetReadyGUI.SetActive(false);
        Menus.LoadingGUI.SetActive(false);
        Menus.StartGame();
    }

    /// <summary>
    /// The player's body trigger starts touching the object.
    /// </summary>
    public void Touch(GameObject other)
    {
        // SendMessage calls OnTriggerEnter2D on the Body's components, here the
        // PlayerTriggerController, with the other object's collider, as a physics contact would.
        // Every Piece has a BoxCollider2D, so the argument is never null for them.
        Body.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
    }

    public void Leave(GameObject other)
    {
        // The exit counterpart of Touch, delivered to the same Body components.
        Body.SendMessage("OnTriggerExit2D", other.GetComponent<Collider2D>());
    }

    /// <summary>
    /// The player comes down on the ground: it stops falling and its feet touch the ground.
    /// </summary>
    public void Land()
    {
        Rigidbody2D rigid = Player.GetComponent<Rigidbody2D>();
        // Only the vertical speed is cleared, so a held direction keeps the player moving sideways
        // after landing.
        rigid.velocity = new Vector2(rigid.velocity.x, 0f);
        // The position is snapped before the feet message, so the feet handler already sees the
        // player on the ground.
        Player.transform.position = new Vector3(Player.transform.position.x, GroundY, 0f);
        Feet.SendMessage("OnTriggerEnter2D", Ground.GetComponent<Collider2D>());
    }

    /// <summary>
    /// Tells the feet they left the ground. Program calls it one frame after pressing jump, so the
    /// jump starts while the feet still count as grounded.
    /// </summary>
    public void TakeOff()
    {
        Feet.SendMessage("OnTriggerExit2D", Ground.GetComponent<Collider2D>());
    }

    /// <summary>
    /// One line of what the game shows.
    /// </summary>
    public string Describe()
    {
        // Every GUI panel that Describe can name.
        GameObject[] panels = { Menus.MainGUI, Menus.ControlsGUI, Menus.LoadingGUI, Menus.PauseGUI, Menus.GetReadyGUI, Menus.TimeoutGUI, Menus.StoreGUI, Menus.RateGUI, Menus.LevelFinishGUI, Menus.HurryUpGUI };
        // activeInHierarchy also requires every parent to be active. ControlsGUI therefore drops
        // out of the list whenever MainGUI is hidden, even if ControlsGUI itself is still active.
        string active = string.Join(", ", Array.ConvertAll(Array.FindAll(panels, p => p.activeInHierarchy), p => p.name));
        // The timer image's fill is the fraction of the level time left. Math.Round rounds halves
        // to even: a fill of 0.25 with a level time of 250 gives 62.5, which prints as 62.
        int timeLeft = (int)Math.Round(Menus.TimeFrontImg.GetComponent<Image>().fillAmount * StaticStrings.TimeForLevel);
        return "scene " + Engine.LoadedScene + " | level " + GameManager.Instance.CurrentLevel
            + " | player " + Player.transform.position + " lifes " + Controller.GetLifesCount()
            + " | score " + GameManager.Instance.score + " | coins " + GameManager.Instance.coins
            + " | time " + timeLeft + " | panels: " + active;
    }

    private static Sprite Blank()
    {
        return new Sprite(1f, 1f);
    }

    /// <summary>
    /// Two 20 by 10 sprites, the same size as the scrolling background tiles, giving one pair for
    /// each background set.
    /// </summary>
    private static Sprite[] Pair()
    {
        return new[] { new Sprite(20f, 10f), new Sprite(20f, 10f) };
    }

    private static AudioClip Clip(string name, float length)
    {
        return new AudioClip(name, length);
    }

    /// <summary>
    /// With a null parent the object sits at the root, so its local position is also its world
    /// position.
    /// </summary>
    private static GameObject Make(string name, Transform parent, float x = 0f, float y = 0f, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    /// <summary>
    /// Panels built with active false start hidden until game code shows them.
    /// </summary>
    private static GameObject Ui(string name, Transform parent, string tag = "Untagged", bool active = true)
    {
        GameObject go = Make(name, parent, 0f, 0f, tag);
        go.AddComponent<RectTransform>();
        go.SetActive(active);
        return go;
    }

    private static GameObject Label(string name, Transform parent, string tag = "Untagged")
    {
        GameObject go = Ui(name, parent, tag);
        go.AddComponent<Text>();
        return go;
    }

    private static GameObject Picture(string name, Transform parent, string tag = "Untagged")
    {
        GameObject go = Ui(name, parent, tag);
        go.AddComponent<Image>();
        return go;
    }

    /// <summary>
    /// Colliders start as triggers, so pickups and markers are reached through Touch rather than
    /// blocking movement. Callers clear isTrigger for solid objects such as the ground and the
    /// walkers.
    /// </summary>
    private static GameObject Piece(string name, string tag, float x, float y, float width = 1f, float height = 1f)
    {
        GameObject go = Make(name, null, x, y, tag);
        go.AddComponent<SpriteRenderer>().sprite = Blank();
        BoxCollider2D coll = go.AddComponent<BoxCollider2D>();
        coll.size = new Vector2(width, height);
        coll.isTrigger = true;
        return go;
    }

    private static GameObject Projectile(string name)
    {
        // The object goes through Engine.Prefab, and the returned object is the template that
        // PlayerController later receives.
        GameObject go = Engine.Prefab(new GameObject(name));
        go.AddComponent<SpriteRenderer>().sprite = Blank();
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<ParticleSystem>();
        go.AddComponent<Animator>();
        go.AddComponent<BulletController>();
        return go;
    }

    private static EnemyControllerBase Walker(string name, float x)
    {
        // Walkers are solid and carry a Rigidbody2D. EnemyControllerBase takes that body in Start
        // and sets its horizontal velocity every FixedUpdate. Solid contacts reach it through
        // OnCollisionEnter2D.
        GameObject go = Piece(name, "Enemy", x, GroundY);
        go.GetComponent<BoxCollider2D>().isTrigger = false;
        go.AddComponent<Rigidbody2D>();
        return go.AddComponent<EnemyControllerBase>();
    }

    private static PlayerController.ArraySprite2D[] Frames()
    {
        // Two entries, one for each value of the color index, each holding three blank frames.
        PlayerController.ArraySprite2D[] frames = new PlayerController.ArraySprite2D[2];
        for (int color = 0; color < frames.Length; color++)
        {
            frames[color] = new PlayerController.ArraySprite2D { array = new[] { Blank(), Blank(), Blank() } };
        }
        return frames;
    }

    public static void Build()
    {
        GameScene s = new GameScene();
        // Current is published first, so it is already set while the rest of the scene is being
        // built.
        Current = s;

        s.Camera = Make("Main Camera", null);
        s.Camera.AddComponent<Camera>();
        GameBackground back = s.Camera.AddComponent<GameBackground>();
        back.world1 = Pair();
        back.world2 = Pair();
        back.world3 = Pair();
        back.world4 = Pair();
        back.castle = Pair();
        back.bonus1 = Pair();
        back.bonus2 = Pair();
        back.bonus3 = Pair();
        s.Background = Make("Background", null);
        s.Foreground = Make("Foreground", null);
        foreach (GameObject layer in new[] { s.Background, s.Foreground })
        {
            // Each layer gets two 20-wide tiles placed 20 apart, so together they cover 40 units
            // side by side.
            GameObject first = Make(layer.name + "1", layer.transform);
            GameObject second = Make(layer.name + "2", layer.transform, 20f);
            foreach (GameObject tile in new[] { first, second })
            {
                tile.AddComponent<SpriteRenderer>().sprite = new Sprite(20f, 10f);
                BackgroundSpriteMove move = tile.AddComponent<BackgroundSpriteMove>();
                // Each tile's secondBack points to the other tile of its own layer, never to a
                // tile of the other layer.
                move.secondBack = tile == first ? second : first;
                move.BackgroundObject = s.Camera;
                move.isForeground = layer == s.Foreground;
            }
        }
        CameraFollowPlayer follow = s.Camera.AddComponent<CameraFollowPlayer>();
        follow.followObject = true;
        follow.background1 = s.Background;
        follow.background2 = s.Foreground;

        GameObject music = Make("Music", null);
        s.Music = music.AddComponent<GameMusicManager>();
        // Music and sounds use separate AudioSources. GameMusicManager plays sounds with
        // PlayOneShot on the second source, so a sound never replaces the music clip.
        s.Music.musicSource = music.AddComponent<AudioSource>();
        s.Music.soundsSource = music.AddComponent<AudioSource>();
        s.Music.mainClip = Clip("main", 60f);
        s.Music.cloudsClip = Clip("clouds", 60f);
        s.Music.undergroundClip = Clip("underground", 60f);
        s.Music.waterClip = Clip("water", 60f);
        // PlayStarMusic schedules StarMusicFinished after starClip.length, so the star's
        // protection here lasts 10 seconds before DisableProtectedByStar is called.
        s.Music.starClip = Clip("star", 10f);
        s.Music.explosionSound = Clip("explosion", 0.5f);
        s.Music.runningTimeSound = Clip("runningTime", 0.5f);
        s.Music.jumpWaterSound = Clip("jumpWater", 0.5f);
        s.Music.jumpNormalSound = Clip("jumpNormal", 0.5f);
        s.Music.enemyStompSound = Clip("enemyStomp", 0.5f);
        s.Music.shotSound = Clip("shot", 0.5f);
        s.Music.enterPipeSound = Clip("enterPipe", 0.5f);
        s.Music.playerDecreaseSound = Clip("playerDecrease", 0.5f);
        s.Music.gameOverSound = Clip("gameOver", 0.5f);
        s.Music.playerGrowupSound = Clip("playerGrowup", 0.5f);
        s.Music.highscoreSound = Clip("highscore", 0.5f);
        s.Music.coinSound = Clip("coin", 0.5f);
        s.Music.baloonSound = Clip("baloon", 0.5f);
        s.Music.flagDownSound = Clip("flagDown", 0.5f);

        s.Level = Make("LevelSettings", null).AddComponent<LevelSettings>();
        s.Level.mapWidth = 260f;
        // LevelSettings.Awake copies these values into GameManager. Because 200 is above zero,
        // mapBoundsMax becomes 200 rather than the 260 map width.
        s.Level.bonusMapPosition = 200f;
        s.Level.BonusLevelType = Enums.BonusLevelType.Water;
        s.Level.bonusFallPosition = new Vector2(210f, 2f);
        s.Level.bonusSpawnPosition = new Vector2(120f, GroundY);
        s.Level.bonusCloudsSpawn = new Vector2(150f, GroundY);
        s.Level.maxScore = 3000;

        // The GUI is built before the level pieces and the player.
        BuildGui(s);

        // The ground is centred at x 100 with width 300, spanning x -50 to 250, and its top lies
        // at y -7. Its collider is made solid on the next line.
        s.Ground = Piece("Ground", "Physics", 100f, -8f, 300f, 2f);
        s.Ground.GetComponent<BoxCollider2D>().isTrigger = false;
        // Coins sit at x 8, 10 and 12. Program touches each one once the player's x reaches it.
        s.Coins = new[] { Piece("Coin1", "Coin", 8f, GroundY), Piece("Coin2", "Coin", 10f, GroundY), Piece("Coin3", "Coin", 12f, GroundY) };
        s.Diamond = Piece("Diamond", "Diamond", 16f, -4f);
        s.Mushroom = Piece("Mushroom", "Mushroom", 20f, GroundY);
        s.Shield = Piece("Shield", "Shield", 24f, -4f);
        s.Enemy = Walker("Enemy", 30f);
        s.Shell = Walker("Shell", 34f);
        s.Shell.canSlide = true;
        // With canSlide and two lives, the first DecreaseLife leaves one life, stops the shell and
        // protects it for 0.5 seconds. The second DecreaseLife reaches zero lives and calls
        // DieFlipVertical.
        s.Shell.lifes = 2;
        s.Trap = Piece("Trap", "Trap", 40f, -7f);
        s.Checkpoint = Piece("Checkpoint", "Checkpoint", 50f, GroundY);
        s.BonusEnter = Piece("BonusEnter", "BonusEnter", 70f, -5f, 2f, 3f);
        s.BonusBaloon = Piece("BonusBaloon", "BonusBaloon", 100f, -3f);
        s.BonusExit = Piece("BonusExit", "BonusExit", 240f, -5f, 2f, 3f);
        s.BonusCloudsExit = Piece("BonusCloudsExit", "BonusCloudsExit", 250f, 0f);
        // The flag is a 10-high trigger at x 60, the x that Program runs toward before touching
        // it.
        s.FinishFlag = Piece("FinishFlag", "FinishFlag", 60f, -7f, 1f, 10f);
        s.FinishFlag.AddComponent<LevelFinishFlag>();
        Make("WavingFlag", s.FinishFlag.transform, 0f, 8f).AddComponent<SpriteRenderer>().sprite = Blank();
        // A root object that Program finds by its name to read the flag bonus text.
        Make("FinishScoreText", null, 60f, 0f).AddComponent<Text>();

        // The player is built last, after the ground and every piece already exist.
        BuildPlayer(s);
    }

    private static void BuildGui(GameScene s)
    {
        GameObject canvas = Ui("Canvas", null);
        GameMenusController m = canvas.AddComponent<GameMenusController>();
        s.Menus = m;
        Transform guis = Ui("GUIS", canvas.transform).transform;
        // Every panel below is parented under GUIS, except Sounds, which hangs directly off the
        // canvas.
        m.GUIS = guis.gameObject;

        m.MainGUI = Ui("MainGUI", guis);
        m.ScoreText = Label("ScoreText", m.MainGUI.transform);
        m.TimeText = Label("TimeText", m.MainGUI.transform);
        m.CoinsText = Label("CoinsText", m.MainGUI.transform);
        m.ScoreFrontImg = Picture("ScoreFrontImg", m.MainGUI.transform);
        m.TimeFrontImg = Picture("TimeFrontImg", m.MainGUI.transform);
        m.coinsFrontImg = Picture("coinsFrontImg", m.MainGUI.transform);
        m.ControlsGUI = Ui("ControlsGUI", m.MainGUI.transform);
        Picture("BulletButton", m.ControlsGUI.transform, "Bullet_Button");
        Transform minimap = Ui("Minimap", m.MainGUI.transform).transform;
        Ui("PlayerMap", minimap, "playermap");
        Ui("FinalMap", minimap, "finalmap");
        Label("Completed", minimap, "completed");

        // The weapon buttons and their counters stay on screen beside the main GUI.
        GameObject weapons = Ui("WeaponsGUI", guis);
        s.Weapons = weapons.AddComponent<rac_btn>();
        // Each counter label is a child of its button's picture and is tagged with its own name.
        Label("BombVal", Picture("BombButton", weapons.transform, "bomb_Button").transform, "BombVal");
        Label("FlameVal", Picture("FireButton", weapons.transform, "Fire_Button").transform, "FlameVal");
        Label("LeaserVal", Picture("LeaserButton", weapons.transform, "Leaser_Button").transform, "LeaserVal");

        m.LoadingGUI = Ui("LoadingGUI", guis);
        m.GetReadyGUI = Ui("GetReadyGUI", guis);
        m.PauseGUI = Ui("PauseGUI", guis, "Untagged", false);
        m.PauseText = Label("PauseText", m.PauseGUI.transform);
        m.TimeoutGUI = Ui("TimeoutGUI", guis, "Untagged", false);
        m.TimeoutText = Label("TimeoutText", m.TimeoutGUI.transform);
        m.StoreGUI = Ui("StoreGUI", guis);
        m.HurryUpGUI = Ui("HurryUpGUI", guis);
        m.HurryUpText = Label("HurryUpText", m.HurryUpGUI.transform);

        m.LevelFinishGUI = Ui("LevelFinishGUI", guis, "Untagged", false);
        Transform finish = m.LevelFinishGUI.transform;
        m.LevelCompleteText = Label("LevelCompleteText", finish);
        m.ScoreLevelFinishText = Label("ScoreLevelFinishText", finish);
        m.HighscoreText = Label("HighscoreText", finish);
        // Program counts lit stars by comparing each star's sprite with this StarEnabledSprite
        // instance.
        m.LevelFinishStars = new[] { Picture("Star1", finish), Picture("Star2", finish), Picture("Star3", finish) };
        m.StarEnabledSprite = Blank();
        m.levelCompleteRestartButton = Ui("RestartButton", finish);
        m.levelCompleteMenuButton = Ui("MenuButton", finish);
        m.levelCompleteNextLevelButton = Ui("NextLevelButton", finish);
        foreach (GameObject button in new[] { m.levelCompleteRestartButton, m.levelCompleteMenuButton, m.levelCompleteNextLevelButton })
        {
            // The finish buttons start non-interactable. Program waits for the restart button to
            // become interactable as its sign that the finish panel has finished.
            button.AddComponent<Button>().interactable = false;
        }

        m.RateGUI = Ui("RateGUI", guis);
        s.Rate = m.RateGUI.AddComponent<RateGUIController>();
        s.Rate.gui = m.RateGUI;
        s.Rate.text = Label("RateText", m.RateGUI.transform);
        // The rate buttons are Text labels, not Button components.
        s.Rate.okButton = Label("OkButton", m.RateGUI.transform);
        s.Rate.laterButton = Label("LaterButton", m.RateGUI.transform);
        s.Rate.neverButton = Label("NeverButton", m.RateGUI.transform);

        GameObject fade = Picture("FadeLayer", guis);
        // The fade layer starts fully opaque black.
        fade.GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
        s.Fade = fade.AddComponent<SceneFadeOut>();

        GameObject toast = Ui("Toast", guis);
        s.Toast = toast.AddComponent<ToastController>();
        s.Toast.text = Label("ToastText", toast.transform);

        GameObject sounds = Ui("Sounds", canvas.transform);
        s.Sounds = sounds.AddComponent<SoundsManager>();
        s.Sounds.ButtonClick = sounds.AddComponent<AudioSource>();
        s.Sounds.ButtonClick.clip = Clip("click", 0.2f);
    }

    private static void BuildPlayer(GameScene s)
    {
        GameObject bubble = Engine.Prefab(new GameObject("Bubble"));
        bubble.AddComponent<SpriteRenderer>().sprite = Blank();
        GameObject cameraCollider = Engine.Prefab(new GameObject("CameraCollider"));
        // A prefab collider 1 wide and 30 tall, handed to PlayerController as
        // cameraColliderPrefab.
        cameraCollider.AddComponent<BoxCollider2D>().size = new Vector2(1f, 30f);

        // The player starts at x 3 on GroundY and is tagged Player.
        s.Player = Make("Player", null, 3f, GroundY, "Player");
        s.Player.AddComponent<Rigidbody2D>();
        s.Player.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
        GameObject sprite = Make("Sprite", s.Player.transform);
        sprite.AddComponent<SpriteRenderer>().sprite = Blank();
        // The die effect starts at zero scale, so it is invisible until it is scaled up.
        Make("dieEffect", s.Player.transform).transform.localScale = Vector3.zero;

        PlayerController p = s.Player.AddComponent<PlayerController>();
        s.Controller = p;
        p.idleFrames = Frames();
        p.jumpFrames = Frames();
        p.squatFrames = Frames();
        p.shotFrames = Frames();
        p.dieFrames = Frames();
        p.walkFrames = Frames();
        p.swimFrames = Frames();
        p.BulletPrefab = Projectile("Bullet");
        p.BoomPrefab = Projectile("Boom");
        p.Fire_flame = Projectile("Fire_flame");
        p.Leaser = Projectile("Leaser");
        p.cameraColliderPrefab = cameraCollider;
        p.bubble = bubble;
        p.spriteObject = sprite;
        p.DiamondClip = Clip("diamond", 0.5f);

        // The feet trigger sits one unit below the player's centre. Land and TakeOff report ground
        // contact to its PlayerFeetController.
        s.Feet = Make("Feet", s.Player.transform, 0f, -1f);
        s.Feet.AddComponent<BoxCollider2D>().isTrigger = true;
        s.Feet.AddComponent<PlayerFeetController>().player = s.Player;
        // The body trigger at the player's centre receives the messages that Touch and Leave send.
        s.Body = Make("Body", s.Player.transform);
        s.Body.AddComponent<BoxCollider2D>().isTrigger = true;
        s.Body.AddComponent<PlayerTriggerController>().player = s.Player;
    }
}

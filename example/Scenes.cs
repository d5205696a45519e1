/*
 * Builds both scenes in code: Start resets the engine, registers Menu as scene 1 and Game as scene
 * 2, then loads scene 1. Small helpers create plain or UI objects and add a Button with one click
 * listener, a Text or an Image; the builders use them to make objects, add components and fill
 * each field the scripts read. The game builder also makes inactive templates with an EZObjectPool
 * for each, and hands one CameraPosition and one TouchPad to every script that takes them. The
 * names given here are the ones Commands' Find and show use.
 */
using System;
using EZObjectPools;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The wiring that the engine's scene files would hold: the menu (1) and the game (2).
/// Objects are created in the order their Awake needs; every field a script reads is set.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Starts the program: clears the engine, registers both scenes and opens the menu.
    /// </summary>
    public static void Start(string prefsPath = null)
    {
        Engine.Reset(prefsPath);
        Engine.RegisterScene(1, Menu);
        Engine.RegisterScene(2, Game);
        Engine.LoadScene(1);
    }

    static GameObject Make(string name, Transform parent = null, bool ui = false)
    {
        // UI objects get a RectTransform at creation, which is what lets Ui, and the builders' own
        // casts, treat their transform as a RectTransform; plain objects keep a Transform.
        GameObject g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null)
        {
            // worldPositionStays is false, so the child keeps its default local position, rotation
            // and scale under the parent instead of its world placement; with no parent the object
            // stays a root.
            g.transform.SetParent(parent, false);
        }
        return g;
    }

    static RectTransform Ui(string name, Transform parent)
    {
        return (RectTransform)Make(name, parent, true).transform;
    }

    /// <summary>
    /// Adds the Button to an existing object and hooks one listener; Commands' click finds the
    /// object by this name and clicks its Button, so each name here is a clickable command target.
    /// </summary>
    static Button Press(Transform target, UnityAction action)
    {
        Button button = target.gameObject.AddComponent<Button>();
        button.onClick.AddListener(action);
        return button;
    }

    /// <summary>
    /// Same, but on a new UI child called name.
    /// </summary>
    static Button Press(string name, Transform parent, UnityAction action)
    {
        return Press(Ui(name, parent), action);
    }

    static Text Label(string name, Transform parent)
    {
        return Ui(name, parent).gameObject.AddComponent<Text>();
    }

    static Image Picture(string name, Transform parent)
    {
        return Ui(name, parent).gameObject.AddComponent<Image>();
    }

    /// <summary>
    /// The managers come first as plain roots; the ADSManager's analytics field points to a
    /// GoogleAnalyticsV3 on its own object, and the IapManager object gets a PercentTracker before
    /// its IapManager.
    /// </summary>
    static void Menu()
    {
        new GameObject("PlayerInfo").AddComponent<PlayerInfo>();
        SocialPlatformManager social = new GameObject("SocialPlatformManager").AddComponent<SocialPlatformManager>();
        GameObject ads = new GameObject("ADSManager");
        ads.AddComponent<ADSManager>().analytics = ads.AddComponent<GoogleAnalyticsV3>();
        GameObject iap = new GameObject("IapManager");
        iap.AddComponent<Percent.Event.PercentTracker>();
        iap.AddComponent<IapManager>();

        RectTransform canvas = Ui("Canvas", null);
        UIMainManager ui = canvas.gameObject.AddComponent<UIMainManager>();

        // The character holds two eyes built by Eye, wired to CharacterWink's left and right
        // fields.
        ui.characterTrans = Ui("Character", canvas);
        CharacterWink wink = ui.characterTrans.gameObject.AddComponent<CharacterWink>();
        wink.leftWink = Eye("LeftEye", ui.characterTrans);
        wink.rightWink = Eye("RightEye", ui.characterTrans);

        ui.titleTrans = Ui("Title", canvas);
        ui.fftanTitle = ui.titleTrans.gameObject.AddComponent<FFTanTitle>();
        Press(ui.titleTrans, ui.fftanTitle.Pull);

        ui.hiddenButtonTrans = Ui("HiddenButton", canvas);
        ui.bonusImage = ui.hiddenButtonTrans.gameObject.AddComponent<Image>();
        // The Image and the Button share the HiddenButton object, whose transform is kept as well.
        ui.bonusButton = Press(ui.hiddenButtonTrans, ui.ShowHiddenPlay);

        ui.buttonsTrans = Ui("Buttons", canvas);
        ui.playImage = Press("StartButton", ui.buttonsTrans, ui.StartGame).gameObject.AddComponent<Image>();
        Press("AchievementsButton", ui.buttonsTrans, social.ShowAchieVEments);

        ui.noAdsTrans = Ui("NoAdsButton", canvas);
        Press(ui.noAdsTrans, ui.NOADSBuy);
        ui.restoreTrans = Ui("RestoreButton", canvas);
        Press(ui.restoreTrans, ui.RestoreButton);

        ui.bbtanObjs = Ui("OtherGame", canvas);
        Press("OtherGameButton", ui.bbtanObjs, ui.OpenBBTan);
        ui.faceRateObjs = Ui("FaceRate", canvas);
        Press("FacebookButton", ui.faceRateObjs, ui.OpenFaceBookURL);
        Press("RateButton", ui.faceRateObjs, ui.OpenRate);
        // FaceBookLate sits under FaceRate, with its two hint objects and its message Text as its
        // own children.
        FaceBookLate late = Ui("FaceBookLate", ui.faceRateObjs).gameObject.AddComponent<FaceBookLate>();
        late.DDabongObj = Ui("HiddenStartHint", late.transform).gameObject;
        late.RateObj = Ui("RateHint", late.transform).gameObject;
        late.message = Label("Message", late.transform);

        ui.touchBlock = Ui("TouchBlock", canvas).gameObject;
        ui.loading = Ui("Loading", canvas).gameObject;
        ui.loading2 = Ui("Loading2", canvas).gameObject;
        ui.ratingObj = Ui("RatePopup", canvas).gameObject;
        Press("RateNoButton", ui.ratingObj.transform, ui.RateNo);

        ui.hiddenButtonSpriteNoADS = new Sprite("hidden_play_no_ads");
        ui.getBonusPlaySprite = new Sprite("play_bonus");
        ui.normalPlaySprite = new Sprite("play");
        ui.gameStartUXList = new[] { ui.characterTrans, ui.titleTrans, ui.buttonsTrans };
    }

    /// <summary>
    /// Each eye gets an Image, a ParticleSystem and both sprites, and starts out showing the open
    /// one.
    /// </summary>
    static CharacterEyeWink Eye(string name, Transform parent)
    {
        CharacterEyeWink eye = Ui(name, parent).gameObject.AddComponent<CharacterEyeWink>();
        eye.image = eye.gameObject.AddComponent<Image>();
        eye.ps = eye.gameObject.AddComponent<ParticleSystem>();
        eye.eyeOpen = new Sprite("eye_open");
        eye.eyeClose = new Sprite("eye_close");
        eye.image.sprite = eye.eyeOpen;
        return eye;
    }

    static void Game()
    {
        new GameObject("PlayerInfo").AddComponent<PlayerInfo>();
        new GameObject("SocialPlatformManager").AddComponent<SocialPlatformManager>();

        GameObject cameraObject = Make("Main Camera");
        // Camera.main looks up this tag, so TouchPad's world point depends on it; z -5 places the
        // camera behind the z 0 plane it looks at.
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 0, -5);
        cameraObject.AddComponent<Camera>();
        CameraPosition cp = cameraObject.AddComponent<CameraPosition>();

        // Templates sit under an inactive holder: their scripts never run, their clones do.
        Transform templates = Make("Templates").transform;
        // Commands' walk never pushes an inactive root, so the templates, their children and the
        // item banner stay out of show and Find.
        templates.gameObject.SetActive(false);
        Transform pools = Make("ObjectPoolManager").transform;
        // The last argument is the pool's starting size, for example 60 normal balls; AutoResize
        // is set on every pool.
        Pool(pools, "BallNormal", Ball<Ball_Normal>("BallNormal", templates), 60);
        Pool(pools, "BallSS", Ball<Ball_SS>("BallSS", templates), 10);
        Pool(pools, "BallGrow", Ball<Ball_Grow>("BallGrow", templates), 10);
        Pool(pools, "BallSmite", Ball<Ball_Smite>("BallSmite", templates), 10);
        Pool(pools, "BallMissile", Ball<Ball_Missile>("BallMissile", templates), 20);
        Pool(pools, "ItemBar", Item<Item_Itembar>("ItemBar", templates), 5);
        Pool(pools, "ItemFloor", Item<Item_Floor>("ItemFloor", templates), 5);
        Pool(pools, "ItemSubBar", Item<Item_SubBar>("ItemSubBar", templates), 5);
        Pool(pools, "ItemMissile", Item<Item_Missile>("ItemMissile", templates), 5);
        Pool(pools, "ItemNormalUp", Item<Item_NormalUp>("ItemNormalUp", templates), 5);
        Pool(pools, "ItemSlow", Item<Item_Slow>("ItemSlow", templates), 5);
        GameObject dieBlock = Make("DieBlock", templates);
        Make("Sprite", dieBlock.transform).AddComponent<SpriteRenderer>();
        // DieBlock gets a Sprite child and CheckSize but, unlike the items, no body or collider.
        dieBlock.AddComponent<CheckSize>();
        Pool(pools, "DieBlock", dieBlock, 5);
        DamageText damage = Label("DamageText", templates).gameObject.AddComponent<DamageText>();
        // myText is the Text that Label put on the same object; this template also serves as
        // UIManager's damageTextSrc.
        damage.myText = damage.GetComponent<Text>();
        Pool(pools, "DamageText", damage.gameObject, 10);
        GameObject subBar = Make("BrickSmallBar", templates);
        subBar.tag = "brickbar";
        subBar.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.2f);
        // The small bar uses the same brickbar tag and collider size as the main bar and is told
        // apart by isSmallBar.
        subBar.AddComponent<BrickBarCollision>().isSmallBar = true;
        subBar.AddComponent<BrickBarSmallMove>();
        Pool(pools, "BrickSmallBar", subBar, 3);
        // The manager is added only after all fourteen Pool children exist beneath it.
        pools.gameObject.AddComponent<ObjectPoolManager>();

        GameObject slow = Make("SlowField");
        // The slow field's collider is a trigger; GameManager gets both the object and its
        // Item_SlowComponent.
        slow.AddComponent<BoxCollider2D>().isTrigger = true;
        slow.AddComponent<PositionHoldY>();
        Item_SlowComponent slowField = slow.AddComponent<Item_SlowComponent>();

        RectTransform canvas = Ui("Canvas", null);
        // This single TouchPad instance goes to both BrickBarPosition and GameManager's
        // scrollTouch.
        TouchPad touchPad = Ui("TouchPad", canvas).gameObject.AddComponent<TouchPad>();

        GameObject bar = Make("BrickBar");
        bar.tag = "brickbar";
        // The main bar starts at y -3.4 with a 1.2 by 0.2 box; the floor bar shares the tag but is
        // 6 wide and stays at the origin.
        bar.transform.position = new Vector3(0, -3.4f, 0);
        bar.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.2f);
        bar.AddComponent<BrickBarCollision>();
        BrickBarPosition barPosition = bar.AddComponent<BrickBarPosition>();
        barPosition.cp = cp;
        barPosition.touchPad = touchPad;

        GameObject floor = Make("BrickFloorBar");
        floor.tag = "brickbar";
        floor.AddComponent<BoxCollider2D>().size = new Vector2(6f, 0.2f);
        floor.AddComponent<BrickBarCollision>();

        UIManager ui = canvas.gameObject.AddComponent<UIManager>();
        ui.scoreText = Label("Score", canvas);
        Press("PauseButton", canvas, ui.Pause);
        ui.damagePosition = Ui("DamagePosition", canvas);
        ui.getItemPosition = Ui("ItemBannerPosition", canvas);
        ui.damageTextSrc = damage.gameObject;
        // getItemSrc is the inactive item banner built under the templates.
        ui.getItemSrc = ItemBanner(templates);

        RectTransform panel = Ui("GameOverPanel", canvas);
        ui.scoreObject = panel.gameObject;
        ui.scoreBg = panel.gameObject.AddComponent<Image>();
        ui.youBreakTrans = Ui("YouBreak", panel);
        ui.blockTrans = Ui("Block", panel);
        ui.scoreSceneBrickImage = ui.blockTrans.gameObject.AddComponent<Image>();
        ui.bricksTrans = Ui("Bricks", panel);
        ui.scoreSceneScoreText = Label("ScoreText", panel);
        ui.scoreTrans = (RectTransform)ui.scoreSceneScoreText.transform;
        ui.bestScoreTrans = Ui("Best", panel);
        ui.scoreSceneBestScoreText = Label("BestScoreText", panel);
        ui.bestScoreTextTrans = (RectTransform)ui.scoreSceneBestScoreText.transform;
        ui.leaderTrans = Press("LeaderboardButton", panel, ui.ShowLeaderBoard).transform as RectTransform;
        ui.shareTrans = Ui("Share", panel);
        ui.homeTrans = Press("HomeButton", panel, ui.GoHome).transform as RectTransform;
        ui.creditTrans = Press("RetryButton", panel, ui.Reset).transform as RectTransform;

        // GameManager exists before the pause popup so that its GiveUp and GoHome can be
        // listeners; ResumeButton calls the same ui.Pause as PauseButton.
        GameManager game = Make("GameManager").AddComponent<GameManager>();
        RectTransform pause = Ui("PausePopup", canvas);
        ui.soundOn = Press("SoundOnButton", pause, ui.SoundOn).gameObject;
        ui.soundOff = Press("SoundOffButton", pause, ui.SoundOff).gameObject;
        ui.musicOn = Press("MusicOnButton", pause, ui.MusicOn).gameObject;
        ui.musicOff = Press("MusicOffButton", pause, ui.MusicOff).gameObject;
        Press("ResumeButton", pause, ui.Pause);
        Press("GiveUpButton", pause, game.GiveUp);
        Press("PauseHomeButton", pause, game.GoHome);
        game.cp = cp;
        game.brickBar = bar;
        game.slowBar = slow;
        game.slow = slowField;
        game.brickFloorbar = floor;
        game.pausePopup = pause.gameObject;
        game.scrollTouch = touchPad;

        StageManager stage = Make("StageManager").AddComponent<StageManager>();
        // Two blocks, each with a count of 5 and 4 normal balls set on its BallSpawner.
        stage.nowBlock = MakeBlock("Block1", 5, 4);
        stage.nextBlock = MakeBlock("Block2", 5, 4);

        // The top and bottom walls get TopBlockMove and the sides SideBlockMove; only TopWall is
        // tagged, and only BottomWall has ItemDownCheck.
        Wall("TopWall", cp, false, true).tag = "TopWall";
        Wall("BottomWall", cp, false, false).AddComponent<ItemDownCheck>();
        Wall("LeftWall", cp, true, false);
        Wall("RightWall", cp, true, true);
    }

    /// <summary>
    /// Body, collider and CheckingSpawn come before the Ball script, and collider2D is set on every
    /// ball; Ball_Normal also gets its sprite renderer and a Particle child, and Ball_Missile gets
    /// an Edge child 0.2 above its centre.
    /// </summary>
    public static GameObject Ball<T>(string name, Transform holder) where T : Ball
    {
        GameObject g = Make(name, holder);
        g.AddComponent<Rigidbody2D>();
        CircleCollider2D collider = g.AddComponent<CircleCollider2D>();
        g.AddComponent<CheckingSpawn>();
        SpriteRenderer sprite = Make("Sprite", g.transform).AddComponent<SpriteRenderer>();
        T ball = g.AddComponent<T>();
        ball.collider2D = collider;
        if (ball is Ball_Normal normal)
        {
            normal.spriteRenderer = sprite;
            Make("Particle", g.transform).AddComponent<ParticleSystem>();
        }
        if (ball is Ball_Missile missile)
        {
            missile.edge = Make("Edge", g.transform).transform;
            missile.edge.localPosition = new Vector3(0, 0.2f, 0);
        }
        return g;
    }

    /// <summary>
    /// Every item gets a body, a box collider, CheckingSpawn, CheckSize and a Sprite child before
    /// its Item script; no fields are set.
    /// </summary>
    static GameObject Item<T>(string name, Transform holder) where T : Item
    {
        GameObject g = Make(name, holder);
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<BoxCollider2D>();
        g.AddComponent<CheckingSpawn>();
        g.AddComponent<CheckSize>();
        Make("Sprite", g.transform).AddComponent<SpriteRenderer>();
        g.AddComponent<T>();
        return g;
    }

    /// <summary>
    /// Each pool is a 'Pool NAME' child of the manager, with PoolName set to name, its template and
    /// size set, and AutoResize on.
    /// </summary>
    static void Pool(Transform manager, string name, GameObject template, int size)
    {
        EZObjectPool pool = Make("Pool " + name, manager).AddComponent<EZObjectPool>();
        pool.PoolName = name;
        pool.Template = template;
        pool.PoolSize = size;
        pool.AutoResize = true;
    }

    static GameObject ItemBanner(Transform holder)
    {
        GetItemCam banner = Ui("GetItemCam", holder).gameObject.AddComponent<GetItemCam>();
        banner.cg = banner.gameObject.AddComponent<CanvasGroup>();
        banner.myImage = Picture("Icon", banner.transform);
        banner.myText = Label("Name", banner.transform);
        banner.sizeUpSprite = new Sprite("item_size");
        banner.subBarSprite = new Sprite("item_sub");
        banner.powerBallSprite = new Sprite("item_power");
        banner.missileSprite = new Sprite("item_missile");
        banner.floorBarSprite = new Sprite("item_floor");
        banner.slowBarSprite = new Sprite("item_slow");
        return banner.gameObject;
    }

    /// <summary>
    /// The block's box is 2.5 by 2.5; blockCount and blockCountMax both start at count, and
    /// BallSpawner gets balls.
    /// </summary>
    static Block MakeBlock(string name, int count, int balls)
    {
        GameObject g = Make(name);
        g.tag = "block";
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<BoxCollider2D>().size = new Vector2(2.5f, 2.5f);
        Make("Sprite", g.transform).AddComponent<SpriteRenderer>();
        Label("Count", g.transform);
        g.AddComponent<BallSpawner>().spawnNormalBallCount = balls;
        Block block = g.AddComponent<Block>();
        block.blockCount = count;
        block.blockCountMax = count;
        return block;
    }

    /// <summary>
    /// side picks the script and flag picks the direction: side walls get SideBlockMove with
    /// isRight = flag at x = ±3.05, the others get TopBlockMove with isTop = flag, and their
    /// collider is a trigger only when flag is false. So Wall("BottomWall", cp, false, false) gives
    /// a trigger with isTop false.
    /// </summary>
    static GameObject Wall(string name, CameraPosition cp, bool side, bool flag)
    {
        GameObject g = Make(name);
        BoxCollider2D collider = g.AddComponent<BoxCollider2D>();
        if (side)
        {
            SideBlockMove move = g.AddComponent<SideBlockMove>();
            move.cp = cp;
            move.isRight = flag;
            g.transform.position = new Vector3(flag ? 3.05f : -3.05f, 0, 0);
        }
        else
        {
            TopBlockMove move = g.AddComponent<TopBlockMove>();
            move.cp = cp;
            move.isTop = flag;
            collider.isTrigger = !flag;
        }
        return g;
    }
}

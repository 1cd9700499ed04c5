// The scenes of the game (Main, Title, Game), built in code as Unity would load them from its scene
// files: the real classes of src/ wired as their fields expect. Missing art is blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// These numbers serve both as the objects' layers and as the bits of the masks built from
    /// them: shifting gives 256, 512, 1024 and 2048.
    /// </summary>
    public const int WallLayer = 8;
    public const int BrickLayer = 9;
    public const int BonusLayer = 10;
    public const int BallLayer = 11;

    /// <summary>
    /// Each name is the one LoadScene uses; the host calls the builder when that scene is loaded.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene("Main", BuildMain);
        EngineHost.RegisterScene("Title", BuildTitle);
        EngineHost.RegisterScene("Game", BuildGame);
    }

    //---------------------------------------------------------------- Main
    static void BuildMain()
    {
        // Main has no UI: only the game manager with its themes and sounds, plus the two ad
        // objects.
        var manager = Add<GameManager>("GameManager");
        manager.UserPicture = new Texture2D(120, 120);
        manager.UserPicture.name = "DefaultPicture";
        // The three themes line up with the three theme toggles and ThemeButton sets built in
        // Title. The last has only a name, with no prefabs or sprites.
        manager.Themes = new List<ThemeInfo>()
        {
            Theme("Classic", Color.white),
            Theme("Neon", Color.green),
            new ThemeInfo() { name = "Shuffle" },
        };

        // Each sound is a 0.1 second clip named after its field, with no sample data set.
        manager.clipButton = Clip("Button");
        manager.clipPopup = Clip("Popup");
        manager.clipPlay = Clip("Play");
        manager.clipBrick = Clip("Brick");
        manager.clipGoldBrick = Clip("GoldBrick");
        manager.clipWall = Clip("Wall");
        manager.clipBonus = Clip("Bonus");
        manager.clipCool = Clip("Cool");
        manager.clipGetGold = Clip("GetGold");
        manager.clipBomb = Clip("Bomb");
        manager.clipBlackHoleIn = Clip("BlackHoleIn");
        manager.clipBlackHoleHide = Clip("BlackHoleHide");

        Add<AdmobVideo>("AdmobVideo").IsDontDestroy = true;
        Add<AdmobInterstitial>("AdmobInterstitial").IsDontDestroy = true;
    }

    /// <summary>
    /// Prefab names carry the theme name, e.g. "NeonBall" and "NeonBrick". They are persistent, so
    /// they outlive the load of Title and Game.
    /// </summary>
    static ThemeInfo Theme(string name, Color color)
    {
        var theme = new ThemeInfo();
        theme.name = name;
        theme.ball = BallPrefab(name + "Ball", true);
        theme.brick = Block<Brick>(name + "Brick", true);
        theme.bonus = BonusPrefab(name + "Bonus", true);
        theme.bonusDummy = Prefab<BonusDummy>(name + "BonusDummy", true);
        theme.Title = Blank(name + "Title");
        theme.UI = Blank(name + "UI");
        theme.Game = Blank(name + "Game");
        theme.ballStart = Blank(name + "BallStart");
        theme.ballMark = Blank(name + "BallMark");
        // guideStart and guideEnd get the same color, so a theme's guide runs in one color from
        // start to end.
        theme.guideStart = color;
        theme.guideEnd = color;
        return theme;
    }

    //---------------------------------------------------------------- Title
    static void BuildTitle()
    {
        // The canvas is an empty object with no Canvas component; it only groups the UI objects
        // under one parent.
        var canvas = Make("Canvas").transform;
        var title = Add<TitleManager>("TitleManager");
        title.background = Add<Image>("Background", canvas);
        // Both covers start inactive and fade from black to clear.
        title.sceneOpenCover = Cover("OpenCover", canvas, false);
        title.sceneCloseCover = Cover("CloseCover", canvas, false);

        // The same in-app pair is built in Title and in Game. The store popup is reached through
        // baseIAP so it can join the popup list below.
        var inApp = InApp(canvas);
        var store = inApp.baseIAP;

        // Popups are created inactive, so their buttons can't be tapped and don't appear in the
        // printed screen until the popup is shown.
        var level = Popup<LevelSelectPopup>("LevelSelectPopup", canvas);
        level.manager = title;
        level.iap = inApp;
        level.rows = Label("JumpRows", level.transform);
        level.price = Label("JumpPrice", level.transform);
        Button("Jump", level.transform, level.JumpGame);
        Button("StartRow1", level.transform, level.PlayGame);
        Button("CloseLevel", level.transform, level.Hide);

        var setting = Popup<SettingPopup>("SettingPopup", canvas);
        setting.titleManager = title;
        setting.toggleSound = Toggle("Sound", setting.transform, setting.SetSound);
        setting.toggleNotification = Toggle("Notification", setting.transform, setting.SetNotification);
        setting.buttonLogout = Button("Logout", setting.transform, setting.Logout);
        Button("CloseSetting", setting.transform, setting.Hide);

        // The theme popup needs no subclass; a plain PopupBase gives it Show and Hide.
        var themePopup = Popup<PopupBase>("ThemePopup", canvas);
        string[] themeNames = { "Theme1", "Theme2", "ThemeShuffle" };
        var themeToggles = new List<Toggle>();
        for (int i = 0; i < themeNames.Length; i++)
        {
            var toggle = Add<Toggle>(themeNames[i], themePopup.transform);
            // Theme1 and Theme2 get indexes 0 and 1; ThemeShuffle, the last, gets -1.
            toggle.gameObject.AddComponent<ThemeToggle>().themeIndex = i < themeNames.Length - 1 ? i : -1;
            themeToggles.Add(toggle);
        }
        // What a toggle group does in the scene: one theme on at a time.
        foreach (var toggle in themeToggles)
        {
            // When a toggle turns on, every other toggle gets isOn &= false and turns off, while
            // the toggle itself gets &= true and stays on. When one turns off, all get &= true and
            // nothing changes, so the others' listeners firing with false change nothing.
            toggle.onValueChanged.AddListener(isOn => themeToggles.ForEach(other => other.isOn &= !isOn || other == toggle));
        }
        Button("CloseTheme", themePopup.transform, themePopup.Hide);

        var rankPopup = Popup<PopupBase>("RankPopup", canvas);
        var rankList = RankList(rankPopup.transform);
        Button("Invite", rankPopup.transform, title.InviteFriends);
        Button("ShareApp", rankPopup.transform, rankList.InviteFriend);
        Button("DeleteMyScore", rankPopup.transform, () => title.DeleteScore(false));
        Button("DeleteAllScores", rankPopup.transform, () => title.DeleteScore(true));
        Button("CloseRank", rankPopup.transform, rankPopup.Hide);

        var exit = Popup<PopupBase>("ExitPopup", canvas);
        Button("Quit", exit.transform, Application.Quit);
        Button("CancelExit", exit.transform, exit.Hide);

        // Play is the only button made inactive here, so it can't be tapped and isn't listed until
        // something activates it.
        title.playButton = Button("Play", canvas, level.Show, false).gameObject;
        title.loginButton = Button("Login", canvas, title.FacebookLogin).gameObject;
        title.rankButton = Button("Ranking", canvas, rankPopup.Show).gameObject;
        title.crossApps = Make("CrossApps", canvas);
        var cross = title.crossApps.AddComponent<CrossButton>();
        Button("CrossApp", title.crossApps.transform, () => cross.Action("com.example.otherapp"));
        // Two objects, but only the second carries buttons (leaderboard and achievements); the
        // first stays empty.
        title.gamecenter = new GameObject[] { Make("GameCenter", canvas), Make("PlayGames", canvas) };
        Button("Leaderboard", title.gamecenter[1].transform, title.ShowGamecenter);
        Button("Achievements", title.gamecenter[1].transform, title.ShowAchievement);
        title.cafeButton = Button("NaverCafe", canvas, title.ShowNaverCafe).gameObject;
        Button("CompanyApps", canvas, title.CompanyAPPs);
        Button("Settings", canvas, setting.Show);

        var info = Add<MyInfoUI>("MyInfo", canvas);
        info.imagePicture = Add<RawImage>("Picture", info.transform);
        info.textName = Label("Name", info.transform);
        info.textBestScore = Label("Best", info.transform);
        info.textGold = Label("InfoGold", info.transform);
        info.textRank = Label("Rank", info.transform);
        // The gold pulses loop from white to yellow and, like every cover, start inactive.
        info.tweenGold = Cover("InfoGoldPulse", info.transform, true);
        info.socialIcon = Make("SocialIcon", info.transform);

        var gold = Add<GoldCounter>("GoldCounter", canvas);
        gold.textGold = Label("Gold", gold.transform);
        gold.tweenGold = Cover("GoldPulse", gold.transform, true);

        var free = Add<Button>("FreeGold", canvas).gameObject.AddComponent<FreeGoldButton>();
        free.textRemainTime = Label("FreeGoldTime", free.transform);
        free.textGoldValue = Label("FreeGoldValue", free.transform);
        free.buttonContents = Make("FreeGoldContents", free.transform);
        free.iconTween = Cover("FreeGoldIcon", free.transform, true);

        var reward = Add<Button>("RewardVideo", canvas).gameObject.AddComponent<RewardVideoButton>();
        reward.textRewardValue = Label("RewardValue", reward.transform);
        reward.textRemainCount = Label("RewardCount", reward.transform);
        reward.textRemainTime = Label("RewardTime", reward.transform);
        reward.rewardContents = Make("RewardContents", reward.transform);
        reward.particle = Add<ParticleSystem>("RewardEffect", reward.transform);

        // The theme button opens the theme popup through a Button added next to the ThemeButton.
        // Its three sets follow the order of the three theme toggles.
        var theme = Add<ThemeButton>("Theme", canvas);
        theme.gameObject.AddComponent<Button>().onClick.AddListener(themePopup.Show);
        theme.imageIcon = Add<Image>("ThemeIcon", theme.transform);
        theme.imageButton = theme.gameObject.AddComponent<Image>();
        theme.textName = Label("ThemeName", theme.transform);
        theme.popup = themePopup.gameObject;
        theme.themes = new ThemeButton.ThemeSet[]
        {
            new ThemeButton.ThemeSet() { icon = Blank("ClassicIcon"), buttonColor = Color.white },
            new ThemeButton.ThemeSet() { icon = Blank("NeonIcon"), buttonColor = Color.green },
            new ThemeButton.ThemeSet() { icon = Blank("ShuffleIcon"), buttonColor = Color.yellow },
        };

        // The list holds every popup of the scene, including the store and in-app popups, which
        // exist only through InApp.
        var popups = Add<PopupManager>("PopupManager");
        popups.popups = new List<PopupBase>() { store, inApp, level, setting, themePopup, rankPopup, exit };
        popups.lastPopup = exit;
    }

    static FacebookRankList RankList(Transform parent)
    {
        // Made with isUI so a RectTransform exists; a plain GameObject has none,
        // GetComponent<RectTransform>() would return null, and setting sizeDelta below would fail.
        var list = Make("RankList", parent, true, true).AddComponent<FacebookRankList>();
        list.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 400);
        list.content = Make("Content", list.transform, true, true).GetComponent<RectTransform>();
        list.itemCount = 5;

        // The row template sits under an inactive holder, as a prefab would outside the scene.
        var holder = Make("Prefabs", null, false);
        var item = Make("RankItem", holder.transform, true, true).AddComponent<FacebookRankItem>();
        // Rows are 100 high in a 400 high list, so four rows fit in view at once.
        item.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 100);
        item.textRank = Label("ItemRank", item.transform);
        item.textName = Label("ItemName", item.transform);
        item.textScore = Label("ItemScore", item.transform);
        item.imagePicture = Add<RawImage>("ItemPicture", item.transform);
        list.item = item;
        return list;
    }

    //---------------------------------------------------------------- Game
    static void BuildGame()
    {
        // The camera at z -10 looks along +z at the z 0 plane, where the walls, bricks and balls
        // lie.
        var camera = Add<Camera>("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.gameObject.AddComponent<PlayerCamera>().targetCamera = camera;

        // Walls 20 thick, centred at ±310 across and ±370 up, leave an inner area from -300 to 300
        // across and -360 to 360 up. The floor is on WallLayer too, so ball casts hit it, and its
        // Floor tag is what lands a ball.
        Wall("LeftWall", new Vector2(-310, 0), new Vector2(20, 760), "Wall");
        Wall("RightWall", new Vector2(310, 0), new Vector2(20, 760), "Wall");
        Wall("Ceiling", new Vector2(0, 370), new Vector2(640, 20), "Wall");
        Wall("Floor", new Vector2(0, -370), new Vector2(640, 20), "Floor");
        // Guides see only walls and bricks: 256 | 512 = 768, with no bonus or ball bit.
        LayerMask guide = (1 << WallLayer) | (1 << BrickLayer);

        var canvas = Make("Canvas").transform;
        var stage = Add<StageManager>("StageManager");
        var bricks = Add<BrickManager>("BrickManager");
        var balls = Add<BallManager>("BallManager");
        // -348 is the floor's top at -360 plus the ball radius of 12, so a ball at the launch
        // point sits on the floor.
        balls.transform.position = new Vector3(0, -348, 0);
        var shooter = Add<Shooter>("Shooter");
        shooter.transform.position = new Vector3(0, -348, 0);

        var brickCounter = Add<BrickCounter>("BrickCounter", canvas);
        // Kept as prefabCounter, the HP text is a root object left inactive, like the prefabs
        // below.
        brickCounter.prefabCounter = Add<Text>("HP", null, false);
        var ballCounter = Add<BallCounter>("BallCounter", canvas);
        ballCounter.textCount = Label("BallCount", ballCounter.transform);

        shooter.dummy = Add<SpriteRenderer>("WaitingBall", shooter.transform).gameObject;
        shooter.mark = Add<SpriteRenderer>("Mark", shooter.transform).gameObject;
        shooter.guideLine = Add<LineRenderer>("GuideLine", shooter.transform);
        shooter.subGuideLine = Add<LineRenderer>("SubGuideLine", shooter.transform);
        shooter.guideLayer = guide;
        shooter.subGuideLayer = guide;
        shooter.isSubGuideLine = true;
        shooter.cancelParticle = Add<ParticleSystem>("CancelEffect");
        shooter.stageManager = stage;
        shooter.ballManager = balls;
        shooter.ballCounter = ballCounter;

        // These prefabs are not persistent: they are built again each time Game is built, unlike
        // the theme prefabs made in Main.
        bricks.prefabBrick = Block<Brick>("Brick", false);
        bricks.prefabBlackHole = Block<BlackHole>("BlackHole", false);
        bricks.prefabReflect = Block<ReflectShield>("ReflectShield", false);
        bricks.prefabBonus = BonusPrefab("BonusBall", false);
        bricks.prefabBonusDummy = Prefab<BonusDummy>("BonusDummy", false);
        bricks.stageManager = stage;
        bricks.ballManager = balls;
        bricks.brickCounter = brickCounter;
        bricks.particleAllClear = Add<ParticleSystem>("AllClearEffect");
        bricks.rankUI = Add<RankSmall>("RankSmall", canvas);
        bricks.rankUI.textScore = Label("Score", bricks.rankUI.transform);

        balls.prefabBall = BallPrefab("Ball", false);
        balls.stageManager = stage;
        // The ball manager shares the shooter's waiting ball object rather than getting its own.
        balls.dummy = shooter.dummy;

        var inApp = InApp(canvas);
        var store = inApp.baseIAP;

        var share = Popup<SharePopup>("SharePopup", canvas);
        Button("ShareNaver", share.transform, share.ShareNaver);
        Button("ShareOther", share.transform, share.Share);
        Button("CloseShare", share.transform, share.Hide);

        var result = Popup<ResultPopup>("ResultPopup", canvas);
        result.revivePrice = Label("RevivePrice", result.transform);
        result.bestScore = Label("ResultBest", result.transform);
        result.currentScore = Label("ResultScore", result.transform);
        result.inappPopup = inApp;
        result.sharePopup = share;
        result.reviveAds = Button("ReviveAds", result.transform, result.ReviveAds).gameObject;
        // Close covers hang on the canvas, not in the popup, so they can show while the popup
        // itself is inactive.
        result.sceneCloseCover = Cover("ResultCloseCover", canvas, false);
        var revive = Button("Revive", result.transform, result.Revive);
        Button("Restart", result.transform, result.Restart);
        Button("Home", result.transform, result.MoveTitle);
        Button("Share", result.transform, result.ScreenShot);

        var reviveLook = revive.gameObject.AddComponent<CustomButtonUI>();
        reviveLook.targetButton = revive;
        reviveLook.highlight = Make("ReviveHighlight", revive.transform);
        reviveLook.graphics = new List<CustomGraphicInfo>() { new CustomGraphicInfo() { targetGraphic = Add<Image>("ReviveIcon", revive.transform) } };

        var pause = Popup<PausePopup>("PausePopup", canvas);
        pause.stageManager = stage;
        pause.toggleSound = Toggle("PauseSound", pause.transform, pause.SetSound);
        pause.sceneCloseCover = Cover("PauseCloseCover", canvas, false);
        Button("Resume", pause.transform, pause.Hide);
        Button("PauseRestart", pause.transform, pause.Restart);
        Button("PauseHome", pause.transform, pause.MoveTitle);
        // The Pause button sits on the canvas outside the pause popup, so it can be tapped while
        // the popup is hidden.
        Button("Pause", canvas, pause.Show);

        var rate = Popup<RatePopup>("RatePopup", canvas);
        Button("Rate", rate.transform, rate.Rate);
        Button("Later", rate.transform, rate.Later);

        // The dog starts inactive and has no parent popup; it appears only when its object is
        // activated.
        var dog = Add<DogActionEvent>("Dog", canvas, false);
        dog.targetImage = dog.gameObject.AddComponent<Image>();
        dog.dogs = new DogSprites[] { new DogSprites() { sprites = new Sprite[] { Blank("DogSit"), Blank("DogJump") } } };
        dog.talk = Make("DogTalk", dog.transform);
        dog.talkText = Label("DogText", dog.talk.transform, "TAP ME");
        dog.goldSound = Clip("DogGold");
        dog.jumpSound = Clip("DogJump");
        // Added last, after the fields are set. Because the object is inactive, DogAnimation's
        // OnEnable runs only on activation, by which time talkText and the other fields are in
        // place.
        dog.gameObject.AddComponent<DogAnimation>();
        // A tap on the dog runs its touch action, then its goodbye text, then hides it, in that
        // order.
        dog.gameObject.AddComponent<Button>().onClick.AddListener(() =>
        {
            dog.TouchAction(null);
            dog.TextBye();
            dog.Hide();
        });

        stage.brickManager = bricks;
        stage.ballManager = balls;
        stage.shooter = shooter;
        stage.resultPopup = result;
        stage.ratePopup = rate;
        stage.speedButton = Button("Speed", canvas, () => stage.SpeedUpToggle()).gameObject;
        stage.backgroundUI = Add<Image>("BackgroundUI", canvas);
        stage.backgroundGame = Add<Image>("BackgroundGame");
        stage.eventDog = dog.gameObject;
        stage.sceneOpenCover = Cover("OpenCover", canvas, false);

        // Only the popups built in Game are listed, again including the store and in-app popups
        // from InApp.
        var popups = Add<PopupManager>("PopupManager");
        popups.popups = new List<PopupBase>() { store, inApp, rate, share, result, pause };
        popups.lastPopup = pause;
    }

    // The in-app selection, with a plain popup standing for the store.
    static InAppSelectPopup InApp(Transform canvas)
    {
        // The store is a plain popup whose only control is a close button.
        var store = Popup<PopupBase>("StorePopup", canvas);
        Button("CloseStore", store.transform, store.Hide);
        var inApp = Popup<InAppSelectPopup>("InAppSelectPopup", canvas);
        inApp.baseIAP = store;
        // BaseIAP opens the store from the selection popup.
        Button("BaseIAP", inApp.transform, inApp.ShowBaseIAP);
        return inApp;
    }

    static void Wall(string name, Vector2 position, Vector2 size, string tag)
    {
        var wall = Add<BoxCollider2D>(name);
        wall.size = size;
        wall.transform.position = position;
        wall.gameObject.layer = WallLayer;
        wall.gameObject.tag = tag;
    }

    //---------------------------------------------------------------- Parts
    static GameObject Make(string name, Transform parent = null, bool active = true, bool isUI = false)
    {
        // isUI adds a RectTransform when the object is created, which the rank list and its
        // content need for their sizes.
        var go = isUI ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null)
        {
            // worldPositionStays is false, so the new object keeps its local position, rotation
            // and scale rather than being adjusted for the parent.
            go.transform.SetParent(parent, false);
        }
        // Active is set after parenting; an inactive object, and everything later added under it,
        // stays out of FindObjectsOfType.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each component gets a fresh non-UI object of its own, named after the part.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// Popups always start inactive.
    /// </summary>
    static T Popup<T>(string name, Transform parent) where T : PopupBase
    {
        return Add<T>(name, parent, false);
    }

    /// <summary>
    /// The text defaults to empty, which ScreenText leaves out until something fills it in.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button Button(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        var button = Add<Button>(name, parent, active);
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// The listener receives the toggle's new isOn value.
    /// </summary>
    static Toggle Toggle(string name, Transform parent, UnityAction<bool> onChange)
    {
        var toggle = Add<Toggle>(name, parent);
        toggle.onValueChanged.AddListener(onChange);
        return toggle;
    }

    static ColorChanger Cover(string name, Transform parent, bool isLoop)
    {
        // Each cover is an Image plus a ColorChanger on an inactive object, with a 0.3 second
        // duration.
        var cover = Add<Image>(name, parent, false).gameObject.AddComponent<ColorChanger>();
        cover.duration = 0.3f;
        cover.isLoop = isLoop;
        // Looping covers pulse from white to yellow; the others go from black to clear, as a scene
        // fade.
        cover.startColor = isLoop ? Color.white : Color.black;
        cover.endColor = isLoop ? Color.yellow : Color.clear;
        return cover;
    }

    // Prefabs are inactive objects; the theme ones live on across scene loads.
    static T Prefab<T>(string name, bool isPersistent) where T : Component
    {
        // Created as a root object and inactive: DontDestroyOnLoad works on root objects, and an
        // inactive prefab is neither updated nor found by FindObjectsOfType.
        var go = Make(name, null, false);
        if (isPersistent)
        {
            Object.DontDestroyOnLoad(go);
        }
        // The SpriteRenderer goes on before the main component, so every prefab already has one
        // when T is added.
        go.AddComponent<SpriteRenderer>();
        return go.AddComponent<T>();
    }

    static T Block<T>(string name, bool isPersistent) where T : Component
    {
        var block = Prefab<T>(name, isPersistent);
        block.gameObject.layer = BrickLayer;
        // Bricks, black holes and shields share a 96 by 56 box on the brick layer, which both ball
        // casts and the guides hit.
        block.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(96, 56);
        return block;
    }

    static BonusBall BonusPrefab(string name, bool isPersistent)
    {
        var bonus = Prefab<BonusBall>(name, isPersistent);
        bonus.gameObject.layer = BonusLayer;
        // Bonus balls are circles of radius 15 on their own layer, which balls hit but the guides
        // ignore.
        bonus.gameObject.AddComponent<CircleCollider2D>().radius = 15;
        return bonus;
    }

    static Ball BallPrefab(string name, bool isPersistent)
    {
        var ball = Prefab<Ball>(name, isPersistent);
        ball.gameObject.layer = BallLayer;
        // 256 | 512 | 1024 = 1792: balls hit walls, bricks and bonuses, but never other balls.
        ball.hitLayer = (1 << WallLayer) | (1 << BrickLayer) | (1 << BonusLayer);
        return ball;
    }

    static Sprite Blank(string name)
    {
        // A 4 by 4 texture, the sprite covering the whole of it, with its pivot at the center.
        var sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    static AudioClip Clip(string name)
    {
        // 4410 samples at 44100 Hz in one channel make a 0.1 second clip that is not streamed.
        return AudioClip.Create(name, 4410, 1, 44100, false);
    }
}

// The part of the dog's animation that shows it: the talk bubble with "TAP ME" each time it comes out.
public class DogAnimation : MonoBehaviour
{
    /// <summary>
    /// Runs each time the dog object becomes active, so the talk text switches on at every
    /// appearance.
    /// </summary>
    void OnEnable()
    {
        GetComponent<DogActionEvent>().TextSwitchOn();
    }
}

// The host's scene builders: the objects the game's scripts expect, wired as the code reads them (Unity's
// scene files are not part of the script folder, so the scenes are built here in code).
using System.Linq;
using UnityEngine;
using static Wiring;

public static partial class Scenes
{
    /// <summary>
    /// CubeScale and CubeSize are reciprocal: a 150-unit box under a scale of 1/150 measures one
    /// world unit. The ReferenceCube in StaticManager uses the same scale.
    /// </summary>
    public static readonly Vector3 CubeScale = Vector3.one / 150f;
    public static readonly Vector3 CubeSize = Vector3.one * 150f;
    /// <summary>
    /// Eleven shop entries in a fixed order. The end screen's Prices, PricesNames and three Slot
    /// object arrays use the same indices, and the in-game shop takes the first seven. For example,
    /// entry 3, Tank Suit, costs 1000 in both shops, while entries 7 to 10 have price -1 and carry
    /// a money string instead.
    /// </summary>
    static readonly string[] ShopNames = { "Air Suit", "Black Mesa", "Fire Suit", "Tank Suit", "Rocket Suit", "Time Suit", "Sandwich",
        "10000 Crystals", "25000 Crystals", "50000 Crystals", "100000 Crystals" };

    /// <summary>
    /// Maps each scene name to its builder, so loading a scene by name runs that builder to create
    /// its objects.
    /// </summary>
    public static void Register()
    {
        UnityEngine.SceneManagement.SceneManager.Register("MainGame", MainGame);
        UnityEngine.SceneManagement.SceneManager.Register("NoInternet", NoInternet);
        UnityEngine.SceneManagement.SceneManager.Register("Tutorial", Tutorial);
    }

    /// <summary>Objects kept across loads (DontDestroyOnLoad), made once as a loader scene would.</summary>
    static void Kept(Transform prefabs)
    {
        // Each kept object is made only if none exists yet, so loading MainGame again does not
        // duplicate them. ReplayOrNot is looked up by its Replay tag, Sync by its instance, and
        // BackgroundMusic by name.
        if (GameObject.FindWithTag("Replay") == null) Obj("ReplayOrNot", tag: "Replay").Add<ReplayOrNot>();
        if (Sync.instance == null) Obj("Sync").Add<Sync>();
        if (GameObject.Find("BackgroundMusic") == null) Obj("BackgroundMusic").Add<BackgroundMusic>().gameObject.Add<AudioSource>();
    }

    public static void MainGame()
    {
        // The prefabs root is inactive, so every template built beneath it stays inactive.
        Transform prefabs = Obj("Prefabs", active: false).transform;
        Kept(prefabs);
        Obj("VolumeAuf1").Add<VolumeAuf1>();
        Obj("InternetCheck").Add<InternetCheck>();
        Obj("FadeIn").Add<FadeInC>(f => f.fadeOutTexture = new Texture2D());
        Transform poolParent = Obj("PoolParent").transform;

        // Camera, with the run's HUD
        GameObject cam = Obj("Main Camera", position: new Vector3(0, 4, -6), tag: "MainCamera");
        // The camera carries the scene's sounds. One source is shared as CamSource by the menu,
        // end screen and in-game shop, and the end screen keeps the listener. Two more sources are
        // added further down, one for fail sounds and one for StaticManager's effects.
        cam.Add<Camera>();
        AudioSource camSource = cam.Add<AudioSource>();
        AudioListener listener = cam.Add<AudioListener>();
        // Shake lasts 0.3 s and ShakeStrong 0.5 s. The player receives this animation as
        // CameraAnimation.
        Animation camAnimation = cam.Clips(("Shake", 0.3f), ("ShakeStrong", 0.5f));
        Menu menu = cam.Add<Menu>();

        // Track: the template cube turns with the beam and shows a cube's resting orientation
        GameObject mainTile = Obj("MainTile");
        Transform templateCube = Obj("TemplateCube", mainTile.transform).transform;
        // Both player show and hide triggers and StaticManager's testCube refer to this same
        // template transform.
        templateCube.localEulerAngles = new Vector3(0, -180, -90);

        // Player
        GameObject playerObj = Obj("Player", position: new Vector3(0, 1, 0), tag: "Player");
        // The player body is a 0.6 box collider on a rigidbody that does not use gravity.
        playerObj.Box(Vector3.one * 0.6f);
        Rigidbody playerRig = playerObj.Add<Rigidbody>(r => r.useGravity = false);
        PlayerRun player = playerObj.Add<PlayerRun>(p => p.PlayerRig = playerRig);
        GameObject model = Obj("Model", playerObj.transform);
        Animator animator = model.Add<Animator>();
        // Each 0.5 s loop fires PlayFootStep at 0.1 and 0.35 and FireSync at 0.25. That gives two
        // steps per loop, or four per second.
        animator.Loop(0.5f, (0.1f, "PlayFootStep"), (0.25f, "FireSync"), (0.35f, "PlayFootStep"));
        WalkSounds walk = model.Add<WalkSounds>(w =>
        {
            w.NormalSounds = new[] { Sound("step1"), Sound("step2") };
            w.BigSounds = new[] { Sound("bigstep1"), Sound("bigstep2") };
            w.FootstepImpact = new[] { Sound("impact") };
            w.Speaker = model.Add<AudioSource>();
            w.PlayerScript = player;
            w.PlayButtonSound = Sound("playbutton");
            w.CanPlayWable = true;
        });
        // All player triggers are children of the player, so they move with it. This box is
        // centred 12 ahead with depth 20, covering z 2 to 22 in front of the runner.
        GameObject ahead = Obj("ShowTrigger", playerObj.transform, new Vector3(0, -1, 12));
        ahead.Box(new Vector3(6, 6, 20), true);
        ahead.Kinematic();
        ahead.Add<ShowTrigger>(s => s.TemplateCube = templateCube);
        // The hide box is centred 4 behind with depth 2, so it spans from 5 to 3 behind the
        // runner. It uses the same ShowTrigger with Show set to false, and its tag is HideTrigger.
        GameObject behind = Obj("HideTrigger", playerObj.transform, new Vector3(0, -1, -4), "HideTrigger");
        behind.Box(new Vector3(6, 6, 2), true);
        behind.Kinematic();
        behind.Add<ShowTrigger>(s => { s.TemplateCube = templateCube; s.Show = false; });
        // The rocket-target box is centred 10 ahead with depth 12, covering 4 to 16 ahead.
        GameObject rocketTargets = Obj("TargetForRockets", playerObj.transform, new Vector3(0, -1, 10));
        rocketTargets.Box(new Vector3(4, 4, 12), true);
        rocketTargets.Kinematic();
        rocketTargets.Add<TargetForRockets>(t => t.PlayerScript = player);
        // The saug box covers 2 to 10 ahead and starts inactive. The player holds it as
        // SaugTriggerObject.
        GameObject saug = Obj("SaugTrigger", playerObj.transform, new Vector3(0, -1, 6), active: false);
        saug.Box(new Vector3(4, 4, 8), true);
        saug.Kinematic();
        saug.Add<SaugTrigger>(s => { s.Player = playerObj.transform; s.PlayerScript = player; });
        // The jump box sits one unit above and one unit ahead of the player's origin.
        GameObject jump = Obj("JumpTrigger", playerObj.transform, new Vector3(0, 1, 1));
        jump.Box(new Vector3(1, 1, 2), true);
        jump.Kinematic();
        jump.Add<JumpTrigger>(j => j.PlayerScript = player);
        // The zerberst and tank boxes both start inactive and share the PlayerZerberst tag. Both
        // are stored on the player and handed to Smashers.
        GameObject zerberst = Obj("PlayerZerberst", playerObj.transform, new Vector3(0, 0, 1), "PlayerZerberst", active: false);
        zerberst.Box(new Vector3(1.5f, 1.5f, 1.5f), true);
        zerberst.Kinematic();
        GameObject tank = Obj("TankTrigger", playerObj.transform, new Vector3(0, 0, 1), "PlayerZerberst", active: false);
        tank.Box(new Vector3(1.5f, 1.5f, 1.5f), true);
        tank.Kinematic();
        Smashers(zerberst, tank);
        // HeadTarget sits half a unit above the player's origin. It parents the caution particle
        // and is given to StaticManager.
        Transform headTarget = Obj("HeadTarget", playerObj.transform, new Vector3(0, 0.5f, 0)).transform;

        // Track
        TweenRotation tileRotation = mainTile.Add<TweenRotation>(t => { t.duration = 0.2f; t.enabled = false; });
        Generator generator = Obj("Generator").Add<Generator>(g => { g.MainTile = mainTile.transform; g.PlayerScript = player; });
        // The start tile is built straight into MainTile rather than taken from a pool. At z -6
        // its cubes span -6 to 7 around the player at 0, and its spawn point lands at 7.
        Tile startTile = TilePrefab(mainTile.transform, true);
        startTile.transform.localPosition = new Vector3(0, 0, -6);
        // The generator's LastPoint starts at the start tile's spawn point.
        generator.LastPoint = startTile.SpawnPoint;
        // SkyLimit sits six units up and follows the player's transform. Me is assigned after Add
        // returns, from the component's own transform.
        SkyLimit sky = Obj("SkyLimit", position: new Vector3(0, 6, 0)).Add<SkyLimit>(s => s.Player = playerObj.transform);
        sky.Me = sky.transform;
        // The testCube given to StaticManager is the template cube itself, not a copy.
        Transform testCube = templateCube;
        ParticleSystem caution = Part<ParticleSystem>("CautionParticle", headTarget);

        // UI
        Transform ui = Obj("UI Root").transform;
        EndScreenServer end = Obj("EndScreen", ui).Add<EndScreenServer>();
        PauseMenu pause = Obj("PauseMenu", ui).Add<PauseMenu>();
        Shop_IngamGUICentral ingame = Obj("IngameShop", ui).Add<Shop_IngamGUICentral>();
        // The Admob bridge is built under the inactive prefabs root and tagged Google. The end
        // screen receives it as AdmobInstant.
        GameObject admob = Obj("AdmobBridge", prefabs, tag: "Google");
        admob.Add<GoogleAdmobBridge_My>();

        menu.MeterLabel = Label("MeterLabel", ui);
        menu.GamaLabel = Label("GamaLabel", ui, "0");
        menu.TrophySprite = Part<UISprite>("TrophySprite", ui);
        menu.TrophyProgress = Part<UIProgressBar>("TrophyProgress", ui);
        menu.TrophyScale = Scale("TrophyScale", ui, Vector3.one, Vector3.one * 1.3f);
        menu.MinusTrophy = Label("MinusTrophy", ui);
        menu.PlayerAnimator = animator;
        // HelmetAnimation is an Animation on the player model with no clips.
        menu.HelmetAnimation = model.Clips();
        menu.NewRecordParticle = Part<ParticleSystem>("NewRecordParticle", ui);
        menu.NewRecord = Sound("newrecord");
        menu.CamSource = camSource;
        menu.Gem = Sound("gem");
        menu.ScaleUp = Sound("scaleup");
        menu.Hurt = Sound("hurt");
        menu.FailClip = Sound("fail");
        menu.LooseDiamonds = Sound("loosediamonds");
        menu.FailSound = Sound("failsound");
        menu.PlayerScript = player;
        menu.GeneratorScript = generator;
        menu.Sandwhich = Sound("sandwich");
        // This source is separate from CamSource, so fail sounds play on their own source.
        menu.FailSoundAudioSource = cam.Add<AudioSource>();
        menu.LabelColorTween = Tint("GamaLabelTint", ui);
        menu.ItemPickUpParticleEffect = Part<ParticleSystem>("ItemPickUp", ui);

        player.MenuScript = menu;
        player.EndScreenScript = end;
        player.PauseScript = pause;
        player.IngameShopScript = ingame;
        player.WalkScript = walk;
        // The flash fades from 1 to 0 over 0.3 s.
        player.FlashTween = Fade("Flash", ui, 1f, 0f, 0.3f);
        player.CameraAnimation = camAnimation;
        player.Source = playerObj.Add<AudioSource>();
        player.FlashSound = Sound("flash");
        player.RocketSound = Sound("rocket");
        player.CautionSound = Sound("caution");
        player.MiniStompSound = Sound("ministomp");
        player.SaugTriggerObject = saug;
        player.ZerberstTrigger = zerberst;
        player.TankTrigger = tank;
        // Each of the four score pop-ups carries a 0.6 s Plus clip.
        player.Plus1 = Obj("Plus1", ui).Clips(("Plus", 0.6f));
        player.Plus5 = Obj("Plus5", ui).Clips(("Plus", 0.6f));
        player.Plus25 = Obj("Plus25", ui).Clips(("Plus", 0.6f));
        player.Plus50 = Obj("Plus50", ui).Clips(("Plus", 0.6f));

        // Menu and end screen
        Transform menuPanel = Obj("MenuPanel", ui).transform;
        // Each menu button gets a UIButton, a UIButtonScale and an NGUIControlls bound to the end
        // screen and player. number becomes ButtonNumber and is 0 unless given.
        NGUIControlls Control(string name, NGUIControlls.ButtonTypes type, int number = 0)
        {
            GameObject b = Obj(name, menuPanel);
            b.Add<UIButton>();
            b.Add<UIButtonScale>();
            return b.Add<NGUIControlls>(c => { c.ButtonType = type; c.EndScreenScript = end; c.PlayerScript = player; c.ButtonNumber = number; });
        }
        NGUIControlls play = Control("Play", NGUIControlls.ButtonTypes.Play);
        // The play button's scale tween runs from 1 to 1.1 and starts disabled; WalkSounds holds
        // it as PlayButton.
        walk.PlayButton = play.gameObject.Add<TweenScale>(t => { t.from = Vector3.one; t.to = Vector3.one * 1.1f; t.enabled = false; });
        NGUIControlls replay = Control("Replay", NGUIControlls.ButtonTypes.Replay);
        NGUIControlls shop = Control("Shop", NGUIControlls.ButtonTypes.ShowShop);
        NGUIControlls rank = Control("Rank", NGUIControlls.ButtonTypes.ShowRank);
        NGUIControlls rating = Control("Rating", NGUIControlls.ButtonTypes.ShowRating);
        // The buy buttons are named Buy1 to Buy3 with ButtonNumber 0 to 2. Each also gets a
        // NguiShopOnHover pointing at the end screen.
        NGUIControlls[] buy = Enumerable.Range(0, 3).Select(i => Control("Buy" + (i + 1), NGUIControlls.ButtonTypes.BuyButton, i)).ToArray();
        Control("Back", NGUIControlls.ButtonTypes.Back);
        Control("Refund", NGUIControlls.ButtonTypes.Refund);
        foreach (NGUIControlls b in buy) b.gameObject.Add<NguiShopOnHover>(h => h.ShopScript = end);

        // The countdown starts inactive, and its label starts at 3. The end screen holds the
        // object.
        GameObject countdown = Obj("CountDown", ui, active: false);
        countdown.Add<CountDown>(c =>
        {
            c.countdownLabel_ScaleTween = Scale("CountdownLabel", countdown.transform, Vector3.zero, Vector3.one);
            c.readyLabel_ScaleTween = Scale("ReadyLabel", countdown.transform, Vector3.zero, Vector3.one);
            c.countdownLabel = c.countdownLabel_ScaleTween.gameObject.Add<UILabel>(l => l.text = "3");
        });

        end.pauseAlphaTween = Fade("PauseAlpha", ui);
        end.countdownObj = countdown;
        end.ingameShop = ingame.gameObject;
        // Only the menu panel is listed to be disabled on pause.
        end.disableWhenPause = new[] { menuPanel.gameObject };
        end.loadingLabel = Obj("Loading", ui, active: false);
        end.AdmobInstant = admob;
        end.StockLabels = Enumerable.Range(0, 3).Select(i => Label("Stock" + i, ui)).ToArray();
        end.SwipeSound = Sound("swipe");
        end.PlayerAnimator = animator;
        end.ColorNormal = Color.white;
        // ButtonScripts are the UIButtons of the three buy buttons, in order Buy1 to Buy3.
        end.ButtonScripts = buy.Select(b => b.GetComponent<UIButton>()).ToArray();
        end.Menu_Buttons = new[] { play.gameObject };
        end.Menu_TotalMoney = Label("TotalMoney", ui);
        end.LongestTime_TotalMoney = Label("LongestTime", ui);
        end.ShopStart_AlphaTweens = new[] { Fade("ShopStart", ui) };
        end.MenuAlphaTweens = new[] { Fade("MenuAlpha0", ui, 1f, 0f), Fade("MenuAlpha1", ui, 1f, 0f) };
        end.MenuScaleTweens = new[] { Scale("MenuScale", ui, Vector3.zero, Vector3.one) };
        end.Blackbackground_AplhaTween = Fade("BlackBackground", ui);
        end.BackButton_AplhaTween = Fade("BackButtonAlpha", ui);
        end.EndScreenBackground_AplhaTween = Fade("EndScreenBackground", ui);
        end.EndScreen_AplhaTween = Fade("EndScreenAlpha", ui);
        end.ShopButton_AplhaTween = Fade("ShopButtonAlpha", ui);
        end.RankButton_AplhaTween = Fade("RankButtonAlpha", ui);
        end.ShopWindow_AplhaTween = Fade("ShopWindow", ui);
        end.TressorIcon_ScaleTween = Scale("TressorIcon", ui, Vector3.zero, Vector3.one);
        end.TressorLabel_ScaleTween = Scale("TressorLabelScale", ui, Vector3.zero, Vector3.one);
        end.TressorLabel_TweenColor = end.TressorLabel_ScaleTween.gameObject.Add<TweenColor>(t => t.enabled = false);
        end.TressorLabel_UILabel = end.TressorLabel_ScaleTween.gameObject.Add<UILabel>(l => l.text = "0");
        end.More = Obj("More", ui, active: false);
        end.Green = new Color(0, 1, 0);
        // Each of the three slots gets scale tweens from 0 to 1 for the slot, its name and its
        // price. The name and price labels sit on those tween objects, and SlotPivots are the slot
        // tweens' transforms.
        end.Slot_TweenScales = Enumerable.Range(0, 3).Select(i => Scale("Slot" + i, ui, Vector3.zero, Vector3.one)).ToArray();
        end.SlotName_TweenScales = Enumerable.Range(0, 3).Select(i => Scale("SlotName" + i, ui, Vector3.zero, Vector3.one)).ToArray();
        end.SlotPrice_TweenScales = Enumerable.Range(0, 3).Select(i => Scale("SlotPrice" + i, ui, Vector3.zero, Vector3.one)).ToArray();
        end.TressorLabelBig_Vector3 = Vector3.one * 1.5f;
        end.SlotName_UILabels = end.SlotName_TweenScales.Select(t => t.gameObject.Add<UILabel>()).ToArray();
        end.SlotPrices_UILabels = end.SlotPrice_TweenScales.Select(t => t.gameObject.Add<UILabel>()).ToArray();
        end.SlotSymbol_UILabels = Enumerable.Range(0, 3).Select(i => Label("SlotSymbol" + i, ui)).ToArray();
        end.SlotCrystalSprites_UISprites = Enumerable.Range(0, 3).Select(i => Part<UISprite>("SlotCrystal" + i, ui)).ToArray();
        end.SlotPivots = end.Slot_TweenScales.Select(t => t.transform).ToArray();
        end.Names = ShopNames;
        // Prices and PricesNames follow ShopNames index for index, eleven entries each.
        end.Prices = new float[] { 500, 500, 750, 1000, 750, 1000, 250, -1, -1, -1, -1 };
        end.PricesNames = new[] { "", "", "", "", "", "", "", "0.99", "1.99", "2.99", "4.99" };
        // Each of the three slots gets one inactive object per shop entry, eleven per slot, named
        // after the entry.
        end.Slot1Objects = ShopNames.Select(n => Obj("Slot1 " + n, ui, active: false)).ToArray();
        end.Slot2Objects = ShopNames.Select(n => Obj("Slot2 " + n, ui, active: false)).ToArray();
        end.Slot3Objects = ShopNames.Select(n => Obj("Slot3 " + n, ui, active: false)).ToArray();
        end.PLayerScript = player;
        end.RankButton_Object = rank.gameObject;
        end.CamSource = camSource;
        end.BuySound = Sound("buy");
        end.BuyFailSound = Sound("buyfail");
        end.GameStartSound = Sound("gamestart");
        end.CamListener = listener;
        // The replay panel starts fully transparent.
        end.replayPanel = Part<UIPanel>("ReplayPanel", ui, p => p.alpha = 0f);
        end.Slots = new[] { 0, 1, 2 };

        // Pause button and back screen
        pause.panelTween = Fade("PausePanel", ui);
        // The pause button lives under the pause panel and calls Pause(true) when clicked. Its
        // PauseControl calls Pause(false) once when the scene starts.
        Button("PauseButton", pause.panelTween.transform, () => pause.Pause(true)).gameObject.Add<PauseControl>(c => c.Menu = pause);
        PauseScreen_Manager back = Obj("PauseScreen", ui).Add<PauseScreen_Manager>();
        back.pauseScreen_TweenAlpha = Fade("BackScreen", back.transform);
        back.itemPivot = Obj("ItemPivot", ui);
        back.shopWindow = Obj("ShopWindowButton", ui);
        // The JalbeBex template sits under the inactive prefabs root and is tagged JalbeBex.
        back.jalbeBexPrefab = Obj("JalbeBex", prefabs, tag: "JalbeBex");
        back.disableWhenMenu = new[] { Obj("BackScreenText", back.pauseScreen_TweenAlpha.transform) };
        back.handlerScripts = new[] { Part<I6AdHandler>("AdHandler", back.pauseScreen_TweenAlpha.transform) };
        // Handler builds a PauseScreen_Handler on the back screen with the given button type.
        // active decides whether the button starts shown.
        PauseScreen_Handler Handler(string name, PauseScreen_Handler.buttonType type, bool active = true) =>
            Part<PauseScreen_Handler>(name, back.pauseScreen_TweenAlpha.transform, h => h.type = type, active);
        Handler("Yes", PauseScreen_Handler.buttonType.Yes);
        // No calls pause.Pause(false) and also carries a handler of type No.
        Button("No", back.pauseScreen_TweenAlpha.transform, () => pause.Pause(false)).gameObject
            .Add<PauseScreen_Handler>(h => h.type = PauseScreen_Handler.buttonType.No);
        Handler("Rate", PauseScreen_Handler.buttonType.Rate);
        // The menu, tutorial and retry buttons start inactive.
        back.menuButton = Handler("MenuButton", PauseScreen_Handler.buttonType.Menu, false).gameObject;
        back.tutorialButton = Handler("TutorialButton", PauseScreen_Handler.buttonType.Tutorial, false).gameObject;
        back.tryAgainButton = Handler("TryAgain", PauseScreen_Handler.buttonType.Retry, false).gameObject;

        // In-game item panel
        ingame.ItemPreview = Part<UISprite>("ItemPreview", ingame.transform);
        // There are seven blank textures, one per item type. AvailableItemTypes, Prices and Titel1
        // share the order of the first seven ShopNames, so index 0 is Air Suit at 500 and index 6
        // is Sandwich at 250.
        ingame.AvailibleItems = Enumerable.Range(0, 7).Select(i => new Texture2D()).ToArray();
        ingame.AvailableItemTypes = new[] { ItemPopUp.ItemTypes.AirSuit, ItemPopUp.ItemTypes.BlackMesa, ItemPopUp.ItemTypes.FireSuit,
            ItemPopUp.ItemTypes.TankSuit, ItemPopUp.ItemTypes.Rocket, ItemPopUp.ItemTypes.TimeSuit, ItemPopUp.ItemTypes.Sandwich };
        ingame.Prices = new[] { 500, 500, 750, 1000, 750, 1000, 250 };
        ingame.PlayerScript = player;
        ingame.ItemCounterLabel = Label("ItemCounter", ingame.transform);
        ingame.PanelAplhaTween = Fade("ItemPanel", ingame.transform);
        ingame.SwitchTween = Scale("ItemSwitch", ingame.transform, Vector3.zero, Vector3.one);
        ingame.Title1Label = Label("Title1", ingame.transform);
        ingame.Title2Label = Label("Title2", ingame.transform);
        ingame.Titel1 = ShopNames.Take(7).ToArray();
        ingame.Titel2 = Enumerable.Repeat("", 7).ToArray();
        ingame.TitelColors = Enumerable.Repeat(Color.white, 7).ToArray();
        ingame.PriceLabel = Label("ItemPrice", ingame.transform);
        ingame.FailBuy = Sound("failbuy");
        ingame.CamSource = camSource;
        ingame.ItemsPreviews = ShopNames.Take(7).Select(n => Obj("Preview " + n, ingame.transform, active: false)).ToArray();
        ingame.ItemPivot = back.itemPivot.transform;
        // The +1 and -1 labels are templates under the inactive prefabs root; Minus1Parent is the
        // in-game shop.
        ingame.Plus1 = Label("PlusOne", prefabs, "+1").gameObject;
        ingame.Minus1 = Label("MinusOne", prefabs, "-1").gameObject;
        ingame.Minus1Parent = ingame.transform;
        ingame.TotalMoneyLabel = Label("IngameTotal", ingame.transform, "0");
        ingame.TotalMoneyLabelColorTween = Tint("IngameTotalTint", ingame.transform);
        ingame.KontoSproteColorTween = Tint("KontoTint", ingame.transform);
        ingame.AbziehColorTween = Tint("AbziehTint", ingame.transform);
        ingame.GreenColor = new Color(0, 1, 0);
        ingame.NextButton = Part<Shop_InGameGUI_Buttons>("Next", ingame.transform, b => { b.CentralScript = ingame; b.ButtonType = Shop_InGameGUI_Buttons.ButtonTypes.Next; }).gameObject;
        Part<Shop_InGameGUI_Buttons>("Item", ingame.transform, b => { b.CentralScript = ingame; b.ButtonType = Shop_InGameGUI_Buttons.ButtonTypes.Item; });
        // The player writes to the same total label the in-game shop shows.
        player.TotalLabel = ingame.TotalMoneyLabel;
        // Four action buttons are built. Each has a 0.3 s scale tween from 0 to 1 that starts
        // disabled, plus an ActionButton.
        foreach ((string name, FlyNgui.ButtonTypes type) in new[] { ("Fly", FlyNgui.ButtonTypes.Fly), ("Suck", FlyNgui.ButtonTypes.BlackMesa),
            ("RocketFire", FlyNgui.ButtonTypes.RocketFire), ("TimeButton", FlyNgui.ButtonTypes.TimeButton) })
        {
            FlyNgui button = Part<FlyNgui>(name, ui, f => { f.PlayerScript = player; f.ButtonType = type; });
            button.gameObject.Add<TweenScale>(t => { t.from = Vector3.zero; t.to = Vector3.one; t.duration = 0.3f; t.enabled = false; });
            button.gameObject.Add<ActionButton>();
        }

        // Presentation
        Obj("PrewarmUi", ui).Add<PrewarmUi>();
        Obj("PrewarmParticle", ui).Add<ParticleSystem>().gameObject.Add<PrewarmParticle>();
        // The gear turns at speed 30 under MainTile, and the satellite pivots around MainTile.
        Obj("Gear", mainTile.transform).Add<RotateEwig>(r => r.speed = 30);
        Obj("Satellite", position: new Vector3(0, 3, 0)).Add<PivotAround>(p => p.Pivot = mainTile.transform);
        Obj("RocketEffect", position: new Vector3(0, 8, 0)).Add<RocketEffectUpdate>(r => { r.Me = r.transform; r.Target = playerObj.transform; });
        GameObject smoke = Obj("Smoke", playerObj.transform);
        smoke.Add<smokeglow>(g => g.glow = Part<ParticleSystem>("Glow", smoke.transform));
        // The Smoke clip runs 2 s, with events at 0.2, 1, 1.5 and 1.9 s, and is also set as the
        // animation's default clip.
        smoke.Add<Animation>().Clip("Smoke", 2f, (0.2f, "EnableSmokeStart"), (1f, "SetEffectHigh"), (1.5f, "ResetEffect"), (1.9f, "DisableSmoke"))
            .clip = smoke.GetComponent<Animation>()["Smoke"].clip;
        // The beacon's RandomColor gets its own MeshRenderer, and NewColor's alpha is set to 1.
        Obj("Beacon", mainTile.transform).Add<RandomColor>(r => { r.MyRenderer = r.gameObject.Add<MeshRenderer>(); r.NewColor.a = 1f; });
        caution.gameObject.tag = "Caution";

        // StaticManager, with the developer console
        GameObject console = Obj("DevConsole", ui);
        // StaticManager receives the scene's core objects. The console object is stored both as
        // developConsoleObj and, through its UIWidget, as devConsole.
        StaticManager manager = Obj("StaticManager").Add<StaticManager>(m =>
        {
            m.referenceTransform = Obj("ReferenceCube", prefabs).transform;
            // The reference cube uses the same 1/150 scale as every cube.
            m.referenceTransform.localScale = CubeScale;
            m.playerScript = player;
            m.poolParent = poolParent;
            m.headTarget = headTarget;
            m.mainTile = mainTile.transform;
            m.testCube = testCube;
            m.skylimitScript = sky;
            m.generatorScript = generator;
            m.endscreenScript = end;
            m.cautionParticle = caution;
            m.effectAudioSource = cam.Add<AudioSource>();
            m.tileRotation = tileRotation;
            m.developConsoleObj = console;
            m.devConsole = console.Add<UIWidget>();
        });
        manager.popUpList = Part<UIPopupList>("TrapList", console.transform, p =>
        {
            // Fourteen entries: index 0 is None and index i is Trap i-1, so the list runs from
            // Trap 0 to Trap 12. Any change calls SetTrapUI.
            p.items = Enumerable.Range(0, 14).Select(i => i == 0 ? "None" : "Trap " + (i - 1)).ToList();
            EventDelegate.Add(p.onChange, manager.SetTrapUI);
        });
        // Each console button calls StaticManager directly. Paired buttons pass true and false to
        // the same method.
        Button("CheatGems", console.transform, manager.CheatGems);
        Button("ResetPrefs", console.transform, manager.ResetPlayerPrefsUI);
        Button("StopGame", console.transform, () => manager.StopGameUIbool(true));
        Button("ResumeGame", console.transform, () => manager.StopGameUIbool(false));
        Button("Freeze", console.transform, () => manager.FreezePlayer(true));
        Button("Unfreeze", console.transform, () => manager.FreezePlayer(false));
        Button("ShowConsole", console.transform, () => manager.ShowDevConsole(true));
        Button("HideConsole", console.transform, () => manager.ShowDevConsole(false));

        // The pools are built last, after the player and StaticManager exist.
        Pools(prefabs, player);
    }

    public static void NoInternet()
    {
        // The NoInternet scene holds only an internet check and a camera.
        Obj("InternetCheck").Add<InternetCheck>();
        Obj("Main Camera", tag: "MainCamera").Add<Camera>();
    }

    public static void Tutorial()
    {
        // The tutorial scene has a camera and one escape button, which holds its blackout fade,
        // crystal fade and loading sprite.
        Obj("Main Camera", tag: "MainCamera").Add<Camera>();
        Transform ui = Obj("UI Root").transform;
        Part<NGUIControlls>("TutorialEscape", ui, c =>
        {
            c.ButtonType = NGUIControlls.ButtonTypes.TutorialEscape;
            c.BlackBlackOut_Tween = Fade("BlackOut", ui);
            c.crystalTweenAlpha = Fade("Crystal", ui);
            c.loadingSprite = Part<UISprite>("LoadingSprite", ui);
        });
    }
}

/// <summary>The scene's pause control (a toggle): it reports its starting state, off, once when the scene starts.</summary>
public class PauseControl : MonoBehaviour
{
    /// <summary>
    /// MainGame sets this to the scene's PauseMenu when it adds the pause button.
    /// </summary>
    public PauseMenu Menu;

    void Start() => Menu.Pause(false);
}

/*
 * Builds each scene's objects in code. Register stores one builder per build index, and a scene
 * load runs that builder after the previous scene's non-persistent objects are gone. Make creates
 * and places an object, Label adds a Text to one, and the rest of each builder sets component
 * fields directly. Script Awake and OnEnable are held back until the whole builder has run, so
 * fields can be wired in any order. Find, though, only sees objects made earlier in the builder or
 * kept from earlier scenes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

/// <summary>
/// The five scenes built in code, as their scene files would hold them: objects, components,
/// tags, parents and field wiring, with blank placeholders for art and sounds.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.Register(0, "Splash", Splash);
        // MainMenu builds nothing, so loading index 1 leaves only objects kept across loads, such
        // as the GameManager.
        Engine.Register(1, "MainMenu", () => { });
        Engine.Register(2, "BusSelection", BusSelection);
        Engine.Register(3, "LevelSelection", LevelSelection);
        Engine.Register(4, "GamePlay", GamePlay);
    }

    /// <summary>The object of that name, active or not.</summary>
    public static GameObject Find(string name) => Engine.objects.First(g => g.name == name);

    /// <summary>The second object's collider enters or leaves the first one's trigger; both are told.</summary>
    public static void Trigger(string message, string spot, string other)
    {
        // Find throws if either name is unknown; an object without a Collider passes null, so the
        // other side's handler is then looked up without a parameter.
        GameObject a = Find(spot), b = Find(other);
        a.SendMessage(message, b.GetComponent<Collider>());
        b.SendMessage(message, a.GetComponent<Collider>());
    }

    /// <summary>
    /// Every object gets y 0 and the x and z given, parented or not; SetActive wakes no script
    /// while a scene is built, since Engine.Refresh returns early during a load.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool active = true, float x = 0, float z = 0)
    {
        var g = new GameObject(name) { tag = tag };
        if (parent != null) g.transform.SetParent(parent.transform);
        g.transform.position = new Vector3(x, 0, z);
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, string text, GameObject parent = null, bool active = true)
    {
        var t = Make(name, parent, active: active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static void Splash()
    {
        // GameManager's Awake marks its object to survive later loads, so the leaderboard ID set
        // here stays in every scene.
        Make("GameManager").AddComponent<GameManager>().leaderBoardID = "farm_leaderboard";
        Make("PurchaseController").AddComponent<PurchaseController>().PurchaseId = new[] { "remove_ads", "coin_pack" };
        NPSettings.Billing.Products = new[] { new BillingProduct { ProductIdentifier = "remove_ads" }, new BillingProduct { ProductIdentifier = "coin_pack" } };
    }

    static void BusSelection()
    {
        Make("MainCamera", tag: "MainCamera").AddComponent<Camera>();
        var s = Make("BusSelection").AddComponent<BusSelection>();
        // Buses, specs and prices are parallel arrays: index 1 is the Truck at x 20, with its spec
        // label and price 500; only the Tractor's spec label starts active.
        s.buses = new[] { Make("Tractor", x: 0), Make("Truck", x: 20), Make("Harvester", x: 40) };
        s.specs = new[]
        {
            Label("TractorSpecs", "Speed 40, Power 60").gameObject,
            Label("TruckSpecs", "Speed 90, Power 40", active: false).gameObject,
            Label("HarvesterSpecs", "Speed 30, Power 90", active: false).gameObject
        };
        s.prices = new[] { 0, 500, 1500 };
        s.lockImage = Make("Lock");
        s.buyButton = Make("BuyButton");
        s.leftButton = Make("LeftButton");
        s.RightButton = Make("RightButton");
        s.totalEarning = Label("Coins", "");
        s.price = Label("Price", "");
        s.cameraOffset = new Vector3(0, 3, 0);
    }

    static void LevelSelection()
    {
        var s = Make("LevelSelect").AddComponent<LevelSelect>();
        s.Locked = true;
        // FillBar is made as a child of the inactive LoadScreen, so it is inactive in the
        // hierarchy with it.
        s.Load_Screen = Make("LoadScreen", active: false);
        s.FillBar = Make("FillBar", s.Load_Screen).AddComponent<Slider>();
        // Level1Button to Level5Button are appended to the LevelButtons list the component already
        // holds; the builder creates no list.
        for (int i = 1; i <= 5; i++) s.LevelButtons.Add(Make("Level" + i + "Button").AddComponent<Button>());
    }

    static void GamePlay()
    {
        // Made first so that its Start switches the level on before the Pointer looks for a spot.
        var lm = Make("LevelManager").AddComponent<LevelManager>();
        // AllRef shares the LevelManager's object; its Awake, run after the builder, publishes it
        // through AllRef.instance.
        var r = lm.gameObject.AddComponent<AllRef>();
        r.levelmanager = lm;
        lm.usingBusSelection = true;
        var camera = Make("MainCamera", tag: "MainCamera");
        camera.AddComponent<Camera>();
        r.cameramanager = camera.AddComponent<CameraManager>();
        r.cameramanager.offset = new Vector3(0, 6, -8);
        lm.PlayerMain = Make("PlayerMain");
        foreach (var v in new[] { "Tractor", "Truck", "Harvester" })
        {
            // Each vehicle is an inactive child of PlayerMain, named as in BusSelection, with a
            // Collider for triggers.
            var vehicle = Make(v, lm.PlayerMain, active: false);
            vehicle.AddComponent<Collider>();
            vehicle.AddComponent<UtilityScript>();
        }
        r.PlayerMotherObj = Human("Mother");
        r.PlayerFatherObj = Human("Father");
        r.myCharacterController = Make("CharacterController").AddComponent<MyCharacterController>();
        r.PointerObj = Make("Pointer");
        r.PointerObj.AddComponent<Pointer>();
        r.PlayerControls = Make("Controls");
        r.TouchPadImage = Make("TouchPad", r.PlayerControls).AddComponent<Image>();
        r.UIDialogInitialText = Label("InitialText", "");
        r.FXItemPick = Make("FXItemPick").AddComponent<AudioSource>();

        var d = lm.Game_Elements = new Game_Dialogues();
        d.Timer = Make("Timer", active: false);
        d.Timer_txt = Label("TimerText", "", d.Timer);
        d.Instruction_Panel = Make("InstructionPanel", active: false);
        d.InstructionText = Label("InstructionText", "", d.Instruction_Panel);
        d.GameExit = Make("GameExit", active: false);
        // ExitDialog sits on the inactive GameExit, so its Awake and OnEnable wait until that
        // dialog is switched on.
        var exit = d.GameExit.AddComponent<ExitDialog>();
        exit._adsImage = Make("AdImage", d.GameExit).AddComponent<Image>();
        exit.adsArray = new[]
        {
            new Ads { _image = new Sprite { name = "FishingAd" }, _url = "market://details?id=com.example.fishing", BundleId = "com.example.fishing" },
            new Ads { _image = new Sprite { name = "RacingAd" }, _url = "market://details?id=com.example.racing", BundleId = "com.example.racing" }
        };
        d.LevelFailed = Make("LevelFailed", active: false);
        d.LevelComplete = Make("LevelComplete", active: false);
        d.FinalComplete = Make("FinalComplete", active: false);
        d.LoadingScreen = Make("LoadingScreen", active: false);

        var sfx = lm.SFX_Elements = new SFX_Objects();
        sfx.CoundDownSFX = Make("CountDownSFX", active: false);
        sfx.CoundDownSFX.AddComponent<AudioSource>();
        sfx.Background_SFX = Make("BackgroundSFX");
        sfx.Background_SFX.AddComponent<AudioSource>();
        sfx.FXAudioSource = Make("FXAudioSource").AddComponent<AudioSource>();
        sfx.LevelCompleteSFX = new AudioClip { name = "LevelCompleteSound" };
        sfx.LevelFailedSFX = new AudioClip { name = "LevelFailedSound" };

        var spotDialog = Label("SpotDialog", "", active: false);
        lm.initialInstructions = new[] { "Find the cow", "Fetch the eggs", "Water the garden", "Plow the field", "Sow the field" };
        // Only level 1 has a time above 0, so only it is time-based, with 30 seconds and 2
        // objectives; each Level call also makes the LevelN object that Spot and the tiles below
        // find by name.
        lm.Levels = new[]
        {
            Level(1, 2, 30, "Milk the cow before time runs out"),
            Level(2, 1, 0, "Fetch the eggs from the hen house"),
            Level(3, 1, 0, "Water the garden"),
            Level(4, 1, 0, "Plow the field with your vehicle"),
            Level(5, 1, 0, "Sow the plowed field")
        };
        // Spots are made after the Levels array so that Find can see Level1 to Level5; the cow
        // spot reveals the milk spot, which starts off and reveals an inactive MilkCan under
        // Level1.
        var cowSpot = Spot("CowSpot", 1, "PickBucket", 10, 0, true);
        cowSpot.isShowInstruction = true;
        cowSpot.UIDialogObj = spotDialog.gameObject;
        cowSpot.UIDialogeText = spotDialog;
        cowSpot.InstructionsToShow = "Now milk the cow";
        var milkSpot = Spot("MilkSpot", 1, "Milking", 0, 10, true);
        milkSpot.gameObject.SetActive(false);
        milkSpot.isOffOnActionPerform = true;
        milkSpot.ToShow = new[] { Make("MilkCan", Find("Level1"), active: false) };
        cowSpot.ToShow = new[] { milkSpot.gameObject };
        Spot("HenHouseSpot", 2, "PickEggs", 8, 8, true);
        Spot("GardenSpot", 3, "Watering", -8, 8, true);
        // The two field spots are made with objective false, unlike the four before them.
        Spot("FieldSpot", 4, "Wave", 0, 20, false);
        Spot("SownFieldSpot", 5, "Wave", 0, 20, false);
        // Twelve plow tiles tagged plower go under Level4 and twelve seed tiles tagged sowing
        // under Level5, at x 1 to 12; each is active itself but hidden while its level is off.
        for (int i = 1; i <= 12; i++)
        {
            foreach (var tile in new[] { Make("Plow" + i, Find("Level4"), "plower", x: i), Make("Seed" + i, Find("Level5"), "sowing", x: i) })
            {
                tile.AddComponent<Collider>();
                tile.AddComponent<Renderer>();
            }
        }
    }

    static GameObject Human(string name)
    {
        // Humans start inactive with tag HumanPlayer, so tag look-ups skip them until one is
        // switched on, which also fires Character's switched-on event.
        var g = Make(name, tag: "HumanPlayer", active: false);
        g.AddComponent<Character>();
        g.AddComponent<Animator>();
        g.AddComponent<Collider>();
        return g;
    }

    static Level_Data Level(int n, int objectives, float time, string instruction)
    {
        // For n 3 this makes an inactive Level3 with a Spawn3 child at (3, 0, -5).
        var level = Make("Level" + n, active: false);
        return new Level_Data
        {
            LevelObject = level,
            SpawnPoint = Make("Spawn" + n, level, x: n, z: -5).transform,
            Objective = objectives,
            isTimeBased = time > 0,
            LevelTime = time,
            Instruction = instruction
        };
    }

    /// <summary>A spot that hides itself once its results apply.</summary>
    static SpotDetect Spot(string name, int level, string action, float x, float z, bool objective)
    {
        // The spot is a child of its level, tagged Spot and given a Collider so Trigger can hand
        // it to the other object; it stays inactive in the hierarchy until its level is on.
        var g = Make(name, Find("Level" + level), "Spot", x: x, z: z);
        g.AddComponent<Collider>();
        var s = g.AddComponent<SpotDetect>();
        s.ToPerformActionString = action;
        s.isObjectiveAchived = objective;
        s.ToShow = new GameObject[0];
        s.ToHide = new[] { g };
        return s;
    }
}

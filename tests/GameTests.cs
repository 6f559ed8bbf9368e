/*
 * Plays the game through its own scenes as a player would, then checks the results. Each test
 * loads a scene by build index, sends messages to named objects as clicks, fires trigger callbacks
 * and advances frames or seconds. It then asserts on UI text, active objects, saved preferences
 * and lines printed to the captured console. The helpers stack: Play goes from the showroom to the
 * level list, picks a level, waits out the loading delay and can close the instruction panel, and
 * WinLevelOne adds the cow-and-milk walk. Tests share static scene, time and preference state, so
 * the constructor resets it and parallel runs are turned off.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does, each through the example's scenes, driven as a player
/// would with clicks, triggers and frames; then the rules those rest on.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Console output is redirected here so tests can count what the game and its plugin calls
    /// print; xUnit builds a new instance per test, so each test starts with an empty writer.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // SetOut is process-wide, which is one reason test parallelization is disabled above.
        System.Console.SetOut(log);
        Scenes.Register();
        // Clearing preferences keeps coins, unlocked levels and owned vehicles bought in one test
        // from leaking into the next.
        PlayerPrefs.DeleteAll();
        // A test may end paused or on the instruction panel with time stopped, which would
        // otherwise freeze the next test.
        Time.timeScale = 1;
        // Tests start online; the score test switches to offline part way through.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Tests that click PurchaseController without loading a scene rely on what this load
        // leaves in place.
        Load(0);
    }

    /// <summary>
    /// Indices as the tests use them: 1 is the main menu, 2 the vehicle showroom, 3 the level list
    /// and 4 gameplay.
    /// </summary>
    static int Scene => SceneManager.GetActiveScene().buildIndex;
    /// <summary>
    /// Objectives still to finish in the current level; when it reaches zero, completion follows
    /// about three seconds later.
    /// </summary>
    static int Objectives => AllRef.instance.levelmanager.Objectives;
    static bool Active(string name) => Scenes.Find(name).activeInHierarchy;
    static T Get<T>(string name) => Scenes.Find(name).GetComponent<T>();
    /// <summary>
    /// Split yields one more piece than there are matches, so "x A y A" split on "A" gives 3 pieces
    /// and a count of 2. Matching is by prefix text, so "ShowInterstitial" also counts
    /// "ShowInterstitial 1".
    /// </summary>
    int Count(string text) => log.ToString().Split(text).Length - 1;

    static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        // Every helper ends with a frame so the action's effects are in place before the test
        // asserts.
        Engine.Frame();
    }

    static void Click(string name, string method, object value = null)
    {
        // SendMessage calls the method on the object's components with value as its one argument;
        // null serves methods that take none.
        Scenes.Find(name).SendMessage(method, value);
        Engine.Frame();
    }

    static void Enter(string spot, string other)
    {
        // Fires the trigger callback as if the object named other had entered the collider of
        // spot.
        Scenes.Trigger("OnTriggerEnter", spot, other);
        Engine.Frame();
    }

    static void ToLevelList()
    {
        // The showroom opens on an owned vehicle, so selecting it at once moves on to the level
        // list.
        Load(2);
        Click("BusSelection", "SelectVehicle");
    }

    static void Play(int level, bool closeInstruction = true)
    {
        ToLevelList();
        Click("LevelSelect", "PlayLevel", level);
        // Loading lasts five seconds; at 4.75 s the level list is still showing, so 5.5 s safely
        // reaches gameplay.
        Engine.Run(5.5f);
        // The instruction panel opens with timeScale 0, so time-based tests must close it before
        // running the clock.
        if (closeInstruction) Click("LevelManager", "HideInstruction");
    }

    static void WinLevelOne()
    {
        Play(1);
        WalkLevelOne();
    }

    static void WalkLevelOne()
    {
        Enter("CowSpot", "Mother");
        Enter("MilkSpot", "Mother");
        Click("CharacterController", "ActionTrigger");
        // Milking gives control back between 2.75 s and 3.25 s, and completion follows three
        // seconds after the last objective, so 6.5 s covers both.
        Engine.Run(6.5f);
    }

    [Fact]
    public void Showroom_wraps_shows_price_and_specs_and_the_camera_follows()
    {
        Load(2);
        Assert.Equal("Owned", Get<Text>("Price").text);
        // Going left from the first vehicle wraps to the last one, priced 1500.
        Click("BusSelection", "LeftFun");
        Assert.Equal("1500", Get<Text>("Price").text);
        Assert.True(Active("HarvesterSpecs"));
        Assert.False(Active("TractorSpecs"));
        Click("BusSelection", "RightFun");
        // Two steps right pass through the first vehicle and land on the second, priced 500.
        Click("BusSelection", "RightFun");
        Assert.Equal("500", Get<Text>("Price").text);
        Engine.Run(3);
        var camera = Scenes.Find("MainCamera").transform.position;
        Assert.Equal("(20.00, 3.00, -15.00)", camera.ToString());
    }

    [Fact]
    public void A_vehicle_is_bought_once_and_only_with_enough_coins()
    {
        Preferences.Instance.Coins = 1100;
        Load(2);
        Click("BusSelection", "RightFun");
        // 1100 - 500 = 600 coins left, and the vehicle is now shown as owned.
        Click("BusSelection", "BuyButton");
        Assert.Equal(600, Preferences.Instance.Coins);
        Assert.Equal("Owned", Get<Text>("Price").text);
        Assert.False(Active("Lock"));
        // Buying an owned vehicle again charges nothing.
        Click("BusSelection", "BuyButton");
        Assert.Equal(600, Preferences.Instance.Coins);
        Click("BusSelection", "RightFun");
        // 600 coins are short of the next vehicle's price, so coins and its saved flag stay
        // unchanged.
        Click("BusSelection", "BuyButton");
        Assert.Equal(600, Preferences.Instance.Coins);
        Assert.Equal(0, PlayerPrefs.GetInt("Vehicle3"));
    }

    [Fact]
    public void Only_an_owned_vehicle_is_selected_and_back_goes_to_the_previous_scene()
    {
        Load(2);
        Click("BusSelection", "RightFun");
        // The second vehicle is not owned here, so selecting it keeps the showroom open.
        Click("BusSelection", "SelectVehicle");
        Assert.Equal(2, Scene);
        Click("BusSelection", "LeftFun");
        Click("BusSelection", "SelectVehicle");
        Assert.Equal(3, Scene);
        Click("LevelSelect", "BackBtn");
        Assert.Equal(2, Scene);
        Click("BusSelection", "BackButton");
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void Level_list_locks_levels_past_the_unlocked_count_and_shows_an_interstitial()
    {
        // With Level = 2, buttons 1 and 2 are usable and 3 to 5 are locked.
        Preferences.Instance.Level = 2;
        Load(3);
        Assert.Equal(new[] { true, true, false, false, false }, Enumerable.Range(1, 5).Select(i => Get<Button>("Level" + i + "Button").interactable));
        Assert.Equal(1, Count("ShowInterstitial 1"));
    }

    [Fact]
    public void Play_shows_loading_and_a_native_ad_then_loads_the_level_after_five_seconds()
    {
        ToLevelList();
        var bar = Get<Slider>("FillBar");
        Click("LevelSelect", "PlayLevel", 3);
        Assert.True(Active("LoadScreen"));
        Assert.Equal(1, Count("ShowNativeAd"));
        // Up to 4.75 s the list stays loaded; the extra 0.75 s crosses the five-second mark, after
        // which the bar is full.
        Engine.Run(4.75f);
        Assert.Equal(3, Scene);
        Engine.Run(0.75f);
        Assert.Equal(4, Scene);
        Assert.Equal(1, bar.value);
        Assert.True(Active("Level3"));
    }

    [Fact]
    public void Level_start_shows_the_instruction_with_time_stopped_and_closing_it_starts_the_level()
    {
        // Leaves the panel open to check the paused state it sets up.
        Play(1, false);
        Assert.Equal("Milk the cow before time runs out", Get<Text>("InstructionText").text);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Active("Mother"));
        Assert.True(Active("Timer"));
        Assert.Equal(Scenes.Find("Spawn1").transform.position, Scenes.Find("Tractor").transform.position);
        Click("LevelManager", "HideInstruction");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Active("InstructionPanel"));
        Assert.Equal("Find the cow", Get<Text>("InitialText").text);
        Assert.Equal("(1.00, 0.00, 0.00)", Scenes.Find("Pointer").transform.forward.ToString());
    }

    [Fact]
    public void Timer_counts_down_turns_red_at_15_seconds_and_fails_3_seconds_after_zero()
    {
        Play(1);
        // 13 s after the panel closes, the clock reads 00:16; one more second reaches 00:15, the
        // red countdown threshold.
        Engine.Run(13);
        Assert.Equal("00:16", Get<Text>("TimerText").text);
        Assert.False(Active("CountDownSFX"));
        Engine.Run(1);
        Assert.Equal("00:15", Get<Text>("TimerText").text);
        Assert.Equal(Color.red, Get<Text>("TimerText").color);
        Assert.True(Active("CountDownSFX"));
        // After 15.5 s the clock shows 00:00, but failure waits a further 3 s.
        Engine.Run(15.5f);
        Assert.Equal("00:00", Get<Text>("TimerText").text);
        Assert.False(Active("LevelFailed"));
        Engine.Run(3);
        Assert.True(Active("LevelFailed"));
    }

    [Fact]
    public void A_win_unlocks_from_the_highest_level_only_and_reports_the_score_only_online()
    {
        WinLevelOne();
        Assert.Equal("Now milk the cow", Get<Text>("SpotDialog").text);
        Assert.True(Active("LevelComplete"));
        Assert.Equal(2, Preferences.Instance.Level);
        // The first win raises the unlocked level from 1 to 2 and reports once while online.
        Assert.Equal(1, Count("score 0 reported"));

        Application.internetReachability = NetworkReachability.NotReachable;
        Click("LevelManager", "RetryLevel");
        Click("LevelManager", "HideInstruction");
        // Winning level one again cannot unlock anything, because 1 is below the highest unlocked
        // level; being offline, it also reports no score.
        WalkLevelOne();
        Assert.True(Active("LevelComplete"));
        Assert.Equal(2, Preferences.Instance.Level);
        Assert.Equal(1, Count("score 0 reported"));
    }

    [Fact]
    public void Action_outside_a_spot_does_nothing_and_inside_locks_controls_then_applies_the_spot()
    {
        Play(1);
        Enter("CowSpot", "Mother");
        Enter("MilkSpot", "Mother");
        Assert.Equal(1, Objectives);
        // Leaving the spot clears its action, so the trigger only logs the empty action and keeps
        // the controls visible.
        Scenes.Trigger("OnTriggerExit", "MilkSpot", "Mother");
        Click("CharacterController", "ActionTrigger");
        Assert.Equal(1, Count("Action String was Empty"));
        Assert.True(Active("Controls"));
        Enter("MilkSpot", "Mother");
        Click("CharacterController", "ActionTrigger");
        Assert.False(Active("Controls"));
        Assert.False(Get<Image>("TouchPad").enabled);
        Assert.Equal(1, Count("Mother animator plays Milking"));
        // Controls stay hidden for the milking animation and come back between 2.75 s and 3.25 s,
        // together with the milk can.
        Engine.Run(2.75f);
        Assert.False(Active("MilkCan"));
        Engine.Run(0.5f);
        Assert.True(Active("Controls"));
        Assert.True(Get<Image>("TouchPad").enabled);
        Assert.True(Active("MilkCan"));
        Assert.Equal(0, Objectives);
        int picks = Count("FXItemPick plays");
        // One more item-pick effect plays within a second of the objective reaching zero.
        Engine.Run(1);
        Assert.Equal(picks + 1, Count("FXItemPick plays"));
        Engine.Run(2);
        Assert.True(Active("LevelComplete"));
    }

    [Fact]
    public void A_spot_that_applies_on_entry_counts_its_objective_once_after_its_action_or_walking_back_in()
    {
        Play(1);
        var cow = Get<SpotDetect>("CowSpot");
        // Empty show and hide lists leave only the spot's objective update to observe.
        cow.ToShow = cow.ToHide = new GameObject[0];
        Enter("CowSpot", "Mother");
        Click("CharacterController", "ActionTrigger");
        Engine.Run(3.5f);
        Assert.Equal(1, Objectives);
        Scenes.Trigger("OnTriggerExit", "CowSpot", "Mother");
        // Entering again after its action does not count the objective a second time, so one
        // objective remains and the level never completes.
        Enter("CowSpot", "Mother");
        Assert.Equal(1, Objectives);
        Engine.Run(4);
        Assert.False(Active("LevelComplete"));
    }

    [Fact]
    public void The_switched_on_character_gets_the_animator_and_the_camera()
    {
        // Level four switches on Father instead of Mother and has no timer.
        Play(4);
        Assert.True(Active("Father"));
        Assert.False(Active("Mother"));
        Assert.False(Active("Timer"));
        Scenes.Find("Father").transform.position = new Vector3(3, 0, 3);
        Click("CharacterController", "walkTrigger", true);
        Click("CharacterController", "walkTrigger", false);
        Assert.Equal(1, Count("Father animator: walk = True"));
        Assert.Equal(1, Count("Father animator: walk = False"));
        // The camera follows Father from (3, 0, 3) to (3, 6, -5), that is 6 up and 8 back.
        Assert.Equal("(3.00, 6.00, -5.00)", Scenes.Find("MainCamera").transform.position.ToString());
    }

    [Fact]
    public void Plowing_and_sowing_count_the_objective_once_and_the_last_level_is_final()
    {
        Play(4);
        Enter("Plow1", "Tractor");
        // Driving over a plow tile retags it for sowing, colours it green and counts one
        // objective.
        Assert.Equal("sowing", Scenes.Find("Plow1").tag);
        Assert.Equal("SowingGreen", Get<Renderer>("Plow1").material.name);
        Assert.Equal(1, Objectives);
        Enter("Plow2", "Tractor");
        Enter("Plow3", "Tractor");
        Assert.Equal(0, Objectives);
        Engine.Run(3.5f);
        Assert.True(Active("LevelComplete"));

        Click("LevelManager", "NextLevel");
        Click("LevelManager", "HideInstruction");
        Enter("Seed1", "Tractor");
        // A seed tile is destroyed on entry and a plant is spawned where it was.
        Assert.DoesNotContain(Engine.objects, g => g.name == "Seed1");
        Assert.Equal("(1.00, 0.00, 0.00)", Scenes.Find("plant(Clone)").transform.position.ToString());
        Enter("Seed2", "Tractor");
        Enter("Seed3", "Tractor");
        Assert.Equal(0, Objectives);
        Engine.Run(3.5f);
        // The last level shows the final screen in place of the normal completion panel.
        Assert.True(Active("FinalComplete"));
        Assert.False(Active("LevelComplete"));
    }

    [Fact]
    public void Pause_resume_retry_next_level_leaderboard_and_main_menu()
    {
        Play(1);
        Click("LevelManager", "PauseGame");
        Assert.Equal(0, Time.timeScale);
        // Pausing stops time and shows a second interstitial after the one from the level list.
        Assert.Equal(1, Count("ShowInterstitial 2"));
        Click("LevelManager", "ResumeGame");
        Assert.Equal(1, Time.timeScale);
        Click("LevelManager", "OnShowLeaderBoard");
        Assert.Equal(1, Count("PlayGames: leaderboard farm_leaderboard"));
        Click("LevelManager", "RetryLevel");
        Assert.True(Active("InstructionPanel"));
        Click("LevelManager", "NextLevel");
        Assert.True(Active("Level2"));
        Click("LevelManager", "MainMenu");
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void Main_menu_after_a_win_leaves_time_running_so_a_level_can_be_played()
    {
        WinLevelOne();
        // Winning leaves time running, so a level loaded from the menu still finishes its
        // five-second loading.
        Click("LevelManager", "MainMenu");
        ToLevelList();
        Click("LevelSelect", "PlayLevel", 2);
        Engine.Run(5.5f);
        Assert.Equal(4, Scene);
    }

    [Fact]
    public void Remove_ads_is_unpaid_unless_bought_and_once_bought_stops_interstitials()
    {
        // With nothing bought, neither a purchase nor a restore sets RemoveAds.
        Click("PurchaseController", "BuyProduct", 0);
        Click("PurchaseController", "RestoreProduct");
        Assert.Equal(0, Preferences.Instance.RemoveAds);
        NPBinding.Billing.MarkBoughtForTest("remove_ads");
        Click("PurchaseController", "RestoreProduct");
        Assert.Equal(1, Preferences.Instance.RemoveAds);
        Preferences.Instance.RemoveAds = 0;
        // Once marked bought, buying sets RemoveAds again, and the level list then shows no
        // interstitial at all.
        Click("PurchaseController", "BuyProduct", 0);
        Assert.Equal(1, Preferences.Instance.RemoveAds);
        Load(3);
        Assert.Equal(0, Count("ShowInterstitial"));
    }

    [Fact]
    public void Back_key_in_gameplay_opens_the_exit_dialog_and_its_ad_opens_its_link()
    {
        Play(2);
        Engine.key = KeyCode.Escape;
        Engine.Frame();
        Assert.True(Active("GameExit"));
        // The exit dialog shows one of its ads at random, so the test finds which one from the
        // displayed sprite.
        var ad = Get<ExitDialog>("GameExit").adsArray.Single(a => a._image == Get<Image>("AdImage").sprite);
        Click("GameExit", "OnAdsButtonClick");
        Assert.Equal(1, Count("OpenURL " + ad._url));
    }

    [Fact]
    public void App_resume_is_reported_only_after_a_pause_and_quit_is_reported()
    {
        // Resuming without an earlier pause reports nothing; only a pause followed by a resume
        // reports both events.
        Click("PurchaseController", "OnApplicationPause", false);
        Assert.Equal(0, Count("GameResume"));
        Click("PurchaseController", "OnApplicationPause", true);
        Click("PurchaseController", "OnApplicationPause", false);
        Assert.Equal(1, Count("GamePaused"));
        Assert.Equal(1, Count("GameResume"));
        Application.Quit();
        Assert.Equal(1, Count("GameQuit"));
    }
}

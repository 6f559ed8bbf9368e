/*
 * Drives one gameplay level. Awake picks the level number, and Start spawns the player at that
 * level's spawn point, activates its object, copies its objective count and time, and freezes time
 * behind the instruction panel until HideInstruction resumes it. Timed levels tick GameTimer once
 * a second. The level ends through OnLevelCheck, called by other scripts after they lower
 * Objectives or by the timer when time runs out. It then plays a result sound and starts
 * OnLevelStatus, which after three seconds shows the failed, complete or final dialog, may raise
 * the saved level, reports the score and shows an interstitial.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GameAnalyticsSDK;
using GooglePlayGames;

/// <summary>
/// One level: its objects, where the player starts, how many objectives and, when timed, its time.
/// </summary>
[System.Serializable]
public class Level_Data
{
    public bool isTimeBased;
    public Transform SpawnPoint;
    public GameObject LevelObject;
    public int Objective;
    public float LevelTime;
    public string Instruction;
}

[System.Serializable]
public class Game_Dialogues
{
    public GameObject Timer;
    public Text Timer_txt;
    public Text InstructionText;
    public GameObject Instruction_Panel, GameExit, LevelFailed, FinalComplete, LevelComplete, LoadingScreen;
}

[System.Serializable]
public class SFX_Objects
{
    public GameObject CoundDownSFX, Background_SFX;
    public AudioSource FXAudioSource;
    public AudioClip LevelCompleteSFX, LevelFailedSFX;
}

public class LevelManager : MonoBehaviour
{

    
    public bool usingBusSelection = false; 
    [Header("Main Player", order = 1)]

    public GameObject PlayerMain;

    [Header("Game Dialogues")]
    public Game_Dialogues Game_Elements;

    [Header("SFX Objects")]
    public SFX_Objects SFX_Elements;

    [Header("Level's Initial Instructions")]
    public string[] initialInstructions;

    [Header("Game Levels")]
    public Level_Data[] Levels;

    [Header("Debug Values")]
    [Range(1, 10)]
    public int StartLevel = 1;

    /// <summary>
    /// One-based level number; every Levels lookup uses Current - 1, so Levels needs at least
    /// Current entries.
    /// </summary>
    int Current;
    bool isTimerEnabled;
    GameObject player;

    public float LevelTime;
    public int Objectives;
    AudioSource[] allAudioSource;

    void Awake()
    {
        //Check Game is OnGoing....
        if (GameManager.Instance.SessionStatus != 1)
        {
            // Unless a session is marked ongoing with SessionStatus 1, the Inspector's StartLevel
            // replaces GameManager's level; LevelSelect.PlayLevel and NextLevel set SessionStatus
            // to 1 so their chosen level survives the load.
            GameManager.Instance.CurrentLevel = StartLevel;
        }
        Current = GameManager.Instance.CurrentLevel;
    }
    void Start()
    {
        // Clears a "Loose" status left from a previous run, since GameTimer and OnLevelCheck read
        // it.
        GameManager.Instance.GameStatus = null;

        //Timer...
        if (Levels[Current - 1].isTimeBased)
        {
            isTimerEnabled = true;
            Game_Elements.Timer.SetActive(true);
        }
        else
        {
            isTimerEnabled = false;
            Game_Elements.Timer.SetActive(false);
        }

        //Character Selections...
        if (GameManager.Instance.CurrentLevel < 4)
        {
            AllRef.instance.PlayerMotherObj.SetActive(true);
        }
        else if (GameManager.Instance.CurrentLevel < 11)
        {
            AllRef.instance.PlayerFatherObj.SetActive(true);
        }

        SpawnPlayer();
        ActivateLevel();
        ShowInstruction();
        // The repeat interval runs on scaled time, so the countdown does not advance while
        // timeScale is 0.
        if (isTimerEnabled)
            InvokeRepeating("GameTimer", 0.0f, 1);


        ConsoliAds.Instance.HideBanner();

        ConsoliAds.Instance.HideNativeAd();
        ConsoliAds.Instance.LogScreen("Current Level" + Current);
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // GetKey is true on every frame the key is held, so the exit dialog is re-activated
            // for as long as it is down.
            if (Input.GetKey(KeyCode.Escape))
            {
                Game_Elements.GameExit.SetActive(true);
            }
        }
    }

    void SpawnPlayer()
    {
        // With bus selection only the chosen child is enabled and placed; otherwise the whole
        // PlayerMain object is moved.
        if (usingBusSelection)
        {
            // vehicleNumber is one-based, so vehicle 1 is child 0 of PlayerMain.
            PlayerMain.transform.GetChild(BusSelection.vehicleNumber - 1).gameObject.SetActive(true);
            PlayerMain.transform.GetChild(BusSelection.vehicleNumber - 1).position = Levels[Current - 1].SpawnPoint.position;
            PlayerMain.transform.GetChild(BusSelection.vehicleNumber - 1).rotation = Levels[Current - 1].SpawnPoint.rotation;

        }
        else
        {
            PlayerMain.transform.position = Levels[Current - 1].SpawnPoint.position;
            PlayerMain.transform.rotation = Levels[Current - 1].SpawnPoint.rotation;
        }
    }
    void ActivateLevel()
    {
        Levels[Current - 1].LevelObject.SetActive(true);
        //Show Objectives Needed to complete...
        Objectives = Levels[Current - 1].Objective;

        LevelTime = Levels[Current - 1].LevelTime;
    }
    public void ShowInstruction()
    {
        // Stops audio and game time while the instruction is read; HideInstruction undoes both.
        AudioListener.pause = true;
        Game_Elements.InstructionText.text = Levels[Current - 1].Instruction;
        Game_Elements.Instruction_Panel.SetActive(true);
        Time.timeScale = 0;
    }



    public void HideInstruction()
    {
        // initialInstructions is indexed by level as well, so it needs an entry per level; the
        // pointer aims at the first object found tagged Spot.
        AllRef.instance.UIDialogInitialText.text = initialInstructions[Current - 1];
        AllRef.instance.PointerObj.GetComponent<Pointer>().ToLookAt = GameObject.FindWithTag("Spot").transform;
        AudioListener.pause = false;
        Time.timeScale = 1;
        Game_Elements.Instruction_Panel.SetActive(false);
    }
    void GameTimer()
    {
        //Check For Timer....
        if (LevelTime >= 0 && GameManager.Instance.GameStatus != "Loose" && Objectives > 0)
        {
            LevelTime--;
        }

        //For Display Timer on Screen....
        int minutes = (int)LevelTime / 60;
        int seconds = (int)LevelTime % 60;
        Game_Elements.Timer_txt.text = string.Format("{0:00}:{1:00}", minutes, seconds);

       
        //For Red Timer And CountDown Sounds....
        if (LevelTime <= 15 && LevelTime > 0.0f)
        {
            Game_Elements.Timer_txt.color = Color.red;
            SFX_Elements.CoundDownSFX.SetActive(true);
        }
        else if (LevelTime == 0.0f && GameManager.Instance.GameStatus != "Loose" && Objectives > 0)
        {
            GameManager.Instance.GameStatus = "Loose";
            SFX_Elements.CoundDownSFX.SetActive(false);
            OnLevelCheck();

        }

        
    }

    //Level Check after Objective....
    public void OnLevelCheck()
    {
        // Completion is checked before loss; while objectives remain and the level is not lost the
        // call does nothing, so callers can invoke it after every decrement.
        if (Objectives <= 0)
        {
            //Level Is Complete....
            SFX_Elements.Background_SFX.SetActive(false);
            // Disables every AudioSource in the scene, then re-enables only the effects source so
            // the result sound can play.
            StopAllSounds();
            SFX_Elements.FXAudioSource.PlayOneShot(SFX_Elements.LevelCompleteSFX);
            StartCoroutine(OnLevelStatus());
        }
        else if (GameManager.Instance.GameStatus == "Loose")
        {
            SFX_Elements.Background_SFX.SetActive(false);
            StopAllSounds();
            SFX_Elements.FXAudioSource.PlayOneShot(SFX_Elements.LevelFailedSFX);
            StartCoroutine(OnLevelStatus());

        }
    }


    IEnumerator OnLevelStatus()
    {
        yield return new WaitForSeconds(3.0f);
        // Runs after the three-second wait, so the result sound plays before the dialog; stops the
        // repeating GameTimer.
        CancelInvoke();
        SFX_Elements.CoundDownSFX.SetActive(false);

        if (GameManager.Instance.GameStatus == "Loose")
        {
            Game_Elements.LevelFailed.SetActive(true);
            ShowAds(3);
        }
        else
        {
            UpdateLevel();
            OnAddScoreToLeaderBorad();
            // Current equal to Levels.Length means the last level, which gets the final dialog
            // instead.
            if (Current == Levels.Length)
            {
                Game_Elements.FinalComplete.SetActive(true);
            }
            else
            {
                Game_Elements.LevelComplete.SetActive(true);
            }

            ShowAds(4);
        }
        // Freezes the scene behind the result dialog; a reload starts again with timeScale reset in
        // HideInstruction, and MainMenu resets it on leaving.
        Time.timeScale = 0.0f;
    }



    void UpdateLevel()
    {
        // Raises the saved level only when the level just won is the highest unlocked and not the
        // last; winning level 3 with saved Level 3 of 10 gives 4, replaying level 2 changes
        // nothing.
        if (Current == Preferences.Instance.Level && Current < Levels.Length)
        {
            Preferences.Instance.Level++;
        }
    }

    //For Interstitial Ads....
    void ShowAds(int sequence)
    {
        // The event is logged every time, but the interstitial appears only while RemoveAds is 0;
        // PurchaseController sets it to 1 after the remove-ads purchase.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "GamePlay", "Interstitial", sequence);
        if (Preferences.Instance.RemoveAds == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(sequence);
        }
    }

    public void PauseGame()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "GamePlay", "PauseBtnClick", GameManager.Instance.CurrentLevel);
        ShowAds(2);
        Time.timeScale = 0;
        AudioListener.pause = true;
    }

    public void ResumeGame()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "GamePlay", "ResumeBtnClick", GameManager.Instance.CurrentLevel);
        Time.timeScale = 1;
        AudioListener.pause = false;
    }

    public void RetryLevel()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "GamePlay", "RestartBtnClick", GameManager.Instance.CurrentLevel);
        Game_Elements.LoadingScreen.SetActive(true);
        // SessionStatus is left as is, so Awake keeps CurrentLevel on reload only if a session was
        // already marked ongoing.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void NextLevel()
    {
        // Does nothing on the last level; otherwise it raises the level and flags the session
        // before reloading so Awake keeps the new level.
        if (Current != Levels.Length)
        {
            GameManager.Instance.CurrentLevel++;
            GameManager.Instance.SessionStatus = 1;
            Game_Elements.LoadingScreen.SetActive(true);
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "GamePlay", "NextBtnClick", GameManager.Instance.CurrentLevel);
            Application.LoadLevel(Application.loadedLevel);
        }
    }

    public void MainMenu()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "GamePlay", "MainMenuBtnClick");
        Game_Elements.LoadingScreen.SetActive(true);
        // The menu scenes run on scaled time, so the result or pause dialog's stop is undone here.
        Time.timeScale = 1;
        // Loads by build index, so it depends on the scene order in the build settings.
        Application.LoadLevel(1);
    }

    //Stop All SOunds....
    void StopAllSounds()
    {
        allAudioSource = FindObjectsOfType<AudioSource>();
        for (int i = 0; i < allAudioSource.Length; i++)
        {
            allAudioSource[i].enabled = false;
        }
        SFX_Elements.FXAudioSource.enabled = true;      //Specifial Player SFX...//
    }

    //For GooglePlayGames....    
    public void OnShowLeaderBoard()
    {
        // Only with network access; the cast requires Social.Active to be the Play Games platform.
        if (Application.internetReachability != NetworkReachability.NotReachable)
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(GameManager.Instance.leaderBoardID);
    }


    public void OnAddScoreToLeaderBorad()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (Social.localUser.authenticated)
            {
                // Reports Preferences.Instance.Score only when online and signed in; a failure is
                // only logged.
                Social.ReportScore(Preferences.Instance.Score, GameManager.Instance.leaderBoardID, success =>
                {
                    if (success)
                    {
                    }
                    else
                        Debug.Log("Update Score Fail");
                });

            }

        }

    }
}

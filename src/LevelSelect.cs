/*
 * Level-select screen. Start disables the buttons past the saved level when Locked is set and may
 * show an interstitial. PlayLevel records the chosen level in GameManager, shows the loading
 * screen and, after five seconds, starts loading the GamePlay scene asynchronously. Update copies
 * the load progress into FillBar.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class LevelSelect : MonoBehaviour
{

    public GameObject Load_Screen;
    public bool Locked;
    AsyncOperation async = null;
    public Slider FillBar;

    [Header("Level Buttons")]
    public List<Button> LevelButtons = new List<Button>();

    void Start()
    {
        FillBar.value = 0.0f;

        //Load LevelStatus...
        LevelStatus();
        if (Preferences.Instance.RemoveAds == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(1);
            ConsoliAds.Instance.LogScreen("LevelSelection");
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "LevelSelection", "ShowInterstitial", 1);
        }
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                Application.LoadLevel(1);
            }
        }

        if (async != null)
        {
            FillBar.value = async.progress;

            // Asynchronous loads report about 0.9 until the scene activates, so the bar is snapped
            // to full there.
            if (async.progress >= 0.9f)
            {
                FillBar.value = 1.0f;
            }
        }
    }
    void LevelStatus()
    {
        for (int i = 0; i < LevelButtons.Count; i++)
        {
            // Buttons at index Level and above are disabled when Locked; with Level 3, buttons 0
            // to 2 stay usable.
            if (i >= Preferences.Instance.Level)
            {
                if (Locked)
                {
                    LevelButtons[i].interactable = false;
                }
            }
        }
    }
    public void PlayLevel(int level)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "LevelSelection", "PlayBtnClick", level);
        GameManager.Instance.CurrentLevel = level;
        // SessionStatus 1 makes LevelManager.Awake keep this level instead of its StartLevel.
        GameManager.Instance.SessionStatus = 1;
        Load_Screen.SetActive(true);

        if (Preferences.Instance.RemoveAds == 0)
        {
            ConsoliAds.Instance.LoadNativeAd(1);
            ConsoliAds.Instance.ShowNativeAd();
            ConsoliAds.Instance.LogScreen("LoadingNativeAd");
        }
        StartCoroutine(AdWait());
    }


    IEnumerator AdWait()
    {
        // Until loading begins, async is null and Update leaves FillBar at 0; the wait runs on
        // scaled time.
        yield return new WaitForSeconds(5.0f);
        StartCoroutine(LevelStart());
    }

    IEnumerator LevelStart()
    {
        async = Application.LoadLevelAsync("GamePlay");
        yield return async;
    }

    public void BackBtn()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "LevelSelection", "BackBtnClick");
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }

    public void GameQuit()
    {
        Application.Quit();
    }
}

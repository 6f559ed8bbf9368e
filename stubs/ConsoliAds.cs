// Stand-in for the ConsoliAds ad SDK, which can't be had here: no ad is served; each call is logged.
using UnityEngine;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();
    public bool hideAds;

    public void ShowInterstitial(int sceneIndex) { Debug.Log("ConsoliAds: ShowInterstitial " + sceneIndex); }
    public void LoadNativeAd(int sceneIndex) { Debug.Log("ConsoliAds: LoadNativeAd " + sceneIndex); }
    public void ShowNativeAd() { Debug.Log("ConsoliAds: ShowNativeAd"); }
    public void HideBanner() { Debug.Log("ConsoliAds: HideBanner"); }
    public void HideNativeAd() { Debug.Log("ConsoliAds: HideNativeAd"); }
    public void LogScreen(string screen) { Debug.Log("ConsoliAds: LogScreen " + screen); }
}

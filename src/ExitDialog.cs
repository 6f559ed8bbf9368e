/*
 * Each time the dialog is enabled it shows one randomly chosen entry from adsArray, and a click
 * opens that same entry's URL and logs its BundleId.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


[Serializable]
public class Ads
{
    public Sprite _image;
    public string _url;
    public string BundleId;
}

public class ExitDialog : MonoBehaviour
{	
	public Image _adsImage;
	public Ads[] adsArray;
	int random;

	void OnEnable(){
		random=UnityEngine.Random.Range(0,adsArray.Length);
		_adsImage.sprite=adsArray[random]._image;
    }


    public void OnAdsButtonClick()
    {
        Application.OpenURL(adsArray[random]._url);
        ConsoliAds.Instance.LogScreen(adsArray[random].BundleId);
    }
}

using UnityEngine;

/// <summary>
/// Saved player values, each kept in PlayerPrefs under its own name.
/// </summary>
public class Preferences
{
    public static readonly Preferences Instance = new Preferences();

    public int Coins
    {
        get { return PlayerPrefs.GetInt("Coins"); }
        set { PlayerPrefs.SetInt("Coins", value); }
    }

    /// <summary>
    /// Count of unlocked levels; the first level is always unlocked.
    /// </summary>
    public int Level
    {
        get { return PlayerPrefs.GetInt("Level", 1); }
        set { PlayerPrefs.SetInt("Level", value); }
    }

    public int RemoveAds
    {
        get { return PlayerPrefs.GetInt("RemoveAds"); }
        set { PlayerPrefs.SetInt("RemoveAds", value); }
    }

    public int Score
    {
        get { return PlayerPrefs.GetInt("Score"); }
        set { PlayerPrefs.SetInt("Score", value); }
    }
}

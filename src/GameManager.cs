/*
 * Keeps one GameManager alive across scene loads: Awake adopts the first one, marks it to survive
 * loads and destroys any later copy, such as one rebuilt when the splash loads again. Instance, if
 * read before any Awake, searches active objects and likewise marks the one found, or gives null.
 * Start activates Play Games and signs in, logging only the result.
 */
using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Keeps the session's values across scenes and signs the player in to Play Games for the
/// leaderboard.
/// </summary>
public class GameManager : MonoBehaviour
{
    private static GameManager _instance;
    public string leaderBoardID;
    public int CurrentLevel;
    public int SessionStatus;
    public string GameStatus;
    public bool isGamePause;
    public int ObjCount;

    public static GameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
                if (_instance && _instance.gameObject)
                {
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }

            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if (_instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate(success => Debug.Log("Play Games sign-in: " + success));
    }
}

// Stand-in for the GameAnalytics SDK, which can't be had here: each event is logged, nothing is sent.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus status, params object[] progression)
        {
            Debug.Log("GameAnalytics: " + status + " " + string.Join("/", progression));
        }
    }
}

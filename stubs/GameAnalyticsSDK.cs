// Stand-in for the GameAnalytics service (GameAnalyticsSDK): each event prints one line.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        /// <summary>
        /// Only logs; GameAnalytics' SDK sends the event to its servers.
        /// </summary>
        public static void NewDesignEvent(string eventName)
        {
            Debug.Log("Analytics design event: " + eventName);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
        {
            Debug.Log("Analytics progression event: " + progressionStatus + " " + progression01 + ":" + progression02 + " " + score);
        }
    }
}

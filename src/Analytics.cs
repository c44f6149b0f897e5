/*
 * Static helpers that pass game events to GameAnalytics. Design events are built as
 * colon-separated ids. Level start, completion and failure become progression events under
 * "GamePlay" and "Level", with the level number as the score.
 */
using UnityEngine;
using GameAnalyticsSDK;

public static class Analytics
{
    public static void LogScreen(string screenName)
    {
        GameAnalytics.NewDesignEvent($"screenName:{screenName}");
    }

    public static void LogEvent(string eventCategory, string eventName, float value)
    {
        // Each argument becomes one segment of the event id, so a colon inside any argument adds
        // extra segments.
        GameAnalytics.NewDesignEvent($"{eventCategory}:{eventName}:{value}");
    }

    public static void LogLevelStart(int levelNo)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "GamePlay", "Level", levelNo);
    }

    public static void LogLevelComplete(int levelNo)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "GamePlay", "Level", levelNo);
    }

    public static void LogLevelFail(int levelNo)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "GamePlay", "Level", levelNo);
    }
}

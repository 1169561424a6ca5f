// Stand-in for UnityEngine.Analytics.Analytics and AnalyticsResult (engine; written from the game's calls).
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    /// <summary>The results of an analytics call.</summary>
    public enum AnalyticsResult
    {
        Ok,
        NotInitialized,
        AnalyticsDisabled,
        TooManyItems,
        SizeLimitReached,
        TooManyRequests,
        InvalidData,
        UnsupportedPlatform
    }

    /// <summary>Accepts every event and keeps nothing.</summary>
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            return AnalyticsResult.Ok;
        }
    }
}

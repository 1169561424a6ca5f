// Stand-in for UnityEngine.Advertisements (engine; written from the game's calls).
using System;

namespace UnityEngine.Advertisements
{
    /// <summary>How an ad ended, in Unity's order.</summary>
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    /// <summary>The options of a Show call: the callback that gets the result.</summary>
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    /// <summary>
    /// No ad is ever ready unless a test makes one ready with SetReadyForTest; then Show calls
    /// back with the result the test picked.
    /// </summary>
    public static class Advertisement
    {
        private static bool ready;
        private static ShowResult result = ShowResult.Finished;

        static Advertisement()
        {
            EnginePlayer.Resetting += () => SetReadyForTest(false, ShowResult.Finished);
        }

        public static void SetReadyForTest(bool isReady, ShowResult showResult)
        {
            ready = isReady;
            result = showResult;
        }

        public static bool IsReady()
        {
            return ready;
        }

        public static void Show()
        {
            Show(null, null);
        }

        public static void Show(ShowOptions showOptions)
        {
            Show(null, showOptions);
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (ready && showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(result);
            }
        }
    }
}

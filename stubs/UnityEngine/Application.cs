// Stand-in for UnityEngine.Application (engine; written from the game's calls).
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// A desktop build of the free app. isEditor follows the environment variable UNITY_EDITOR,
    /// persistentDataPath GAME_DATA_PATH (else a Data folder beside the program).
    /// </summary>
    public static class Application
    {
        private static int frameRate = -1;

        public static bool isEditor
        {
            get { return Environment.GetEnvironmentVariable("UNITY_EDITOR") == "1"; }
        }

        public static bool isMobilePlatform
        {
            get { return false; }
        }

        public static RuntimePlatform platform
        {
            get { return isEditor ? RuntimePlatform.WindowsEditor : RuntimePlatform.WindowsPlayer; }
        }

        public static string identifier
        {
            get { return "com.village.strategy.free"; }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(AppContext.BaseDirectory, "Data");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // -1 (Unity's default) runs the player at 30 frames a second.
        public static int targetFrameRate
        {
            get { return frameRate; }
            set { frameRate = value; }
        }

        internal static int EffectiveFrameRate
        {
            get { return frameRate > 0 ? frameRate : 30; }
        }

        internal static void Reset()
        {
            frameRate = -1;
        }

        public static void OpenURL(string url)
        {
            EnginePlayer.Output.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            EnginePlayer.QuitRequested = true;
        }
    }
}

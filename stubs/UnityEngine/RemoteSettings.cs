// Stand-in for UnityEngine.RemoteSettings (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>No remote values: each Get answers the call's default; Updated is never raised.</summary>
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        public static int GetInt(string key, int defaultValue)
        {
            return defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return defaultValue;
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            return defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            return defaultValue;
        }
    }
}

// Stand-in for UnityEngine.Screen (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>A 1920x1080 screen at 96 dpi.</summary>
    public static class Screen
    {
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }

        public static float dpi
        {
            get { return 96f; }
        }
    }
}

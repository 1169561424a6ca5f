// Stand-in for UnityEngine.SystemInfo (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>A capable desktop machine.</summary>
    public static class SystemInfo
    {
        public static bool supportsShadows
        {
            get { return true; }
        }

        public static int graphicsMemorySize
        {
            get { return 2048; }
        }

        public static int graphicsShaderLevel
        {
            get { return 50; }
        }
    }
}

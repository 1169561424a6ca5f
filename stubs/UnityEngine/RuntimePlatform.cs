// Stand-in for UnityEngine.RuntimePlatform (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>The platforms, with Unity's values.</summary>
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }
}

// Stand-in for UnityEngine.CameraClearFlags (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>
    /// What a camera clears its view to.
    /// </summary>
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }
}

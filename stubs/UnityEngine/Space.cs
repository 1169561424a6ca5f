// Stand-in for UnityEngine.Space (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>
    /// The coordinate space of a transform operation.
    /// </summary>
    public enum Space
    {
        World = 0,
        Self = 1
    }
}

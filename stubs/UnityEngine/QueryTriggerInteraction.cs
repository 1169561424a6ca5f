// Stand-in for UnityEngine.QueryTriggerInteraction (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>
    /// Whether a physics query reports trigger colliders.
    /// </summary>
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }
}

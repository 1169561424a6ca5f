// Stand-in for UnityEngine.AI.NavMeshCollectGeometry (engine; written from the game's calls).
namespace UnityEngine.AI
{
    /// <summary>
    /// Which geometry a nav mesh build collects.
    /// </summary>
    public enum NavMeshCollectGeometry
    {
        RenderMeshes = 0,
        PhysicsColliders = 1
    }
}

// Stand-in for NavMeshComponents' NavMeshSurface in UnityEngine.AI (written from the game's calls).
namespace UnityEngine.AI
{
    /// <summary>
    /// A nav mesh builder; agents walk anywhere, so building does nothing.
    /// </summary>
    public class NavMeshSurface : MonoBehaviour
    {
        public LayerMask layerMask = -1;

        public CollectObjects collectObjects = CollectObjects.All;

        public NavMeshCollectGeometry useGeometry = NavMeshCollectGeometry.RenderMeshes;

        public void BuildNavMesh()
        {
        }
    }
}

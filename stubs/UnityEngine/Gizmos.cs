// Stand-in for UnityEngine.Gizmos (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>Editor drawing; inert.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}

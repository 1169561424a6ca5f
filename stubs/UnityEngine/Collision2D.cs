// Stand-in for UnityEngine.Collision2D, ContactPoint2D and RaycastHit2D (engine; only named as generic arguments in the game).
namespace UnityEngine
{
    /// <summary>
    /// A 2D collision report; the game only names the type.
    /// </summary>
    public class Collision2D
    {
    }

    /// <summary>
    /// One contact of a 2D collision; the game only names the type.
    /// </summary>
    public struct ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal;
    }

    /// <summary>
    /// A 2D raycast hit; the game only names the type.
    /// </summary>
    public struct RaycastHit2D
    {
        public Vector2 point;
        public float distance;
    }
}

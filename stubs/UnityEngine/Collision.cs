// Stand-in for UnityEngine.Collision and ContactPoint (engine; only named as generic arguments in the game).
namespace UnityEngine
{
    /// <summary>
    /// A 3D collision report; the game only names the type.
    /// </summary>
    public class Collision
    {
    }

    /// <summary>
    /// One contact of a 3D collision; the game only names the type.
    /// </summary>
    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }
}

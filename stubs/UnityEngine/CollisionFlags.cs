// Stand-in for UnityEngine.CollisionFlags (engine; the result type of CharacterController.Move).
namespace UnityEngine
{
    /// <summary>
    /// Which sides of a CharacterController touched something during a move.
    /// </summary>
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }
}

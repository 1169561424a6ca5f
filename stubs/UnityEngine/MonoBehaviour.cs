// Stand-in for UnityEngine.MonoBehaviour (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>Base of the scripts; the player finds their messages by reflection.</summary>
    public class MonoBehaviour : Behaviour
    {
    }
}

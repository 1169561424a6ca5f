// Stand-in for UnityEngine.EventSystems.UIBehaviour (engine; written from the game's calls).
namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}

// Stand-in for UnityEngine.EventSystems.EventSystem (engine; written from the game's calls).
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// The input gate for taps. There is no UI raycasting here: the pointer is never over a UI
    /// object, and current always answers, with or without an EventSystem in the scene.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static EventSystem fallback;

        public static EventSystem current
        {
            get
            {
                if ((object)fallback == null)
                {
                    fallback = new EventSystem();
                }
                return fallback;
            }
        }

        public bool IsPointerOverGameObject()
        {
            return false;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }
    }
}

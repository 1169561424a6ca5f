using UnityEngine;
using MalbersAnimations;

namespace MalbersAnimations
{
    /// <summary>
    /// Class that implements the Call from the Animator behaviours
    /// </summary>
    public interface IAnimatorListener
    {
        /// <summary>
        /// value is typed object, so value-type payloads arrive boxed and need a cast.
        /// </summary>
        void OnAnimatorBehaviourMessage(string message, object value);    
    }

    public enum TypeMessage {Bool, Int, Float, String, Void }
}

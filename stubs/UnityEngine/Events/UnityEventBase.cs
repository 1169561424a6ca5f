// Stand-in for UnityEngine.Events.UnityEventBase (engine; written from the game's calls).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Holds the runtime listeners of an event. Invoke runs a snapshot, so listeners added or
    /// removed while it runs take effect from the next Invoke.
    /// </summary>
    public abstract class UnityEventBase
    {
        private List<Delegate> calls = new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            this.calls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            this.calls.RemoveAll(c => c.Equals(call));
        }

        protected Delegate[] GetCalls()
        {
            return this.calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            this.calls.Clear();
        }

        // Called by Object.Instantiate for fields of this type. Runtime listeners are not
        // serialized in Unity, so the copy starts with an empty list of its own.
        internal virtual UnityEventBase CloneForInstantiate()
        {
            UnityEventBase copy = (UnityEventBase)this.MemberwiseClone();
            copy.calls = new List<Delegate>();
            return copy;
        }
    }
}

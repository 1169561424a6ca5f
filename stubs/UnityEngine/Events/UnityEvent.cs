// Stand-in for UnityEngine.Events.UnityEvent and UnityEvent<T0> (engine; written from the game's calls).
using System;

namespace UnityEngine.Events
{
    /// <summary>An event without arguments (Button.onClick).</summary>
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            this.AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            this.RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (Delegate call in this.GetCalls())
            {
                ((UnityAction)call)();
            }
        }
    }

    /// <summary>An event with one argument (Toggle.onValueChanged).</summary>
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            this.AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            this.RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in this.GetCalls())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}

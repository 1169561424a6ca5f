// Stand-in for UnityEngine.Animator (engine; written from the game's calls).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps its parameters; plays no clips. Where the view skeleton lists the animation events
    /// of a trigger (`Animator(Attack=OnAttack, Hit=OnHit:arg;OnSfx:Swing)`), setting that
    /// trigger calls the named methods on the object's components on the next frame, as the
    /// clip's events would. `parameters=A;B` lists extra parameter names.
    /// </summary>
    public class Animator : Behaviour
    {
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private Dictionary<string, int> ints = new Dictionary<string, int>();
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private Dictionary<string, string> triggerEvents = new Dictionary<string, string>();
        private List<string> parameterNames = new List<string>();
        private List<KeyValuePair<int, string>> pendingEvents = new List<KeyValuePair<int, string>>();

        public float speed { get; set; } = 1f;

        public AnimatorControllerParameter[] parameters
        {
            get { return this.parameterNames.ConvertAll(n => new AnimatorControllerParameter { name = n }).ToArray(); }
        }

        internal void Configure(string key, string value)
        {
            if (key == "parameters")
            {
                this.parameterNames.AddRange(value.Split(';'));
                return;
            }
            this.triggerEvents[key] = value;
            if (!this.parameterNames.Contains(key))
            {
                this.parameterNames.Add(key);
            }
        }

        public void SetFloat(string name, float value)
        {
            this.floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return this.floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetInteger(string name, int value)
        {
            this.ints[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return this.bools.TryGetValue(name, out value) && value;
        }

        public void SetTrigger(string name)
        {
            this.bools[name] = true;
            string events;
            if (this.triggerEvents.TryGetValue(name, out events))
            {
                this.pendingEvents.Add(new KeyValuePair<int, string>(Time.frameCount, events));
            }
        }

        public void ResetTrigger(string name)
        {
            this.bools[name] = false;
        }

        public void Play(string stateName)
        {
        }

        private void Update()
        {
            List<KeyValuePair<int, string>> due = this.pendingEvents.FindAll(e => e.Key < Time.frameCount);
            this.pendingEvents.RemoveAll(e => e.Key < Time.frameCount);
            foreach (KeyValuePair<int, string> e in due)
            {
                foreach (string call in e.Value.Split(';'))
                {
                    int colon = call.IndexOf(':');
                    this.RaiseEvent(colon < 0 ? call : call.Substring(0, colon), colon < 0 ? null : call.Substring(colon + 1));
                }
            }
        }

        private void OnDisable()
        {
            this.pendingEvents.Clear();
        }

        // Calls the method on every component of this object that has it, with no argument or
        // with the event's argument as a string, int, float or the event text.
        private void RaiseEvent(string method, string arg)
        {
            foreach (Component c in this.gameObject.GetComponents<Component>())
            {
                for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                {
                    MethodInfo[] all = Array.FindAll(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), x => x.Name == method && x.GetParameters().Length <= 1);
                    MethodInfo m = Array.Find(all, x => x.GetParameters().Length == (arg == null ? 0 : 1)) ?? (all.Length > 0 ? all[0] : null);
                    if (m == null)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    object[] args = ps.Length == 0 ? null : new object[] { ps[0].ParameterType == typeof(string) ? arg : System.Convert.ChangeType(arg, ps[0].ParameterType, CultureInfo.InvariantCulture) };
                    EngineScene.Invoke(c, m, args);
                    break;
                }
            }
        }
    }

    /// <summary>A parameter of an Animator; only its name is kept.</summary>
    public class AnimatorControllerParameter
    {
        public string name { get; set; }
    }
}

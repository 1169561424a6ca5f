// Stand-in for the engine's scene bookkeeping (engine; no public Unity type).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The scene registry (objects and behaviours in creation order), the pending destroys and
    /// the script messages, found by reflection on any access modifier and cached per type.
    /// </summary>
    internal static class EngineScene
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Behaviour> Behaviours = new List<Behaviour>();
        internal static readonly List<Object> PendingDestroys = new List<Object>();
        internal static GameObject Constructing;

        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static Component Construct(Type type, GameObject owner)
        {
            GameObject previous = Constructing;
            Constructing = owner;
            try
            {
                Component c = (Component)Activator.CreateInstance(type, true);
                c.Attach(owner);
                return c;
            }
            finally
            {
                Constructing = previous;
            }
        }

        // ---- Messages ----

        internal static MethodInfo FindMethod(Type type, string name, Type argType)
        {
            MethodInfo found;
            if (messages.TryGetValue((type, name), out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name == name && !m.IsGenericMethodDefinition && (argType == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType == argType))
                    {
                        found = m;
                        break;
                    }
                }
            }
            messages[(type, name)] = found;
            return found;
        }

        internal static bool Has(Behaviour b, string message)
        {
            return FindMethod(b.GetType(), message, null) != null;
        }

        internal static void Send(Component c, string message)
        {
            Invoke(c, FindMethod(c.GetType(), message, null), null);
        }

        internal static void Send(Component c, string message, bool arg)
        {
            Invoke(c, FindMethod(c.GetType(), message, typeof(bool)), new object[] { arg });
        }

        // Like Unity, an exception in a message is logged and the frame goes on.
        internal static void Invoke(object target, MethodInfo method, object[] args)
        {
            if (method == null)
            {
                return;
            }
            try
            {
                // The return value is dropped, so a Start written as an IEnumerator never runs its
                // body here. Unity runs such a Start as a coroutine.
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // ---- Activation ----

        // Sends Awake once the object is active in the scene, then OnEnable/OnDisable when the
        // behaviour's "enabled and active" state changes.
        internal static void Refresh(Behaviour b)
        {
            GameObject go = b.gameObject;
            if (b.destroyed || go == null || go.isTemplate)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
                if (b.destroyed)
                {
                    return;
                }
                active = go.activeInHierarchy;
            }
            bool wanted = active && b.enabled;
            if (wanted != b.live)
            {
                b.live = wanted;
                Send(b, wanted ? "OnEnable" : "OnDisable");
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            if (go.isTemplate || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour)
                {
                    Refresh((Behaviour)c);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                RefreshTree(child.gameObject);
            }
        }

        // ---- Destroying ----

        internal static void DestroyNow(Object obj, bool messages)
        {
            if ((object)obj == null || obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (messages && !go.isTemplate)
                {
                    SendDestroyMessages(go);
                }
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                MarkDestroyed(go);
                return;
            }
            Component c = obj as Component;
            if (c is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (c != null && messages)
            {
                SendDestroyMessages(c);
            }
            if (c != null && c.gameObject != null)
            {
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        private static void SendDestroyMessages(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                SendDestroyMessages(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                SendDestroyMessages(child.gameObject);
            }
        }

        private static void SendDestroyMessages(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || c.destroyed)
            {
                return;
            }
            if (b.live)
            {
                b.live = false;
                Send(b, "OnDisable");
            }
            if (b.awoken)
            {
                Send(b, "OnDestroy");
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is Behaviour)
                {
                    ((Behaviour)c).live = false;
                }
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        internal static void FlushDestroys()
        {
            while (PendingDestroys.Count > 0)
            {
                Object[] pending = PendingDestroys.ToArray();
                PendingDestroys.Clear();
                foreach (Object o in pending)
                {
                    DestroyNow(o, true);
                }
            }
            Objects.RemoveAll(go => go.destroyed);
            Behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void Clear()
        {
            foreach (GameObject go in Objects)
            {
                MarkDestroyed(go);
            }
            Objects.Clear();
            Behaviours.Clear();
            PendingDestroys.Clear();
        }
    }
}

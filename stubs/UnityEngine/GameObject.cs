// Stand-in for UnityEngine.GameObject (engine; written from the game's calls).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A scene object: a name, tag, layer, active flag and a list of components, the first of
    /// which is its Transform. A template (a loaded prefab) is not in the scene and its
    /// components get no messages.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isTemplate;
        internal bool isContainer;
        private Transform m_Transform;
        private bool m_ActiveSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type type in components)
            {
                this.AddComponent(type);
            }
        }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            this.isTemplate = template;
            this.AddComponent(typeof(Transform));
            if (!template)
            {
                EngineScene.Objects.Add(this);
            }
        }

        public Transform transform
        {
            get { return this.m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return this.m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = this.m_Transform; t != null; t = t.parent)
                {
                    if (!t.gameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (this.m_ActiveSelf != value)
            {
                this.m_ActiveSelf = value;
                EngineScene.RefreshTree(this);
            }
        }

        public bool CompareTag(string tag)
        {
            // Any string is compared and simply fails to match here, whereas Unity reports an
            // error when the tag is not defined in the project.
            return this.tag == tag;
        }

        // ---- Components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)this.AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType) && this.m_Transform != null)
            {
                if (componentType.IsInstanceOfType(this.m_Transform))
                {
                    return this.m_Transform;
                }
                // A RectTransform replaces the plain Transform and keeps its place and children.
                Transform replaced = this.m_Transform;
                this.m_Transform = (Transform)EngineScene.Construct(componentType, this);
                this.m_Transform.TakeOver(replaced);
                this.components[0] = this.m_Transform;
                replaced.destroyed = true;
                return this.m_Transform;
            }
            Component c = EngineScene.Construct(componentType, this);
            this.components.Add(c);
            if (c is Transform)
            {
                this.m_Transform = (Transform)c;
            }
            Behaviour b = c as Behaviour;
            if (b != null && !this.isTemplate)
            {
                EngineScene.Behaviours.Add(b);
                EngineScene.Refresh(b);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in this.components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in this.components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in this.components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return this.components.FindAll(c => type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return this.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = this.GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return this.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            this.CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !this.activeInHierarchy)
            {
                return;
            }
            found.AddRange(this.GetComponents<T>());
            foreach (Transform child in this.m_Transform.children)
            {
                child.gameObject.CollectInChildren(found, includeInactive);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = this.m_Transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null && t.gameObject.activeInHierarchy)
                {
                    return found;
                }
            }
            return default(T);
        }

        // ---- Scene queries ----

        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in EngineScene.Objects)
            {
                if (go.destroyed || go.name != parts[0] || !go.activeInHierarchy)
                {
                    continue;
                }
                if (parts.Length == 1 && !name.StartsWith("/"))
                {
                    return go;
                }
                if (go.m_Transform.parent == null)
                {
                    if (parts.Length == 1)
                    {
                        return go;
                    }
                    Transform t = go.m_Transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, whereas Unity throws a
            // UnityException for it.
            return EngineScene.Objects.FindAll(go => !go.destroyed && go.tag == tag && go.activeInHierarchy).ToArray();
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            switch (type)
            {
                case PrimitiveType.Sphere:
                    go.AddComponent<SphereCollider>();
                    break;
                case PrimitiveType.Capsule:
                    go.AddComponent<CapsuleCollider>();
                    break;
                // Cylinder, Plane and Quad also get a BoxCollider here, whereas Unity gives a
                // Cylinder a CapsuleCollider and a Plane or Quad a MeshCollider.
                default:
                    go.AddComponent<BoxCollider>();
                    break;
            }
            return go;
        }
    }
}

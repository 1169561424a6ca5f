// Stand-in for UnityEngine.Component (engine; written from the game's calls).
using System;

namespace UnityEngine
{
    /// <summary>
    /// A part of a GameObject. Created only by AddComponent (or Instantiate), which hands the
    /// owner to this constructor; lookups go to the owner.
    /// </summary>
    public class Component : Object
    {
        private GameObject m_GameObject;

        public Component()
        {
            // The owner comes from EngineScene.Constructing, so a component made with new outside
            // AddComponent, Instantiate or EngineScene.Construct takes whatever that holds at the
            // time; Unity does not attach a component created with new.
            this.m_GameObject = EngineScene.Constructing;
        }

        internal void Attach(GameObject owner)
        {
            this.m_GameObject = owner;
        }

        public GameObject gameObject
        {
            get { return this.m_GameObject; }
        }

        public Transform transform
        {
            get { return this.m_GameObject.transform; }
        }

        public string tag
        {
            get { return this.m_GameObject.tag; }
            set { this.m_GameObject.tag = value; }
        }

        internal override string GetName()
        {
            return this.m_GameObject != null ? this.m_GameObject.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            if (this.m_GameObject != null)
            {
                this.m_GameObject.name = value;
            }
        }

        public bool CompareTag(string tag)
        {
            return this.m_GameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return this.m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return this.m_GameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return this.m_GameObject.GetComponents<T>();
        }

        public Component[] GetComponents(Type type)
        {
            return this.m_GameObject.GetComponents(type);
        }

        public T GetComponentInChildren<T>()
        {
            return this.m_GameObject.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return this.m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return this.m_GameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return this.m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return this.m_GameObject.GetComponentInParent<T>();
        }
    }
}

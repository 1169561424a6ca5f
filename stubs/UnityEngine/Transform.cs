// Stand-in for UnityEngine.Transform (engine; written from the game's calls).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Position, rotation and scale, local to the parent, with the world values composed through
    /// the hierarchy (scale taken as axis-aligned). Enumerates its children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform m_Parent;
        private Vector3 m_LocalPosition;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Vector3 m_LocalScale = Vector3.one;

        // Takes the place, pose and children of the plain Transform it replaces.
        internal void TakeOver(Transform old)
        {
            this.m_LocalPosition = old.m_LocalPosition;
            this.m_LocalRotation = old.m_LocalRotation;
            this.m_LocalScale = old.m_LocalScale;
            this.m_Parent = old.m_Parent;
            if (this.m_Parent != null)
            {
                this.m_Parent.children[this.m_Parent.children.IndexOf(old)] = this;
            }
            foreach (Transform child in old.children)
            {
                child.m_Parent = this;
                this.children.Add(child);
            }
            old.children.Clear();
        }

        // ---- Hierarchy ----

        public Transform parent
        {
            get { return this.m_Parent; }
            set { this.SetParent(value, true); }
        }

        public void SetParent(Transform parent)
        {
            this.SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent != this.m_Parent)
            {
                this.SetParentCore(parent, worldPositionStays);
                EngineScene.RefreshTree(this.gameObject);
            }
        }

        internal void SetParentCore(Transform parent, bool worldPositionStays)
        {
            Vector3 position = this.position;
            Quaternion rotation = this.rotation;
            Vector3 scale = this.lossyScale;
            if (this.m_Parent != null)
            {
                this.m_Parent.children.Remove(this);
            }
            this.m_Parent = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            if (worldPositionStays)
            {
                this.position = position;
                this.rotation = rotation;
                Vector3 parentScale = parent != null ? parent.lossyScale : Vector3.one;
                this.m_LocalScale = new Vector3(Div(scale.x, parentScale.x), Div(scale.y, parentScale.y), Div(scale.z, parentScale.z));
            }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return this.children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException here, where
            // Unity throws a UnityException.
            return this.children[index];
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(this.children).GetEnumerator();
        }

        // ---- Local and world pose ----

        public Vector3 localPosition
        {
            get { return this.m_LocalPosition; }
            set { this.m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return this.m_LocalRotation; }
            set { this.m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return this.m_LocalScale; }
            set { this.m_LocalScale = value; }
        }

        public Vector3 position
        {
            get { return this.m_Parent != null ? this.m_Parent.TransformPoint(this.m_LocalPosition) : this.m_LocalPosition; }
            set { this.m_LocalPosition = this.m_Parent != null ? this.m_Parent.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return this.m_Parent != null ? this.m_Parent.rotation * this.m_LocalRotation : this.m_LocalRotation; }
            set { this.m_LocalRotation = this.m_Parent != null ? Quaternion.Inverse(this.m_Parent.rotation) * value : value; }
        }

        public Vector3 eulerAngles
        {
            get { return this.rotation.eulerAngles; }
            set { this.rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return this.m_Parent != null ? Vector3.Scale(this.m_Parent.lossyScale, this.m_LocalScale) : this.m_LocalScale; }
        }

        public Vector3 forward
        {
            get { return this.rotation * Vector3.forward; }
            set { this.rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right
        {
            get { return this.rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return this.rotation * Vector3.up; }
        }

        // ---- Conversions ----

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = this.m_LocalPosition + this.m_LocalRotation * Vector3.Scale(this.m_LocalScale, p);
            return this.m_Parent != null ? this.m_Parent.TransformPoint(v) : v;
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (this.m_Parent != null)
            {
                p = this.m_Parent.InverseTransformPoint(p);
            }
            Vector3 v = Quaternion.Inverse(this.m_LocalRotation) * (p - this.m_LocalPosition);
            return new Vector3(Div(v.x, this.m_LocalScale.x), Div(v.y, this.m_LocalScale.y), Div(v.z, this.m_LocalScale.z));
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return this.rotation * direction;
        }

        public Vector3 InverseTransformVector(Vector3 vector)
        {
            return this.InverseTransformPoint(vector) - this.InverseTransformPoint(Vector3.zero);
        }

        // ---- Moving ----

        public void Translate(Vector3 translation)
        {
            this.Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            this.position += relativeTo == Space.Self ? this.TransformDirection(translation) : translation;
        }

        public void Rotate(Vector3 eulers)
        {
            this.Rotate(eulers, Space.Self);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
            {
                this.m_LocalRotation = this.m_LocalRotation * q;
            }
            else
            {
                this.rotation = q * this.rotation;
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            this.Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        }

        public void LookAt(Transform target)
        {
            this.LookAt(target.position, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition)
        {
            this.LookAt(worldPosition, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - this.position;
            if (direction.sqrMagnitude > 1e-10f)
            {
                this.rotation = Quaternion.LookRotation(direction, worldUp);
            }
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
    }
}

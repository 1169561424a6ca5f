// Stand-in for UnityEngine.Object (engine; written from the game's calls).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null (also through the
    /// implicit bool); Destroy takes effect at the end of the frame, DestroyImmediate at once;
    /// Instantiate copies a hierarchy with its components and their fields.
    /// </summary>
    public class Object
    {
        private static int lastId;
        private int instanceId = ++lastId;
        private string objectName = "";
        internal bool destroyed;

        public string name
        {
            get { return this.GetName(); }
            set { this.SetName(value); }
        }

        internal virtual string GetName()
        {
            return this.objectName;
        }

        internal virtual void SetName(string value)
        {
            this.objectName = value;
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            return (other == null || (object)o != null) && this == o;
        }

        public override int GetHashCode()
        {
            return this.instanceId;
        }

        public override string ToString()
        {
            return this.name + " (" + this.GetType().FullName + ")";
        }

        private static bool IsNull(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        // ---- Destroy ----

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                EngineScene.PendingDestroys.Add(obj);
            }
        }

        public static void Destroy(Object obj, float t)
        {
            // The delay t is ignored here, so the object is queued like a plain Destroy and goes
            // at the end of the current frame; Unity instead destroys it once t seconds have
            // passed.
            Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            EngineScene.DestroyNow(obj, true);
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            return Copy(original, null, false, null, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Copy(original, parent, false, null, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Copy(original, parent, instantiateInWorldSpace, null, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Copy(original, null, false, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Copy(original, parent, false, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Copy(original, null, false, null, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Copy(original, parent, false, null, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Copy(original, parent, worldPositionStays, null, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Copy(original, null, false, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Copy(original, parent, false, position, rotation);
        }

        private static Object Copy(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original as GameObject;
            if (sourceRoot == null && original is Component)
            {
                sourceRoot = ((Component)original).gameObject;
            }
            if (sourceRoot == null)
            {
                Object copy = original.CloneForInstantiate();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = EngineClone.CloneHierarchy(sourceRoot, map);
            root.name = sourceRoot.name + "(Clone)";
            Transform t = root.transform;
            if (parent != null)
            {
                t.SetParentCore(parent, worldStays);
            }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation;
            }
            EngineScene.RefreshTree(root);
            return original is GameObject ? root : map[original];
        }

        // A copy of a non-GameObject asset (ScriptableObject and the like): its fields, with
        // lists, arrays and dictionaries copied. Stand-ins whose assets hold more may override.
        internal virtual Object CloneForInstantiate()
        {
            Object copy = (Object)this.MemberwiseClone();
            copy.instanceId = ++lastId;
            copy.destroyed = false;
            EngineClone.CopyFields(this, copy, typeof(Object), o => o);
            return copy;
        }

        internal void NewInstanceId()
        {
            this.instanceId = ++lastId;
        }

        // ---- Finding ----

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in FindObjectsOfType(typeof(T)))
            {
                found.Add((T)o);
            }
            return found.ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in EngineScene.Objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled))
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }
    }
}

// Stand-in for the engine's object copying behind Instantiate (engine; no public Unity type).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Copies a GameObject hierarchy: each component is constructed anew, then every instance
    /// field declared below the engine base classes is copied; references to objects inside the
    /// copied hierarchy point to the copies, lists, arrays and dictionaries are new, events get
    /// their own listener lists, delegates keep the new instance's value.
    /// </summary>
    internal static class EngineClone
    {
        private static readonly Dictionary<(Type, Type), FieldInfo[]> fieldCache = new Dictionary<(Type, Type), FieldInfo[]>();
        private static readonly object Skip = new object();

        internal static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CreateCopies(source, null, map, pairs);
            Func<Object, Object> remap = o =>
            {
                Object copy;
                return (object)o != null && map.TryGetValue(o, out copy) ? copy : o;
            };
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, pair.Key is Transform ? typeof(Transform) : null, remap);
            }
            return root;
        }

        private static GameObject CreateCopies(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            if (!source.activeSelf)
            {
                copy.SetActive(false);
            }
            map[source] = copy;
            foreach (Component c in source.components)
            {
                Component cc;
                if (c is Transform)
                {
                    cc = copy.AddComponent(c.GetType());
                    Transform t = (Transform)cc;
                    Transform st = (Transform)c;
                    t.localPosition = st.localPosition;
                    t.localRotation = st.localRotation;
                    t.localScale = st.localScale;
                    if (parent != null)
                    {
                        t.SetParentCore(parent, false);
                    }
                }
                else
                {
                    // Constructed without messages: Awake and OnEnable come once all is wired.
                    cc = EngineScene.Construct(c.GetType(), copy);
                    copy.components.Add(cc);
                    if (cc is Behaviour)
                    {
                        ((Behaviour)cc).SetEnabledSilently(((Behaviour)c).enabled);
                        EngineScene.Behaviours.Add((Behaviour)cc);
                    }
                }
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in source.transform.children)
            {
                CreateCopies(child.gameObject, copy.transform, map, pairs);
            }
            return copy;
        }

        // Copies the instance fields declared in the types from source's type down to (not
        // including) stopType; with stopType null, down to the first engine base class.
        internal static void CopyFields(object source, object target, Type stopType, Func<Object, Object> remap)
        {
            foreach (FieldInfo f in Fields(source.GetType(), stopType))
            {
                object value = CopyValue(f.GetValue(source), remap);
                if (value != Skip)
                {
                    f.SetValue(target, value);
                }
            }
        }

        private static FieldInfo[] Fields(Type type, Type stopType)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue((type, stopType), out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != stopType && t != typeof(object); t = t.BaseType)
            {
                if (stopType == null && (t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object)))
                {
                    break;
                }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every writable instance field is copied, including private and
                    // non-serialized ones, whereas Unity's Instantiate copies only serialized
                    // fields and leaves the rest at the new instance's initial values; readonly
                    // fields keep the constructed value in both.
                    if (!f.IsInitOnly)
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            fieldCache[(type, stopType)] = fields;
            return fields;
        }

        private static object CopyValue(object value, Func<Object, Object> remap)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object)
            {
                return remap((Object)value);
            }
            if (value is Delegate)
            {
                return Skip;
            }
            if (value is UnityEventBase)
            {
                return ((UnityEventBase)value).CloneForInstantiate();
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    object item = CopyValue(array.GetValue(i), remap);
                    if (item != Skip)
                    {
                        copy.SetValue(item, i);
                    }
                }
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object element = CopyValue(item, remap);
                    copy.Add(element == Skip ? item : element);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                // Dictionaries are copied entry by entry here; Unity does not serialize
                // dictionaries, so its copy keeps whatever the new instance's constructor put
                // there.
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in (IDictionary)value)
                {
                    object v = CopyValue(e.Value, remap);
                    copy[CopyValue(e.Key, remap)] = v == Skip ? e.Value : v;
                }
                return copy;
            }
            // Any other reference, such as an instance of a plain class, is shared with the source
            // here, whereas Unity gives the copy its own instance of a serializable class.
            return value;
        }
    }
}

// Stand-in for UnityEngine.ScriptableObject (engine; written from the game's calls).
using System;

namespace UnityEngine
{
    /// <summary>A data asset outside the scene.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }
}

// Stand-in for UnityEngine.Resources (engine; written from the game's calls).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets from the Resources folder beside the program: prefab skeletons
    /// (`path.prefab`), text assets (`path.*`) and, through DataLoaders, data assets. Missing art
    /// is a blank placeholder named after the path; missing data is null. Assets are cached.
    /// </summary>
    public static class Resources
    {
        // Loaders for data assets by type (path, file text) -> asset; registered by stand-ins.
        internal static readonly Dictionary<Type, Func<string, string, Object>> DataLoaders = new Dictionary<Type, Func<string, string, Object>>();

        private static readonly Dictionary<(Type, string), Object> cache = new Dictionary<(Type, string), Object>();

        internal static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (!cache.TryGetValue((systemTypeInstance, path), out asset) || asset == null)
            {
                asset = LoadUncached(path, systemTypeInstance);
                cache[(systemTypeInstance, path)] = asset;
            }
            return asset;
        }

        private static Object LoadUncached(string path, Type type)
        {
            string full = Path.Combine(Root, path);
            string assetName = Path.GetFileName(path);
            string prefab = full + ".prefab";
            bool isComponent = typeof(Component).IsAssignableFrom(type);
            if (type == typeof(GameObject) || isComponent || (type == typeof(Object) && File.Exists(prefab)))
            {
                GameObject go = File.Exists(prefab) ? PrefabLoader.Load(prefab, assetName) : null;
                if (go == null && type == typeof(GameObject))
                {
                    // A GameObject is made here even when no prefab file exists, unlike Unity,
                    // whose Resources.Load returns null when no asset is at the path.
                    go = new GameObject(assetName, true);
                }
                return isComponent ? (go != null ? go.GetComponent(type) : null) : go;
            }
            string file = FindFile(full);
            if (typeof(TextAsset).IsAssignableFrom(type) || (type == typeof(Object) && file != null))
            {
                return file != null ? new TextAsset(File.ReadAllText(file)) { name = assetName } : null;
            }
            if (type.Namespace == "UnityEngine" && type != typeof(Object) && !typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                // Art (Sprite, AudioClip, Material, Texture2D...): a blank placeholder.
                Object art = (Object)Activator.CreateInstance(type, true);
                art.name = assetName;
                return art;
            }
            if (file == null)
            {
                return null;
            }
            for (Type t = type; t != null; t = t.BaseType)
            {
                Func<string, string, Object> loader;
                if (DataLoaders.TryGetValue(t, out loader))
                {
                    Object data = loader(path, File.ReadAllText(file));
                    if (data != null && string.IsNullOrEmpty(data.name))
                    {
                        data.name = assetName;
                    }
                    return data;
                }
            }
            return null;
        }

        private static string FindFile(string full)
        {
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string f in files)
            {
                if (!f.EndsWith(".prefab") && !f.EndsWith(".meta"))
                {
                    return f;
                }
            }
            return null;
        }

        internal static void ClearCache()
        {
            cache.Clear();
        }
    }
}

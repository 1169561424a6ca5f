// Stand-in for the engine's prefab import (engine; reads the skeleton format of the views).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    /// <summary>
    /// Builds a template GameObject from a prefab skeleton: one object a line, two spaces of
    /// indent per level, tokens separated by two or more spaces: the name, then components
    /// (`Type` or `Type(field=value, ...)`) and `tag=`, `layer=`, `pos=`, `rot=`, `scale=`,
    /// `active=`. Field values are set once every object exists. A file with several top-level
    /// objects gets a container root named after the file.
    /// </summary>
    internal static class PrefabLoader
    {
        private static Dictionary<string, Type> componentTypes;

        internal static GameObject Load(string file, string assetName)
        {
            List<GameObject> objects = new List<GameObject>();
            List<GameObject> stack = new List<GameObject>();
            List<GameObject> roots = new List<GameObject>();
            List<KeyValuePair<Component, string>> assignments = new List<KeyValuePair<Component, string>>();
            foreach (string line in File.ReadAllLines(file))
            {
                string text = line.Trim();
                if (text.Length == 0 || text.StartsWith("#"))
                {
                    continue;
                }
                int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                string[] tokens = Regex.Split(text, @"\s{2,}");
                GameObject go = new GameObject(tokens[0], true);
                depth = Math.Min(depth, stack.Count);
                stack.RemoveRange(depth, stack.Count - depth);
                if (depth == 0)
                {
                    roots.Add(go);
                }
                else
                {
                    go.transform.SetParentCore(stack[depth - 1].transform, false);
                }
                stack.Add(go);
                objects.Add(go);
                bool active = true;
                for (int i = 1; i < tokens.Length; i++)
                {
                    string token = tokens[i];
                    int eq = token.IndexOf('=');
                    int paren = token.IndexOf('(');
                    if (eq > 0 && (paren < 0 || eq < paren))
                    {
                        string key = token.Substring(0, eq);
                        string value = token.Substring(eq + 1);
                        switch (key)
                        {
                            case "tag":
                                go.tag = value;
                                break;
                            case "layer":
                                int layer = LayerMask.NameToLayer(value);
                                go.layer = layer >= 0 ? layer : int.Parse(value, CultureInfo.InvariantCulture);
                                break;
                            case "pos":
                                go.transform.localPosition = ParseVector(value, ',');
                                break;
                            case "rot":
                                go.transform.localRotation = Quaternion.Euler(ParseVector(value, ','));
                                break;
                            case "scale":
                                go.transform.localScale = ParseVector(value, ',');
                                break;
                            case "active":
                                active = bool.Parse(value);
                                break;
                            default:
                                Warn(file, "unknown setting " + token);
                                break;
                        }
                        continue;
                    }
                    string typeName = paren < 0 ? token : token.Substring(0, paren);
                    Type type = FindComponentType(typeName);
                    if (type == null)
                    {
                        Warn(file, "unknown component " + typeName);
                        continue;
                    }
                    Component c = go.AddComponent(type);
                    if (paren >= 0)
                    {
                        foreach (string pair in SplitArgs(token.Substring(paren + 1, token.LastIndexOf(')') - paren - 1)))
                        {
                            assignments.Add(new KeyValuePair<Component, string>(c, pair));
                        }
                    }
                }
                go.SetActive(active);
            }
            GameObject root = roots.Count == 1 ? roots[0] : new GameObject(assetName, true);
            if (roots.Count != 1)
            {
                root.isContainer = true;
                foreach (GameObject r in roots)
                {
                    r.transform.SetParentCore(root.transform, false);
                }
            }
            foreach (KeyValuePair<Component, string> a in assignments)
            {
                int eq = a.Value.IndexOf('=');
                if (eq < 0)
                {
                    Warn(file, "no value in " + a.Value);
                    continue;
                }
                Assign(file, a.Key, a.Value.Substring(0, eq).Trim(), Unquote(a.Value.Substring(eq + 1).Trim()), objects);
            }
            return root;
        }

        private static void Warn(string file, string message)
        {
            EnginePlayer.Output.WriteLine("prefab " + Path.GetFileName(file) + ": " + message);
        }

        private static string Unquote(string s)
        {
            return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
        }

        // Splits "a=1, b=x" at the commas outside quotes.
        private static List<string> SplitArgs(string args)
        {
            List<string> parts = new List<string>();
            bool quoted = false;
            int start = 0;
            for (int i = 0; i <= args.Length; i++)
            {
                if (i == args.Length || (args[i] == ',' && !quoted))
                {
                    string part = args.Substring(start, i - start).Trim();
                    if (part.Length > 0)
                    {
                        parts.Add(part);
                    }
                    start = i + 1;
                }
                else if (args[i] == '"')
                {
                    quoted = !quoted;
                }
            }
            return parts;
        }

        // By simple name among the assembly's components: the global namespace first, then
        // UnityEngine.*, then any other.
        private static Type FindComponentType(string name)
        {
            if (componentTypes == null)
            {
                componentTypes = new Dictionary<string, Type>();
                foreach (Type t in typeof(Component).Assembly.GetTypes())
                {
                    if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.IsGenericTypeDefinition)
                    {
                        continue;
                    }
                    Type known;
                    if (!componentTypes.TryGetValue(t.Name, out known) || Rank(t) < Rank(known))
                    {
                        componentTypes[t.Name] = t;
                    }
                }
            }
            Type found;
            componentTypes.TryGetValue(name, out found);
            return found;
        }

        private static int Rank(Type t)
        {
            return t.Namespace == null ? 0 : t.Namespace.StartsWith("UnityEngine") ? 1 : 2;
        }

        private static void Assign(string file, Component c, string key, string value, List<GameObject> objects)
        {
            if (c is Animator)
            {
                ((Animator)c).Configure(key, value);
                return;
            }
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo field = t.GetField(key, flags);
                if (field != null)
                {
                    field.SetValue(c, Convert(value, field.FieldType, objects));
                    return;
                }
                PropertyInfo property = t.GetProperty(key, flags);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(c, Convert(value, property.PropertyType, objects));
                    return;
                }
            }
            Warn(file, c.GetType().Name + " has no field " + key);
        }

        private static object Convert(string value, Type type, List<GameObject> objects)
        {
            if (type == typeof(string))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value.Replace(';', ','), true);
            }
            if (type == typeof(Vector3))
            {
                return ParseVector(value, ';');
            }
            if (type == typeof(Vector2))
            {
                Vector3 v = ParseVector(value + ";0", ';');
                return new Vector2(v.x, v.y);
            }
            if (type == typeof(Quaternion))
            {
                return Quaternion.Euler(ParseVector(value, ';'));
            }
            if (type == typeof(Color))
            {
                float[] f = ParseFloats(value + ";1", ';');
                return new Color(f[0], f[1], f[2], f[3]);
            }
            if (type == typeof(LayerMask))
            {
                int mask;
                return (LayerMask)(int.TryParse(value, out mask) ? mask : LayerMask.GetMask(value.Split(';')));
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = objects.Find(o => o.name == value);
                if (go == null)
                {
                    EnginePlayer.Output.WriteLine("prefab: no object named " + value);
                    return null;
                }
                return type == typeof(GameObject) ? go : (object)go.GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Resources.Load(value, type);
            }
            Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element != null)
            {
                string[] items = value.Length == 0 ? new string[0] : value.Split(';');
                IList list = type.IsArray ? (IList)Array.CreateInstance(element, items.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Length; i++)
                {
                    object item = Convert(items[i].Trim(), element, objects);
                    if (type.IsArray)
                    {
                        list[i] = item;
                    }
                    else
                    {
                        list.Add(item);
                    }
                }
                return list;
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static float[] ParseFloats(string value, char separator)
        {
            string[] parts = value.Split(separator);
            float[] f = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                f[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
            }
            return f;
        }

        private static Vector3 ParseVector(string value, char separator)
        {
            float[] f = ParseFloats(value, separator);
            return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0f);
        }
    }
}

// Stand-in for the NodeCanvas/FlowCanvas graph serializer: reads the `.bt` and `.flow` text formats (DESIGN.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using FlowCanvas;
using NodeCanvas.BehaviourTrees;
using UnityEngine;

namespace NodeCanvas.Framework
{
    /// <summary>Builds graphs from their text. A tree is one node a line, indented two spaces per level: a built-in
    /// node or a task class name, then `field=value` pairs. A flow script is `node ID Type`, `ID.Port -> ID.Port`
    /// links and `ID.Port = value` constants. Registered with Resources as the loader of both assets.</summary>
    internal static class GraphLoader
    {
        private static Dictionary<string, Type> types;

#pragma warning disable CA2255 // registered when the assembly loads, as the plug-in's own asset importers are
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Register()
        {
            Resources.DataLoaders[typeof(BehaviourTree)] = (path, text) => ReadTree(text);
            Resources.DataLoaders[typeof(FlowScript)] = (path, text) => ReadFlow(text);
        }

        internal static Type FindType(string name)
        {
            if (types == null)
            {
                types = new Dictionary<string, Type>();
                foreach (Type type in typeof(GraphLoader).Assembly.GetTypes())
                {
                    types.TryAdd(type.Name, type);
                }
            }
            return types[name];
        }

        /// <summary>
        /// The plug-in's own graphs keep their nodes as serialized JSON inside the asset; this stub
        /// instead builds the tree from the indented text format, turning each action or condition
        /// task into its leaf node and placing each node under the last one at the indent above.
        /// </summary>
        internal static BehaviourTree ReadTree(string text)
        {
            BehaviourTree tree = ScriptableObject.CreateInstance<BehaviourTree>();
            tree.source = text;
            List<BTNode> parents = new List<BTNode>();
            foreach (string line in text.Split('\n'))
            {
                string[] tokens = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length == 0 || tokens[0].StartsWith("#"))
                {
                    continue;
                }
                int depth = (line.Length - line.TrimStart().Length) / 2;
                object made = Activator.CreateInstance(FindType(tokens[0]));
                BTNode node = made as BTNode;
                if (made is ActionTask)
                {
                    node = new ActionNode { action = (ActionTask)made };
                }
                else if (made is ConditionTask)
                {
                    node = new ConditionNode { condition = (ConditionTask)made };
                }
                for (int i = 1; i < tokens.Length; i++)
                {
                    string[] pair = tokens[i].Split('=', 2);
                    SetField(made, pair[0], pair[1]);
                }
                tree.AddNode(node);
                parents.RemoveRange(depth, parents.Count - depth);
                if (depth == 0)
                {
                    tree.primeNode = node;
                }
                else
                {
                    parents[depth - 1].children.Add(node);
                }
                parents.Add(node);
            }
            return tree;
        }

        internal static FlowScript ReadFlow(string text)
        {
            FlowScript flow = ScriptableObject.CreateInstance<FlowScript>();
            flow.source = text;
            Dictionary<string, FlowNode> nodes = new Dictionary<string, FlowNode>();
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.StartsWith("node "))
                {
                    string[] tokens = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    nodes[tokens[1]] = flow.AddNode((FlowNode)Activator.CreateInstance(FindType(tokens[2])));
                }
                else if (line.Contains(" -> "))
                {
                    string[] ends = line.Split(" -> ");
                    Port from = FindPort(nodes, ends[0], false);
                    Port to = FindPort(nodes, ends[1], true);
                    if (from is FlowOutput)
                    {
                        ((FlowOutput)from).target = (FlowInput)to;
                    }
                    else
                    {
                        ((ValueInput)to).BindTo((ValueOutput)from);
                    }
                }
                else if (line.Contains(" = "))
                {
                    string[] parts = line.Split(" = ", 2);
                    ValueInput input = (ValueInput)FindPort(nodes, parts[0], true);
                    input.SetConstant(Parse(parts[1].Trim(), input.type));
                }
            }
            return flow;
        }

        private static Port FindPort(Dictionary<string, FlowNode> nodes, string reference, bool input)
        {
            string[] parts = reference.Trim().Split('.', 2);
            FlowNode node = nodes[parts[0]];
            return (input ? node.inputPorts : node.outputPorts)[parts[1]];
        }

        private static void SetField(object target, string name, string value)
        {
            FieldInfo field = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (typeof(BBParameter).IsAssignableFrom(field.FieldType))
            {
                ((BBParameter)field.GetValue(target)).objectValue = Parse(value, field.FieldType.GetGenericArguments()[0]);
            }
            else
            {
                field.SetValue(target, Parse(value, field.FieldType));
            }
        }

        private static object Parse(string value, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, value);
            }
            if (type == typeof(Vector3))
            {
                string[] xyz = value.Split(',');
                return new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture), float.Parse(xyz[1], CultureInfo.InvariantCulture), float.Parse(xyz[2], CultureInfo.InvariantCulture));
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}

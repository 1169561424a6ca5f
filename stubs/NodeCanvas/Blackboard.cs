// Stand-in for NodeCanvas.Framework IBlackboard, Blackboard and Variable (written from the game's calls).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NodeCanvas.Framework
{
    /// <summary>Named, typed variables shared by the tasks and nodes of the graphs that use it.</summary>
    public interface IBlackboard
    {
        Dictionary<string, Variable> variables { get; }
        Variable AddVariable(string name, Type type);
        Variable SetValue(string name, object value);
        T GetValue<T>(string name);
        Variable<T> GetVariable<T>(string name);
    }

    /// <summary>A blackboard component: AddVariable makes a Variable of the given type (replacing one of that name),
    /// SetValue writes it (adding it with the value's type if missing), GetValue answers default when missing.</summary>
    public class Blackboard : MonoBehaviour, IBlackboard
    {
        private readonly Dictionary<string, Variable> _variables = new Dictionary<string, Variable>();

        public Dictionary<string, Variable> variables
        {
            get { return _variables; }
        }

        public Variable AddVariable(string name, Type type)
        {
            Variable variable = (Variable)Activator.CreateInstance(typeof(Variable<>).MakeGenericType(type));
            variable.name = name;
            _variables[name] = variable;
            return variable;
        }

        public Variable SetValue(string name, object value)
        {
            Variable variable;
            if (!_variables.TryGetValue(name, out variable))
            {
                variable = AddVariable(name, value != null ? value.GetType() : typeof(object));
            }
            variable.objectValue = value;
            return variable;
        }

        public T GetValue<T>(string name)
        {
            Variable variable;
            return _variables.TryGetValue(name, out variable) ? (T)variable.objectValue : default(T);
        }

        public Variable<T> GetVariable<T>(string name)
        {
            Variable variable;
            _variables.TryGetValue(name, out variable);
            return variable as Variable<T>;
        }
    }

    /// <summary>A named blackboard variable; objectValue reads and writes the typed value.</summary>
    public abstract class Variable
    {
        public string name;

        public abstract Type varType { get; }

        public abstract object objectValue { get; set; }
    }

    /// <summary>A blackboard variable holding a T.</summary>
    public class Variable<T> : Variable
    {
        public T value;

        public override Type varType
        {
            get { return typeof(T); }
        }

        public override object objectValue
        {
            get { return value; }
            set { this.value = value == null ? default(T) : (T)value; }
        }
    }
}

// Stand-in for the NodeCanvas.Tasks.Conditions named by ParadoxNotion.Internal.AOTDummy, and the reflection check CheckFunction.
using System.Collections.Generic;
using System.Reflection;
using NodeCanvas.Framework;

namespace NodeCanvas.Tasks.Conditions
{
    /// <summary>True when the two parameters hold equal values.</summary>
    public class CheckVariable<T> : ConditionTask
    {
        public BBParameter<T> valueA;
        public BBParameter<T> valueB;

        protected override bool OnCheck()
        {
            return Equals(valueA.value, valueB.value);
        }
    }

    /// <summary>True when the list holds the element.</summary>
    public class ListContainsElement<T> : ConditionTask
    {
        public BBParameter<List<T>> targetList;
        public BBParameter<T> checkElement;

        protected override bool OnCheck()
        {
            return targetList.value.Contains(checkElement.value);
        }
    }

    /// <summary>Would be true when a named static C# event fired; nothing binds an event here, so always false.</summary>
    public class CheckStaticCSharpEvent<T> : ConditionTask
    {
        protected override bool OnCheck()
        {
            return false;
        }
    }

    /// <summary>Calls the static bool function named "Type.Method" with the blackboard variable named argument.</summary>
    public class CheckFunction : ConditionTask
    {
        public string function;
        public string argument = "Entity";
        private MethodInfo method;

        protected override bool OnCheck()
        {
            if (method == null)
            {
                int dot = function.LastIndexOf('.');
                method = GraphLoader.FindType(function.Substring(0, dot)).GetMethod(function.Substring(dot + 1));
            }
            return (bool)method.Invoke(null, new object[] { blackboard.GetValue<object>(argument) });
        }
    }
}

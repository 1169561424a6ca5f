// Stand-in for the FlowCanvas ports: FlowInput, FlowOutput, ValueInput(<T>), ValueOutput(<T>) (written from the game's calls).
using System;

namespace FlowCanvas
{
    /// <summary>A named port of a flow node.</summary>
    public abstract class Port
    {
        public FlowNode parent;
        public string name;
    }

    /// <summary>A flow entry: Call on a linked output runs its handler.</summary>
    public class FlowInput : Port
    {
        public FlowHandler pointer;
    }

    /// <summary>A flow exit: Call runs the linked input, if any.</summary>
    public class FlowOutput : Port
    {
        public FlowInput target;

        public void Call(Flow f)
        {
            if (target != null)
            {
                target.pointer(f);
            }
        }
    }

    /// <summary>A value input as the loader sees it: its type, a constant, or a link to an output.</summary>
    public abstract class ValueInput : Port
    {
        public abstract Type type { get; }

        public abstract void SetConstant(object value);

        public abstract void BindTo(ValueOutput source);
    }

    /// <summary>A value input: value pulls from the linked output, else answers its constant.</summary>
    public class ValueInput<T> : ValueInput
    {
        public ValueHandler<T> getter;
        public T constant;

        public T value
        {
            get { return getter != null ? getter() : constant; }
        }

        public override Type type
        {
            get { return typeof(T); }
        }

        public override void SetConstant(object value)
        {
            constant = (T)value;
        }

        public override void BindTo(ValueOutput source)
        {
            getter = () => (T)source.GetValue();
        }
    }

    /// <summary>A value output as the loader sees it.</summary>
    public abstract class ValueOutput : Port
    {
        public abstract object GetValue();
    }

    /// <summary>A value output: answers its handler.</summary>
    public class ValueOutput<T> : ValueOutput
    {
        public ValueHandler<T> getter;

        public override object GetValue()
        {
            return getter();
        }
    }
}

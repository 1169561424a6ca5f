// Stand-in for FlowCanvas FlowNode and FlowCanvas.Nodes FlowControlNode and EventNode (written from the game's calls).
using System.Collections.Generic;
using NodeCanvas.Framework;

namespace FlowCanvas
{
    /// <summary>A flow graph node: its constructor runs RegisterPorts, which fills the input and output ports by name.</summary>
    public abstract class FlowNode : Node
    {
        public readonly Dictionary<string, Port> inputPorts = new Dictionary<string, Port>();
        public readonly Dictionary<string, Port> outputPorts = new Dictionary<string, Port>();

        protected FlowNode()
        {
            RegisterPorts();
        }

        protected virtual void RegisterPorts()
        {
        }

        public FlowInput AddFlowInput(string name, FlowHandler pointer)
        {
            return AddPort(inputPorts, new FlowInput { parent = this, name = name, pointer = pointer });
        }

        public FlowOutput AddFlowOutput(string name)
        {
            return AddPort(outputPorts, new FlowOutput { parent = this, name = name });
        }

        public ValueInput<T> AddValueInput<T>(string name)
        {
            return AddPort(inputPorts, new ValueInput<T> { parent = this, name = name });
        }

        public ValueOutput<T> AddValueOutput<T>(string name, ValueHandler<T> getter)
        {
            return AddPort(outputPorts, new ValueOutput<T> { parent = this, name = name, getter = getter });
        }

        private static TPort AddPort<TPort>(Dictionary<string, Port> ports, TPort port) where TPort : Port
        {
            ports[port.name] = port;
            return port;
        }
    }
}

namespace FlowCanvas.Nodes
{
    /// <summary>A node that takes flow in and passes it on.</summary>
    public abstract class FlowControlNode : FlowNode
    {
    }

    /// <summary>A node that starts flow when something happens (it subscribes in OnGraphStarted).</summary>
    public abstract class EventNode : FlowNode
    {
    }
}

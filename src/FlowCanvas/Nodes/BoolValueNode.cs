/*
 * Passes a bool input through unchanged to an output port. The input is read only when a
 * downstream node pulls the output.
 */
using FlowCanvas;
using ParadoxNotion.Design;

namespace FlowCanvas.Nodes
{
	[ Name("Bool Value") ]
	[ Category("Custom/Utility") ]
	public class BoolValueNode : FlowControlNode
	{
		private ValueInput<bool> value;

		protected override void RegisterPorts()
		{
			value = AddValueInput<bool>("Value");
			AddValueOutput<bool>("Output", GetValue);
		}

		private bool GetValue()
		{
			return value.value;
		}
	}
}

/*
 * Passes a float input through unchanged to an output port, reading the input only when a
 * downstream node pulls the output.
 */
using FlowCanvas;
using ParadoxNotion.Design;

namespace FlowCanvas.Nodes
{
	[ Name("Float Value") ]
	[ Category("Custom/Utility") ]
	public class FloatValueNode : FlowControlNode
	{
		private ValueInput<float> floatValue;

		protected override void RegisterPorts()
		{
			floatValue = AddValueInput<float>("Value");
			AddValueOutput<float>("Output", GetValue);
		}

		private float GetValue()
		{
			return floatValue.value;
		}
	}
}

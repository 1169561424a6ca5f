/*
 * Routes an incoming flow to one of two flow outputs according to a bool input.
 */
using FlowCanvas;
using ParadoxNotion.Design;

namespace FlowCanvas.Nodes
{
	[ Name("Do if Bool True") ]
	[ Category("Custom/Actions") ]
	public class DoIfBoolTrue : FlowControlNode
	{
		private FlowOutput fTrueOut;
		private FlowOutput fFalseOut;

		private ValueInput<bool> condition;

		protected override void RegisterPorts()
		{
			AddFlowInput("In", Process);
			condition = AddValueInput<bool>("Condition");
			fTrueOut = AddFlowOutput("If True");
			fFalseOut = AddFlowOutput("If False");
		}

		/// <summary>
		/// The condition is pulled when the flow arrives, and the same Flow object continues down
		/// the chosen branch.
		/// </summary>
		private void Process(Flow f)
		{
			if (condition.value)
			{
				fTrueOut.Call(f);
			}
			else
			{
				fFalseOut.Call(f);
			}
		}
	}
}

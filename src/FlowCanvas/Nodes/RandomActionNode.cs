/*
 * Splits incoming flow randomly between Success and Failure.
 */
using FlowCanvas;
using ParadoxNotion.Design;
using UnityEngine;

namespace FlowCanvas.Nodes
{
	[ Name("Random Action") ]
	[ Category("Custom/Actions") ]
	public class RandomActionNode : FlowControlNode
	{
		private FlowOutput fOut;
		private FlowOutput fOutOther;
		
		private ValueInput<float> successPercent;


		protected override void RegisterPorts()
		{
			AddFlowInput("In", Process);

			successPercent = AddValueInput<float>("Success Percent");
			fOut = AddFlowOutput("Success");
			fOutOther = AddFlowOutput("Failure");
		}

		private void Process(Flow f)
		{
			// Random.value lies in 0..1, so the input acts as a fraction: 0.25 sends about a
			// quarter of flows to Success, and 0 or less sends every flow to Failure.
			if (Random.value < successPercent.value)
			{
				fOut.Call(f);
			}
			else
			{
				fOutOther.Call(f);
			}
		}
	}
}

/*
 * Copies research settings from its inputs onto the graph entity's ResearchComponent, then
 * continues the flow. The research type arrives as a string and is parsed into the ResearchType
 * enum; the other values are assigned as given.
 */
using System;
using FlowCanvas;
using ParadoxNotion.Design;

namespace FlowCanvas.Nodes
{
	[ Name("Set Research Properties") ]
	[ Category("Custom/Actions") ]
	public class SetResearchProperties : FlowControlNode
	{
		private FlowOutput fOut;
		
		private ValueInput<string> researchTypeStr;
		private ValueInput<string> researchTitle;
		private ValueInput<string> researchDescription;
		private ValueInput<string> researchCostId;
		private ValueInput<float> buffValue;
		private ValueInput<float> duration;

		protected override void RegisterPorts()
		{
			AddFlowInput("In", Process);
			researchTypeStr = AddValueInput<string>("Research Type");
			researchTitle = AddValueInput<string>("Research Title");
			researchDescription = AddValueInput<string>("Research Description");
			researchCostId = AddValueInput<string>("Research Cost Id");
			buffValue = AddValueInput<float>("Buff Value");
			duration = AddValueInput<float>("Research Duration Secs");
			fOut = AddFlowOutput("Out");
		}

		private void Process(Flow f)
		{
			// With no type string nothing is written, yet the output flow still fires below.
			if (null != researchTypeStr && null != researchTypeStr.value)
			{
				Entity entity = graphBlackboard.GetEntity();
				if (null != entity && entity.Has<ResearchComponent>())
				{
					// This Enum.Parse overload is case-sensitive and throws for a name not in
					// ResearchType. That stops the node before any field is set or Out is called.
					ResearchType researchType = (ResearchType)Enum.Parse(typeof(ResearchType), researchTypeStr.value);
					ResearchComponent researchComponent = entity.Get<ResearchComponent>();
					researchComponent.ResearchType = researchType;
					researchComponent.ResearchTime = duration.value;
					researchComponent.Title = researchTitle.value;
					researchComponent.Description = researchDescription.value;
					researchComponent.ResearchCostId = researchCostId.value;
					researchComponent.BuffValue = buffValue.value;
				}
			}
			// Reached on every path that does not throw, including when the entity lacks a
			// ResearchComponent.
			fOut.Call(f);
		}
	}
}

/*
 * Reports whether the graph's entity has finished its research, read from its ResearchComponent
 * each time the output is pulled.
 */
using FlowCanvas;
using ParadoxNotion.Design;
using UnityEngine;

namespace FlowCanvas.Nodes
{
	[ Name("Is Research Complete") ]
	[ Category("Custom/Queries") ]
	public class IsResearchCompleteNode : FlowControlNode
	{
		protected override void RegisterPorts()
		{
			AddValueOutput<bool>("Is Research Complete", GetValue);
		}

		private bool GetValue()
		{
			// Defaults to false when the entity is invalid or lacks a ResearchComponent.
			bool isComplete = false;
			Entity entity = graphBlackboard.GetEntity();
			if (EntityUtils.IsValid(entity) && entity.Has<ResearchComponent>())
			{
				isComplete = entity.Get<ResearchComponent>().HasResearched;
			}
			return isComplete;
		}
	}
}

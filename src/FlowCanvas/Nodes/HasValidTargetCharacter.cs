/*
 * Reports whether the graph's entity currently has a target that is valid and is a character.
 */
using FlowCanvas;
using ParadoxNotion.Design;
using UnityEngine;

namespace FlowCanvas.Nodes
{
	[ Name("Has Valid Target Character") ]
	[ Category("Custom/Queries") ]
	public class HasValidTargetCharacter : FlowControlNode
	{
		protected override void RegisterPorts()
		{
			AddValueOutput<bool>("Has Valid Target", GetValue);
		}

		/// <summary>
		/// Starts false and becomes true only when the entity is valid, owns a TargetComponent, and
		/// its target passes all three checks. A missing component yields false.
		/// </summary>
		private bool GetValue()
		{
			bool isValid = false;
			Entity entity = graphBlackboard.GetEntity();
			if (EntityUtils.IsValid(entity) && entity.Has<TargetComponent>())
			{
				TargetComponent targetComponent = entity.Get<TargetComponent>();
				isValid = targetComponent.IsTargetValid() && EntityUtils.IsValid(targetComponent.Target) && EntityUtils.IsCharacter(targetComponent.Target);
			}
			return isValid;
		}
	}
}

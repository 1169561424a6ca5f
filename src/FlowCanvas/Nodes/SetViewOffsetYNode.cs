/*
 * Tweens the local Y position of an entity's asset child to a given offset over a duration, then
 * continues the flow.
 */
using FlowCanvas;
using ParadoxNotion.Design;
using UnityEngine;
using DG.Tweening;

namespace FlowCanvas.Nodes
{
	[ Name("Set View Offset Y") ]
	[ Category("Custom/Actions") ]
	public class SetViewOffsetYNode : FlowControlNode
	{
		private FlowOutput fOut;

		private ValueInput<Entity> entity;
		private ValueInput<float> offsetY;
		private ValueInput<float> duration;


		protected override void RegisterPorts()
		{
			AddFlowInput("In", Process);

			entity = AddValueInput<Entity>("Entity");
			offsetY = AddValueInput<float>("Offset Y");
			duration = AddValueInput<float>("Duration Secs");
			fOut = AddFlowOutput("Out");
		}

		private void Process(Flow f)
		{
			if (null != entity && null != entity.value)
			{
				// The child is found by the Constants.ASSET name under the entity's game object;
				// without it nothing moves.
				GameObject assetGO = Utils.FindGameObject(entity.value.GO, Constants.ASSET);
				if (null != assetGO)
				{
					assetGO.transform.DOLocalMoveY(offsetY.value, duration.value);
				}
			}

			// Out fires at once, not when the tween finishes.
			fOut.Call(f);
		}
	}
}

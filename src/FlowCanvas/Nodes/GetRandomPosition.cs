/*
 * Supplies a random position as a value output, computed afresh each time a downstream node pulls
 * it.
 */
using FlowCanvas;
using ParadoxNotion.Design;
using UnityEngine;

namespace FlowCanvas.Nodes
{
	[ Name("Get Random Position") ]
	[ Category("Custom/Utility") ]
	public class GetRandomPosition : FlowControlNode
	{
		private ValueInput<Vector3> basePosition;
		private ValueInput<float> minDistance;
		private ValueInput<float> maxDistance;

		protected override void RegisterPorts()
		{
			basePosition = AddValueInput<Vector3>("Base");
			minDistance = AddValueInput<float>("Min Distance");
			maxDistance = AddValueInput<float>("Max Distance");

			AddValueOutput<Vector3>("Position", GetPosition);
		}

		/// <summary>
		/// The centre is the position of the graph's own entity from the blackboard, and the
		/// minimum and maximum distances come from the inputs.
		/// </summary>
		private Vector3 GetPosition()
		{
			Entity entity = graphBlackboard.GetEntity();

			return Utils.GetRandomPosition(minDistance.value, maxDistance.value, entity.Position);
		}
	}
}

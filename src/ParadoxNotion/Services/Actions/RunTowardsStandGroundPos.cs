using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace ParadoxNotion.Services.Actions
{
	[ Category("Custom/Actions") ]
	public class RunTowardsStandGroundPos : ActionTask
	{
		protected override void OnExecute()
		{
			Entity owner = blackboard.GetEntity();
			if (!EntityUtils.IsValid(owner))
			{
				EndAction(false);
				return;
			}

			Vector3 standGroundPos = owner.Get<StanceComponent>().StandGroundPosition;

			MoveComponent movComponent = owner.Get<MoveComponent>();
			// If we're moving to somewhere not equal the destination && the stand ground position is far away
			if (!Utils.IsEqual(standGroundPos, movComponent.Destination) && !EntityUtils.IsPositionTooClose(owner, standGroundPos, 4f))
			{
				movComponent.StartMovingTo(standGroundPos);
			}

			EndAction(true);
		}
	}
}

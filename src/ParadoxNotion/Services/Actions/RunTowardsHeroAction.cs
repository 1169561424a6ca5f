using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace ParadoxNotion.Services.Actions
{
	[ Category("Custom/Actions") ]
	public class RunTowardsHeroAction : ActionTask
	{
		private float nextValidTimestamp;

		protected override void OnExecute()
		{
			Entity owner = blackboard.GetEntity();
			if (!EntityUtils.IsValid(owner))
			{
				EndAction(false);
				return;
			}

			MoveComponent movComponent = owner.Get<MoveComponent>();
			// While still moving inside the 1 s window, a new path is not requested.
			if (nextValidTimestamp > Time.time && movComponent.IsMoving)
			{
				EndAction(true);
				return;
			}

			Entity petOwnerOrTeamLeader = EntityUtils.GetPetOwnerOrTeamLeader(owner);
			Vector3 heroPos = !EntityUtils.IsValid(petOwnerOrTeamLeader) ? owner.Position : petOwnerOrTeamLeader.Position;

			// The third argument is a squared distance: FOLLOW_DISTANCE_SQR means within 7 units
			// counts as close enough. With no leader the own position is used, which is always too
			// close, so nothing moves.
			if (!Utils.IsEqual(heroPos, movComponent.Destination) && !EntityUtils.IsPositionTooClose(owner, heroPos, StanceComponent.FOLLOW_DISTANCE_SQR))
			{
				// The jitter keeps several followers from stacking on one point.
				heroPos = Utils.RandomizePosition(heroPos, 3f);
				movComponent.StartMovingTo(heroPos);
				nextValidTimestamp = Time.time + 1f;
			}

			EndAction(true);
		}
	}
}

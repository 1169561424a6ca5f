using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace ParadoxNotion.Services.Actions
{
	[ Category("Custom/Actions") ]
	public class RunTowardsTargetAction : ActionTask
	{
		public bool isManualTarget;

		private float nextValidTimestamp;

		protected override void OnExecute()
		{
			Entity owner = blackboard.GetEntity();

			if (!EntityUtils.IsValid(owner))
			{
				EndAction(false);
				return;
			}

			// The flag chooses which target must be valid. An invalid one fails the action instead
			// of moving.
			if ((isManualTarget && !owner.Get<TargetComponent>().IsManualTargetValid()) ||
				(!isManualTarget && !owner.Get<TargetComponent>().IsTargetValid()))
			{
				EndAction(false);
				return;
			}

			MoveComponent movComponent = owner.Get<MoveComponent>();
			if (nextValidTimestamp > Time.time && movComponent.IsMoving)
			{
				EndAction(true); // Throttle move calls
				return;
			}

			// Squared tolerance of 1, meaning the destination is kept while it lies within 1 unit
			// of the target.
			float tooFarAwayDist = 1f * 1f;
			Vector3 targetPos = !isManualTarget ?
				owner.Get<TargetComponent>().Target.Position :
				owner.Get<TargetComponent>().ManualTarget.Position;

			// Only call StartMovingTo if the target position differs from the current destination.
			if (!Utils.IsEqual(targetPos, movComponent.Destination, tooFarAwayDist))
			{
				movComponent.StartMovingTo(Utils.RandomizePosition(targetPos, 0.5f));

				// Make sure to update nextValidTimestamp only when we actually are allowed to call and pass target position into `StartMovingTo`.
				nextValidTimestamp = Time.time + 1f;
			}

			EndAction(true);
		}
	}
}

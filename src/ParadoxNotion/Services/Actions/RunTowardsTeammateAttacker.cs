/*
 * Sends the entity running at whoever is attacking a teammate in danger and records that attacker
 * as its target. It fails when the entity or attacker is invalid. A one-second timestamp keeps an
 * ongoing run from being re-planned.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace ParadoxNotion.Services.Actions {
	[Category("Custom/Actions")]
	public class RunTowardsTeammateAttacker : ActionTask {
		private float nextValidTimestamp;

		protected override void OnExecute() {
			var entity = blackboard.GetEntity ();
			if (!EntityUtils.IsValid(entity)) {
				EndAction (false);
				return;
			}

			var moveComponent = entity.Get<MoveComponent>();
			// Within a second of the last new run, and while still moving, the current run is kept
			// and the action succeeds without searching again.
			if (nextValidTimestamp > Time.time && moveComponent.IsMoving) {
				// current run is still valid...
				EndAction(true);
				return;
			}

			Entity teammate;
			Entity attacker;
			if (EntityUtils.TryGetTeammateInDanger(entity, out teammate, out attacker) && EntityUtils.IsValid(attacker)) {
				var destination = attacker.Position;
				entity.Get<TargetComponent>().SetAttacker(attacker);
				// A new move goes out only when IsEqual, given 1.0f, says the attacker's position
				// differs from the current destination; the target is jittered by 0.5f.
				if(!Utils.IsEqual(destination, moveComponent.Destination, 1.0f)) {
					moveComponent.StartMovingTo(Utils.RandomizePosition(destination, 0.5f));
					nextValidTimestamp = Time.time + 1.0f;
				}
			} else {
				EndAction(false);
				return;
			}

			EndAction(true);
		}
	}
}

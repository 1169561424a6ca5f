/*
 * Turns the owner on the horizontal plane toward a valid target in weapon range, running every
 * frame until it faces that target. Ends with success once facing, and with failure when the owner
 * or target stops qualifying.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace ParadoxNotion.Services.Actions
{
	[ Category("Custom/Actions") ]
	public class RotateTowardsTargetAction : ActionTask
	{
		protected override void OnExecute()
		{
			Rotate();
		}

		protected override void OnUpdate()
		{
			Rotate();
		}

		private void Rotate()
		{
			Entity owner = blackboard.GetEntity();
			if (false == EntityUtils.IsValid(owner))
			{
				EndAction(false);
				return;
			}

			Entity target = null;
			if (EntityUtils.GetValidTarget(owner, ref target) && EntityUtils.IsTargetInWeaponRange(owner, target))
			{
				if (false == EntityUtils.IsTargetValid(owner))
				{
					EndAction(false);
					return;
				}

				if (EntityUtils.IsTargetInFront(owner, target.Position))
				{
					EndAction(true);
					return;
				}

				Vector3 dir = (target.Position - owner.Position).normalized;
				// Zeroing y keeps the turn horizontal, so the owner never tilts toward a higher or
				// lower target.
				dir.y = 0;

				Quaternion quatTowards = Quaternion.LookRotation(dir, Vector3.up);
				// The step is 1800/2.5 = 720 degrees per second, about 12 degrees per frame at 60
				// frames per second.
				owner.GO.transform.rotation = Quaternion.RotateTowards(owner.GO.transform.rotation, quatTowards, 1800.0f/2.5f * Time.deltaTime);

				if (EntityUtils.IsTargetInFront(owner, target.Position))
				{
					EndAction(true);
					return;
				}

			}
			else
			{
				EndAction(false);
			}
		}
	}
}

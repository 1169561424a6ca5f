/*
 * Spawns a projectile entity from an id and launches it from the graph entity toward its target,
 * or straight ahead when there is none. ShootProjectile picks a start point, creates the
 * projectile, and sets its path, shooter and power. It then sends an attack event; the node has no
 * flow output.
 */
using FlowCanvas;
using ParadoxNotion.Design;
using UnityEngine;

namespace FlowCanvas.Nodes
{
	[ Name("Shoot Projectile Independent") ]
	[ Category("Custom/Actions")]
	[ Description("Shoot Projectile") ]
	public class ShootProjectileIndependentNode : FlowControlNode
	{
		private ValueInput<string> projectileId;

		private ValueInput<Vector3> offsetPos;
		private ValueInput<bool> useOwnerOrTargetAsStartPos;

		/// <summary>
		/// Cached after the first successful search. While it is null, the search for "locator_gun"
		/// repeats on each shot.
		/// </summary>
		private GameObject gunLocator;


		protected override void RegisterPorts()
		{
			projectileId = AddValueInput<string>("Projectile Id");
			offsetPos = AddValueInput<Vector3>("Offset Pos");
			useOwnerOrTargetAsStartPos = AddValueInput<bool>("Use Owner or Target As Start Pos");

			AddFlowInput("In", DoAction);
		}

		private void DoAction(Flow f)
		{
			if (null != projectileId && false == string.IsNullOrEmpty(projectileId.value))
			{
				Entity entity = graphBlackboard.GetEntity();
				if (EntityUtils.IsValid(entity))
				{
					ShootProjectile();
				}
			}
		}

		private void ShootProjectile()
		{
			Entity entity = graphBlackboard.GetEntity();

			Entity target = entity.Get<TargetComponent>().Target;
			bool hasTarget = null != target && null != target.GO;

			// Find gun locator if we haven't
			if (null == gunLocator)
			{
				gunLocator = Utils.FindGameObject(entity.GO, "locator_gun");
			}
			// With the flag set, or with no target, the start is the shooter's position; otherwise
			// it is the target's. The offset is then added, but a found gun locator replaces the
			// whole result.
			Vector3 weaponPos = (useOwnerOrTargetAsStartPos.value || !hasTarget) ? entity.GO.transform.position : entity.Get<TargetComponent>().Target.Position;
			weaponPos += offsetPos.value;

			if (null != gunLocator)
			{
				weaponPos = gunLocator.transform.position;
			}

			// Create projectile entity.
			Entity projectileEntity = EntityFactory.CreateEntity(projectileId.value, EntityType.Projectile, TeamID.Neutral, weaponPos, Quaternion.identity);
			// Without a target the projectile aims 20 units along the shooter's forward axis; with
			// one it aims one unit above the target. The last argument is triple AttackPower, so
			// 10 becomes 30.
			EntityProjectileFactory.SetExtraParams(projectileEntity,
													weaponPos,
													!hasTarget ? entity.Position + entity.GO.transform.forward * 20f : target.Position + Vector3.up,
													target,
													entity,
													entity.Get<WeaponComponent>().AttackPower * 3f
												  );

			Context.Me.EventManager.SendEvent(EventId.EntityPerformedAttack, entity);
		}
	}
}

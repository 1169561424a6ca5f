/*
 * Asks the graph entity's weapon component to shoot the projectile named by the input.
 */
using FlowCanvas;
using ParadoxNotion.Design;
using UnityEngine;

namespace FlowCanvas.Nodes
{
	[ Name("Shoot Projectile") ]
	[ Category("Custom/Actions")]
	[ Description("Shoot Projectile") ]
	public class ShootProjectileNode : FlowControlNode
	{
		private ValueInput<string> projectileId;

		protected override void RegisterPorts()
		{
			projectileId = AddValueInput<string>("Projectile Id");
			AddFlowInput("In", DoAction);
		}

		/// <summary>
		/// Empty ids and invalid entities do nothing. With no flow output, the graph does not
		/// continue past this node.
		/// </summary>
		private void DoAction(Flow f)
		{
			if (null != projectileId && false == string.IsNullOrEmpty(projectileId.value))
			{
				Entity entity = graphBlackboard.GetEntity();
				if (EntityUtils.IsValid(entity))
				{
					entity.Get<WeaponComponent>().ShootProjectile(projectileId.value);
				}
			}
		}
	}
}

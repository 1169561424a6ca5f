/*
 * Builds the given building at an available site when the player can pay for it, then ends the
 * task successfully whatever the outcome.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ParadoxNotion.Services.Actions
{
	[ Category("Custom/Actions") ]
	public class CreateBuildingNodeAction : ActionTask
	{
		public BBParameter<string> buildingId;

		protected override void OnExecute()
		{
			if (false == string.IsNullOrEmpty(buildingId.value))
			{
				PlayerContext playerContext = blackboard.GetVariable<PlayerContext>(Constants.VAR_PLAYER_CONTEXT).value;

				BuildingManager buildingManager = playerContext.BuildingManager;
				EntityVO entityVO = BaseVO.GetVO<EntityVO>(buildingId.value);
				// An unknown id, or one with no cost id, builds nothing. Affordability is checked
				// before creating, and the cost is consumed afterwards against the new building.
				if (null != entityVO && false == string.IsNullOrEmpty(entityVO.CostId))
				{
					if (playerContext.ResourceManager.IsCostAffordable(entityVO.CostId))
					{
						Entity entity = buildingManager.CreateBuildingAtAvailableSite(buildingId.value);
						playerContext.ResourceManager.TryConsumingCost(entityVO.CostId, entity);
					}
				}
			}

			EndAction(true);
		}
	}
}

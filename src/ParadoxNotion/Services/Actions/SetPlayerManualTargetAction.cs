/*
 * Points the player's manual target at the friendly town center when both exist, and always ends
 * successfully.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ParadoxNotion.Services.Actions
{
	[ Category("Custom/Actions") ]
	public class SetPlayerManualTargetAction : ActionTask
	{
		protected override void OnExecute()
		{
			PlayerContext playerContext = blackboard.GetVariable<PlayerContext>(Constants.VAR_PLAYER_CONTEXT).value;

			PlayerManager playerManager = playerContext.PlayerManager;
			if (EntityUtils.IsValid(playerManager.Player))
			{
				List<Entity> entityList = Context.Me.TeamManager.GetTeam(TeamID.Friendly).EntityList;
				Entity towncenter = null;
				// Takes the first valid friendly entity whose building type is TownCenter; any
				// later ones are ignored.
				for (int i = 0; i < entityList.Count; i++)
				{
					Entity current = entityList[i];
					if (EntityUtils.IsValid(current))
					{
						if (current.Has<BuildingComponent>() && current.Get<BuildingComponent>().BuildingType == BuildingType.TownCenter)
						{
							towncenter = current;
							break;
						}
					}
				}

				if (EntityUtils.IsValid(towncenter))
				{
					// The returned bool is not used, so the task ends successfully even when the
					// target is not set.
					if (EntityUtils.TrySetManualTargetIfValid(playerManager.Player, towncenter))
					{
					}
				}
			}

			EndAction(true);
		}
	}
}

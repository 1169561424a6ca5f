/*
 * Spawns a character for the player's team near its village base when the player can afford it,
 * then always ends successfully.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace ParadoxNotion.Services.Actions
{
	[ Category("Custom/Actions") ]
	public class SpawnCharacterAction : ActionTask
	{
		public BBParameter<string> characterId;

		protected override void OnExecute()
		{
			if (false == string.IsNullOrEmpty(characterId.value))
			{
				PlayerContext playerContext = blackboard.GetVariable<PlayerContext>(Constants.VAR_PLAYER_CONTEXT).value;

				EntityVO entityVO = BaseVO.GetVO<EntityVO>(characterId.value);
				// Ids with no data or no cost id spawn nothing.
				if (null != entityVO && false == string.IsNullOrEmpty(entityVO.CostId))
				{
					if (playerContext.ResourceManager.IsCostAffordable(entityVO.CostId))
					{
						Vector3 spawnPos = Context.Me.GameplayManager.GameModeObject.GetVillageBasePos(playerContext.TeamId);
						// The base position is passed through Utils.RandomizePosition with 3f. The
						// cost is charged only after the spawn, against the new character.
						spawnPos = Utils.RandomizePosition(spawnPos, 3f);
						Entity entity = Context.Me.SpawnManager.SpawnCharacter(characterId.value, spawnPos, playerContext.TeamId);
						playerContext.ResourceManager.TryConsumingCost(entityVO.CostId, entity);
					}
				}

			}

			EndAction(true);
		}
	}
}

/// <summary>
/// Ends the match when the last active member of a team dies. On a character's death it takes the
/// enemy or friendly entity list and scans it for any active entity. If none remain, it calls
/// EndGame with true when the enemies were wiped out and false when the friendly side was. Deaths
/// of non-characters or of other teams are ignored. A new game spawns three enemies diagonally from
/// (-30, 0, -30).
/// </summary>
public class GameModeBattleFormation : GameModeObject
{
    public GameModeBattleFormation() : base(GameMode.BattleFormation) { }

	public override void HandleEntityDeath(Entity entity)
	{
		// Determine win by last character death
		if (entity.IsCharacter())
		{
			System.Collections.Generic.List<Entity> teamEntityList = null;
			if (entity.TeamId == TeamID.Enemy)
			{
				teamEntityList = Context.Me.TeamManager.GetTeam(TeamID.Enemy).EntityList;
			}
			else if (entity.TeamId == TeamID.Friendly)
			{
				teamEntityList = Context.Me.TeamManager.GetTeam(TeamID.Friendly).EntityList;
			}

			if (teamEntityList != null)
			{
				bool teamIsDead = true;
				for (int i = 0; i < teamEntityList.Count; i++)
				{
					if (teamEntityList[i].IsActive)
					{
						teamIsDead = false;
						break;
					}
				}

				if (teamIsDead)
				{
					EndGame(entity.TeamId == TeamID.Enemy);
				}
			}
		}
	}

	public override bool CanReviveFailedGame()
	{
		return false;
	}

	public override bool ShouldSpawnEnemiesAtNight()
	{
		return false;
	}

	public override void HandleNewGameStarted()
	{
		Context.Me.SpawnManager.SpawnCharacter("charEnemyWithLargeVisionRange", new UnityEngine.Vector3(-30, 0, -30), TeamID.Enemy);
		Context.Me.SpawnManager.SpawnCharacter("charEnemyWithLargeVisionRange", new UnityEngine.Vector3(-32, 0, -32), TeamID.Enemy);
		Context.Me.SpawnManager.SpawnCharacter("charEnemyWithLargeVisionRange", new UnityEngine.Vector3(-34, 0, -34), TeamID.Enemy);
	}
}

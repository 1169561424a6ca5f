/*
 * Campaign mode with fixed rules: a new game spawns four enemy pirate captains clustered near (15,
 * 0, 15), while the per-frame update and the game-over handler do nothing.
 */
using UnityEngine;

public class GameModeCampaign : GameModeObject
{
    public GameModeCampaign() : base(GameMode.Campaign) { }

	public override void DoUpdate(float dt)
	{
	}

	public override void HandleGameOver()
	{

	}

	public override bool ShouldSpawnMob()
	{
		return false;
	}

	public override void HandleNewGameStarted()
	{
		Context.Me.SpawnManager.SpawnCharacter("charPirateCaptain", new Vector3(15, 0, 15), TeamID.Enemy);
		Context.Me.SpawnManager.SpawnCharacter("charPirateCaptain", new Vector3(16, 0, 15), TeamID.Enemy);
		Context.Me.SpawnManager.SpawnCharacter("charPirateCaptain", new Vector3(15, 0, 16), TeamID.Enemy);
		Context.Me.SpawnManager.SpawnCharacter("charPirateCaptain", new Vector3(14, 0, 14), TeamID.Enemy);
	}

    /// <summary>
    /// Of the flags from here on, only the score display is on; night enemies, building sites,
    /// population limits, days, winning, classic rules, villager training and revival are all off.
    /// </summary>
    public override bool ShouldSpawnEnemiesAtNight()
    {
        return false;
    }

    public override bool ShouldShowBuildingSites()
    {
        return false;
    }

    public override bool HasLimitedPopulationSpace()
    {
        return false;
    }

    public override bool ShouldShowScore()
    {
        return true;
    }

    public override bool ShouldShowDays()
    {
        return false;
    }

    public override bool IsWinnableGameMode()
    {
        return false;
    }

    public override bool IsGameModeClassicGameplay()
    {
        return false;
    }

    public override bool CanTrainVillagers()
    {
        return false;
    }

    public override bool CanReviveFailedGame()
    {
        return false;
    }

    /// <summary>
    /// Every resource type starts at 20.
    /// </summary>
    public override int GetResourceInitial(ResourceType resourceType)
    {
        return 20;
    }
}

/*
 * Wins the game when the final ship is built, ignoring the event while no game is active; the ship
 * is also displayed.
 */
using UnityEngine;

public class GameModeBuildShip : GameModeObject
{
    public GameModeBuildShip() : base(GameMode.BuildShip) { }

	public override void RegisterEvents()
	{
		ObserveEvent(EventId.FinalShipBuilt);
	}

	public override void OnEvent(EventId eventId, GameEvent args)
	{
		switch (eventId)
		{
			case EventId.FinalShipBuilt:
			{
				if (!Context.Me.IsGameActive)
				{
					return;
				}

				EndGame(true);
			}
			break;
		}
	}

    public override bool ShouldDisplayShip()
    {
        return true;
    }
}

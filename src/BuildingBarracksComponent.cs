/*
 * Counts frame time and, each time it reaches 30 seconds, sends WarriorNeeded for its building
 * entity and restarts the count.
 */
using UnityEngine;

public class BuildingBarracksComponent : EntityComponentBase
{
	float warriorRespawnTimer = 0;

	float WARRIOR_RESPAWN_DELAY = 30;

	#region Main Methods

	public override void Initialize()
	{
		base.Initialize();
	}

	public override void DoUpdate(float dt)
	{
		base.DoUpdate (dt);
		// Count up
		if (warriorRespawnTimer < WARRIOR_RESPAWN_DELAY)
		{
			warriorRespawnTimer += dt;
			// Request warrior when ready
			if (warriorRespawnTimer >= WARRIOR_RESPAWN_DELAY)
			{
				// Time beyond the delay is dropped. For example, 29.99 plus a 0.02 frame restarts
				// at 0, not at 0.01.
				warriorRespawnTimer = 0;
				Context.Me.EventManager.SendEvent(EventId.WarriorNeeded, Entity);
			}
		}
	}

	#endregion
}

/*
 * Keeps one pet alive next to its owner entity. A pet is spawned when the owner finishes
 * initialization. While no valid pet exists, DoUpdate counts up and spawns a replacement every ten
 * seconds. SetPetId must supply a non-empty id first, since SpawnPet does nothing without one.
 */
using UnityEngine;

public class PetOwnerComponent : EntityComponentBase
{
	private const float RESPAWN_TIME = 10f;
	private const float INITIAL_SPAWN_TIME = 10f;

	private float initialSpawnTimer;
	private float respawnTimer;
	public string PetId
	{
		get;
		private set;
	}

	public Entity PetEntity
	{
		get;
		private set;
	}

	public override void Initialize()
	{
		this.PetEntity = null;
		this.initialSpawnTimer = 0f;
		this.respawnTimer = 0f;
	}

	public override void RegisterEvents()
	{
		this.ObserveEvent (EventId.EntityInitialized);
		ObserveEvent (EventId.EntityDied);
	}

	public override void OnEvent(EventId eventId, GameEvent args)
	{
		switch (eventId)
		{
			case EventId.EntityInitialized:
				// Spawns only when there is no valid pet yet, so re-initialization does not create
				// a second one.
				if (args.Entity != null && args.Entity == Entity && !EntityUtils.IsValid(PetEntity))
				{
					SpawnPet();
				}
				break;
			case EventId.EntityDied:
				if (args.Entity != null && args.Entity == Entity)
				{
					// The owner's death only drops the reference; the pet's PetFollowerComponent
					// kills the pet itself.
					PetEntity = null;
				}
				else if (args.Entity != null && args.Entity == PetEntity) // my pet died
				{
					PetEntity = null;					
				}

				break;
		}
	}

	public override void DoUpdate(float dt)
	{
		if (!EntityUtils.IsValid(PetEntity))
		{
			respawnTimer += dt;
			if (respawnTimer >= RESPAWN_TIME)
			{
				SpawnPet();
				respawnTimer = 0f;
			}
		}
	}

	private void SpawnPet()
	{
		if (!string.IsNullOrEmpty(PetId))
		{
			Vector3 pos = Utils.GetRandomPosition(1f, 3f, Entity.Position);
			PetEntity = Context.Me.SpawnManager.SpawnCharacter(PetId, pos, Entity.TeamId);
			// Linking the owner lets the pet's follower component kill it when the owner dies.
			PetEntity.Get<PetFollowerComponent>().SetOwner(Entity);
			PetEntity.Get<StanceComponent>().SetStance(StanceType.FollowTeamLeader);

		}
	}

	public void SetPetId(string petId)
	{
		this.PetId = petId;
	}
}

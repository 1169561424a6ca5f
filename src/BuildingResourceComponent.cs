/*
 * Tracks a building's resource type, whether it is storage or a collection site, its remaining
 * stock and the one villager working it. SetWorker binds a villager by pointing its
 * CharacterResourceComponent back at this building, and HasWorker checks that the link still
 * holds. A resource site without a valid worker sends WorkerVillagerNeeded from DoUpdate every 2
 * seconds. CollectResource gives out one unit per call, and an emptied site dies when its worker
 * next deposits.
 */
using UnityEngine;

public class BuildingResourceComponent : EntityComponentBase
{
	#region Members

	public ResourceType ResourceType { get; private set; }

	public bool IsStorage { get; private set;  }

	public Entity Worker { get; private set; }

	public int ResourceMaxAmount { get; private set; }
	public int ResourceCurrentAmount { get; private set; }

	float workerRespawnTimer;
	const float WORKER_RESPAWN_DELAY = 2f;

	#endregion

	#region Main Methods

	public BuildingResourceComponent()
	{
		ResourceType = ResourceType.Nothing;
	}

	public override void Initialize()
	{
		base.Initialize();
		Worker = null;
		// Refills to ResourceMaxAmount, so SetResourceAmount before Initialize decides the
		// starting stock.
		ResourceCurrentAmount = ResourceMaxAmount;
	}

	public override void RegisterEvents()
	{
		base.RegisterEvents();
		Context.Me.EventManager.RegisterObserver(EventId.ResourceDeposited, OnEvent);
		ObserveEvent(EventId.EntityDied);
	}

	public override void OnEvent(EventId eventId, GameEvent args)
	{
		switch (eventId)
		{
			case EventId.ResourceDeposited:
				// The site dies only on a deposit by its own worker after the stock has reached 0.
				if (args.Entity != null && args.Entity == Worker && (ResourceCurrentAmount <= 0))
				{
					Entity.Get<HealthComponent>().Die();
				}
				break;
			case EventId.EntityDied:
				if (args.Entity != null && args.Entity == Worker)
				{
					Worker = null;
				}
				break;
		}
    }

	public void SetResourceType(ResourceType type, bool isStorage)
	{
		ResourceType = type;
		IsStorage = isStorage;
	}

	public void SetResourceAmount(int resourceAmount)
	{
		ResourceMaxAmount = resourceAmount;
		ResourceCurrentAmount = ResourceMaxAmount;
	}

	public int CollectResource()
	{
		if (ResourceCurrentAmount > 0)
		{
			float oldRatio = (float)ResourceCurrentAmount / (float)ResourceMaxAmount;
			ResourceCurrentAmount -= 1;
			float newRatio = (float)ResourceCurrentAmount / (float)ResourceMaxAmount;
			// Fires only on the unit that crosses half. For example, with a max of 10, going from
			// 6 to 5 gives ratios 0.6 then 0.5.
			if (oldRatio > 0.5f && newRatio <= 0.5f)
			{
				Context.Me.EventManager.SendEvent(EventId.ResourceCollectedHalfCapacity, Entity);
			}
			return 1;
		}

		return 0;
	}

	public bool IsResourceSiteBuilding()
	{
		return ResourceType != ResourceType.Nothing && IsStorage == false;
	}

	public void SetWorker(Entity worker)
	{
		// The previous worker is set idle before the new villager is bound. Passing null just
		// releases the site.
		if (HasWorker())
		{
			EntityUtils.SetVillagerIdle(Worker);
			Worker = null;
		}

		if (worker != null)
		{
			CharacterResourceComponent characterResourceComponent = worker.Get<CharacterResourceComponent>();
			characterResourceComponent.SetResourceType(ResourceType);
			characterResourceComponent.SetResourceSiteEntity(Entity);
		}

		Worker = worker;
	}

	public bool HasWorker()
	{
		// A worker counts only while it is alive and its ResourceSiteEntity is still this
		// building, so a villager sent elsewhere frees the site.
		return EntityUtils.IsValidAndAlive(Worker) &&
						   Worker.Has<CharacterResourceComponent>() &&
						   Worker.Get<CharacterResourceComponent>().ResourceSiteEntity == Entity;
	}

	public override void DoUpdate(float dt)
	{
		base.DoUpdate(dt);

		if (HasWorker() == false && IsResourceSiteBuilding())
		{
			// The timer starts at 0, so the first request goes out on the first update without a
			// worker.
			workerRespawnTimer -= dt;
			if (workerRespawnTimer <= 0)
			{
				workerRespawnTimer = WORKER_RESPAWN_DELAY;
				Context.Me.EventManager.SendEvent(EventId.WorkerVillagerNeeded, Entity);
			}
		}
	}

	#endregion
}

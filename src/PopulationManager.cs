using UnityEngine;

public class PopulationManager : ManagerBase
{
	public TeamID TeamId { get; private set; }
	public PlayerContext PlayerContext { get; private set; }
	public int Population { get; private set; }
	public int PopulationMax { get; private set; }
	private const int MIN_POPULATION = 5;
	private const int MAX_GAME_POPULATION = 200;
	// The houses' whole capacity, kept unclamped so that a house lost above the game maximum
	// takes away only its own share.
	private int populationCapacity;

	public void Setup(TeamID teamId, PlayerContext playerContext)
	{
		TeamId = teamId;
		PlayerContext = playerContext;
	}

	public override void RegisterEvents()
	{
		Context.Me.EventManager.RegisterObserver(EventId.EntityInitialized, OnEvent);
		Context.Me.EventManager.RegisterObserver(EventId.EntityDied, OnEvent);

		Destroy();
	}

	public override void Destroy()
	{
		Population = 0;
		PopulationMax = populationCapacity = MIN_POPULATION;
		UpdatePopulation(0);
	}

	public override void OnEvent(EventId eventId, GameEvent args)
	{
		int changeValue = 0;
		Entity entity = null;

		switch (eventId)
		{
			case EventId.EntityDied:
				entity = args.Entity;

				if (entity.TeamId == TeamId)
				{
					if (entity.Has<BuildingComponent>())
					{
						// remove max population if house is destroyed
						if (entity.Get<BuildingComponent>().BuildingType == BuildingType.House)
						{
							int change = entity.Get<BuildingComponent>().DataVO.PopulationCapacity;
							populationCapacity -= change;
							ClampPopulationMax();
							UpdatePopulation(0);
						}
					}
					else if (entity.Has<CharacterComponent>())
					{
						// if entity of the same team dies, reduce population by its pop space
						EntityVO entityRow = entity.Get<CharacterComponent>().CharacterRow;
						changeValue = entityRow.PopulationSpace;
						UpdatePopulation(-changeValue);
					}
				}
				break;
			case EventId.EntityInitialized:
				entity = args.Entity;

				if (entity.TeamId == TeamId)
				{
					if (entity.Has<BuildingComponent>())
					{
						// increase max population if a new house is built
						if (entity.Get<BuildingComponent>().BuildingType == BuildingType.House)
						{
							int change = entity.Get<BuildingComponent>().DataVO.PopulationCapacity;
							populationCapacity += change;
							ClampPopulationMax();
							UpdatePopulation(0);
						}
					}
					else if (entity.Has<CharacterComponent>())
					{
						// if entity of the same team spawns, increase population by its pop space
						EntityVO entityRow = entity.Get<CharacterComponent>().CharacterRow;
						changeValue = entityRow.PopulationSpace;
						UpdatePopulation(changeValue);
					}
				}
				break;
		}
	}

	private void ClampPopulationMax()
	{
		PopulationMax = Mathf.Clamp(populationCapacity, MIN_POPULATION, MAX_GAME_POPULATION);
	}

	private void UpdatePopulation(int delta)
	{
		Population += delta;
		Population = Mathf.Max(Population, 0); 

		if (TeamId == TeamID.Friendly)
		{
			Context.Me.EventManager.SendEvent(EventId.PopulationValueChanged, Population);
		}
	}

	public bool HasSpace(bool showNotif = false)
	{
		bool limitedSpaceMode = Context.Me.GameplayManager.GameModeObject.HasLimitedPopulationSpace();

		if (!limitedSpaceMode)
		{
			return true;
		}

		bool result = Population < PopulationMax;

		if (TeamId == TeamID.Friendly && !result)
		{
			if (showNotif)
			{
#if !DEBUGZ
				Context.Me.EventManager.SendEvent(EventId.PopulationLimitReached);
#endif
			}
		}

		return result;
	}
}

/*
 * Holds a building's type, data row, targetable flag and grid cell. Row and Col stay at -1 until
 * SetGridPosition is called. When ResearchBuildingHitPointsCompleted arrives, a valid friendly
 * building sets its health from its base data plus the global research bonus.
 */
using UnityEngine;

public class BuildingComponent : EntityComponentBase
{
	#region Member Variables

	public BuildingType BuildingType { get; private set; }

	public EntityVO DataVO { get; set; }

    public bool IsTargetable { get; set; }

    public int Row { get; private set; }
    public int Col { get; private set; }

    #endregion

    #region Main Functions

    public BuildingComponent()
    {
        Row = -1;
        Col = -1;
    }

    public void SetBuildingType(BuildingType buildingType)
	{
		this.BuildingType = buildingType;
	}

    public override void RegisterEvents()
    {
        ObserveEvent(EventId.ResearchBuildingHitPointsCompleted);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch(eventId)
        {
            case EventId.ResearchBuildingHitPointsCompleted:
                if(EntityUtils.IsValid(Entity) && Entity.TeamId == TeamID.Friendly)
                {
                    HealthComponent healthComponent = Entity.Get<HealthComponent>();
                    // The value passed does not depend on current health. For example, a base
                    // Health of 500 with a bonus of 100 passes 600 no matter how often the event
                    // fires.
                    healthComponent.SetAllHealth(Entity.Get<BuildingComponent>().DataVO.Health + Context.Me.ResearchManager.GetGlobalResearchValue(ResearchType.IncreaseBuildingHitPoints, Entity));
                }
                break;
        }
    }

    public void SetGridPosition(int row, int col)
    {
        this.Row = row;
        this.Col = col; 
    }

	#endregion
}

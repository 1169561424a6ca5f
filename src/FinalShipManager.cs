/*
 * Tracks how much food, wood and stone the main player has put into the final ship, and reveals
 * its five parts as the total fills. Initialize sets each cost from DebugEngine, zeroes progress
 * and finds Ship1 to Ship5 under the scene's FinalShip root. AddResourceToFinalShip events move
 * resources from the player into progress through TryAddCurResource. Every progress change runs
 * CheckIfShipIsBuilt, which shows parts in list order, reports the build percent and sends
 * FinalShipBuilt when the ship is full. Save and Load keep only the three progress values; costs
 * always come from Initialize.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FinalShipManager : ManagerBase, ISaveable
{
    private GameObject shipRootGO;

    private GameObject shipGO;

    private GameObject ship2GO;
    private GameObject ship3GO;
    private GameObject ship4GO;
    private GameObject ship5GO;

    private List<GameObject> shipParts;

    public int CostFood { get; private set; }
    public int CostWood { get; private set; }
    public int CostStone { get; private set; }

    public int CurFood { get; private set; }
    public int CurWood { get; private set; }
    public int CurStone { get; private set; }

    public FinalShipManager()
	{
	}

	public override void Initialize()
	{
		int resourceValuesForShip = DebugEngine.Instance.shipCost;
		CostFood = resourceValuesForShip;
		CostWood = resourceValuesForShip;
		CostStone = resourceValuesForShip;
		
		CurFood = 0;
		CurWood = 0;
		CurStone = 0;

		shipRootGO = SceneObjectContainer.Instance.FinalShip;

        // Parts are looked up only while unset, so a repeated Initialize keeps the references it
        // already found.
        if (shipGO == null)
        {
            shipGO = Utils.FindGameObject(shipRootGO, "Ship1");
        }
        if (ship2GO == null)
        {
            ship2GO = Utils.FindGameObject(shipRootGO, "Ship2");
        }
        if (ship3GO == null)
        {
            ship3GO = Utils.FindGameObject(shipRootGO, "Ship3");
        }
        if (ship4GO == null)
        {
            ship4GO = Utils.FindGameObject(shipRootGO, "Ship4");
        }
        if (ship5GO == null)
        {
            ship5GO = Utils.FindGameObject(shipRootGO, "Ship5");
        }

        shipRootGO.SetActive(true);
 
        shipGO.SetActive(false);
        ship2GO.SetActive(false);
        ship3GO.SetActive(false);
        ship4GO.SetActive(false);
        ship5GO.SetActive(false);

        if (shipParts == null)
        {
            // List order sets the reveal order: index 0 (Ship1) appears first.
            shipParts = new List<GameObject>() { shipGO, ship2GO, ship3GO, ship4GO, ship5GO };
        }
	}

	public override void RegisterEvents()
	{
		ObserveEvent(EventId.AddResourceToFinalShip);
		ObserveEvent(EventId.GameStarted);
        ObserveEvent(EventId.UIIntroStarted);
	}

	public override void OnEvent(EventId eventId, GameEvent args) 
	{
		switch(eventId) 
		{
		case EventId.AddResourceToFinalShip:
			int costValue = args.IntValue;
			ResourceType type = args.ResourceType;

			// The player is charged the full costValue only when TryAddCurResource accepts it,
			// even if the clamp stored less. Example: with cost 100, progress 90 and costValue 20,
			// progress becomes 100 and the player pays 20.
			if(Context.Me.PlayerContextManager.GetMainPlayer().ResourceManager.IsCostAffordable(costValue, type)) 
			{
				bool success = TryAddCurResource(costValue, type);
				if(success) {
					Context.Me.PlayerContextManager.GetMainPlayer().ResourceManager.TryConsumingResources(costValue, type);
				}
			}
			break;
		case EventId.GameStarted:
			shipRootGO.SetActive(Context.Me.GameplayManager.GameModeObject.ShouldDisplayShip());
			// Every part is hidden here, so for a saved game CheckIfShipIsBuilt works out again
			// from the loaded progress which parts to show.
			ShowOrHideAllShipParts(false);

			if(Context.Me.GameplayManager.IsSavedGame) {
				CheckIfShipIsBuilt();
			}
			break;
        case EventId.UIIntroStarted:
            break;
        }

	}

	public override void DoUpdate(float dt) 
	{
	}

	public override void DoLateUpdate(float dt) 
	{
	}

	public override void Destroy() 
	{
	}

    private void CheckIfShipIsBuilt()
    {
        if (shipParts == null || shipParts.Count == 0)
        {
            return;
        }

        float completedRatio = GetPercentCompleted();
        float shipRatio = 1.0f / shipParts.Count;
        // numPartsToShow is the index of the last part to reveal. With five parts, shipRatio is
        // 0.2, so a ratio of 0.5 gives ceil(2.5) - 1 = 2 and parts 0 to 2 appear. A ratio of 0
        // gives -1 and no part appears.
        int numPartsToShow = Mathf.CeilToInt(completedRatio / shipRatio) - 1;
        // The percent is rounded up, so a ratio of 0.001 reports 1. Parts are only switched on in
        // this method, never off.
        Context.Me.EventManager.SendEvent(EventId.FinalShipBuildPercent, Mathf.CeilToInt(completedRatio * 100.0f));
        if (numPartsToShow >= 0 && numPartsToShow < shipParts.Count)
        {
            for(int i = 0; i <= numPartsToShow; ++i)
            {
                var go = shipParts[i];
                if (go != null && !go.activeSelf)
                {
                    go.SetActive(true);
                }
            }
        }

        // Uses a 0.001 tolerance rather than exact float equality. The event fires on each check
        // made while the ship is full.
        if (Utils.IsEqual(completedRatio, 1.0f, 0.001f))
        {
            Context.Me.EventManager.SendEvent(EventId.FinalShipBuilt);
        }
    }

    /// <summary>
    /// Sums progress and cost over the player's ResourceList; types other than food, wood and stone
    /// add 0 to both. Example: costs of 100 each with progress 100, 50 and 0 give 150 / 300 = 0.5.
    /// A zero total cost returns 0 instead of dividing by zero.
    /// </summary>
    private float GetPercentCompleted() 
	{
		List<ResourceType> resourceList = Context.Me.PlayerContextManager.GetMainPlayer().ResourceManager.ResourceList;
		int totalCompletedAcrossAllTypes = 0;
		int totalCostAcrossAllTypes = 0;
		for(int i = 0; i < resourceList.Count; ++i) 
		{
			totalCompletedAcrossAllTypes += GetCurResource(resourceList[i]);
			totalCostAcrossAllTypes += GetCostResource(resourceList[i]);
		}

        return totalCostAcrossAllTypes > 0 ? ((float)totalCompletedAcrossAllTypes / totalCostAcrossAllTypes) : 0.0f;
    }

    private void ShowOrHideAllShipParts(bool show)
    {
        if (shipParts == null || shipParts.Count == 0)
        {
            return;
        }

        for (int i = 0; i < shipParts.Count; ++i)
        {
            shipParts[i].SetActive(show);
        }
    }

	/// <summary>
	/// Accepts resources only while the type is below its cost, and clamps the new value to the
	/// range 0 to cost. It reports success even when amount is 0 or negative.
	/// </summary>
	public bool TryAddCurResource(int amount, ResourceType type) 
	{
		bool addResourceSuccess = false;

		int curResource = GetCurResource(type);
		int costResource = GetCostResource(type);
		if(curResource < costResource) 
		{
			curResource = Mathf.Clamp(curResource + amount, 0, costResource);
			SetCurResource(type, curResource);
			addResourceSuccess = true;
		}
			
		return addResourceSuccess;
	}

	public int GetCostResource(ResourceType type) 
	{
		int value = 0;
		switch(type) 
		{
		case ResourceType.Food:
			value = CostFood;
			break;
		case ResourceType.Wood:
			value = CostWood;
			break;
		case ResourceType.Stone:
			value = CostStone;
			break;
		}

		return value;
	}

	public int GetCurResource(ResourceType type) 
	{
		int value = 0;
		switch(type) 
		{
		case ResourceType.Food:
			value = CurFood;
			break;
		case ResourceType.Wood:
			value = CurWood;
			break;
		case ResourceType.Stone:
			value = CurStone;
			break;
		}
			
		return value;
	}

	/// <summary>
	/// Types without a case are ignored, but the ship check still runs after every call, including
	/// each of the three calls during Load.
	/// </summary>
	private void SetCurResource(ResourceType type, int amount) 
	{
		switch(type) 
		{
		case ResourceType.Food:
			CurFood = amount;
			break;
		case ResourceType.Wood:
			CurWood = amount;
			break;
		case ResourceType.Stone:
			CurStone = amount;
			break;
		}

		CheckIfShipIsBuilt();

	}

	/// <summary>
	/// Reads in the same food, wood, stone order that Save writes. Each value goes through
	/// SetCurResource, so parts are revealed as the values arrive.
	/// </summary>
	public void Load (ES2Reader reader) 
	{
		SetCurResource(ResourceType.Food, reader.Read<int>());
		SetCurResource(ResourceType.Wood, reader.Read<int>());
		SetCurResource(ResourceType.Stone, reader.Read<int>());
	}

	public void Save (ES2Writer writer) 
	{
		writer.Write(CurFood);
		writer.Write(CurWood);
		writer.Write(CurStone);
	}
}

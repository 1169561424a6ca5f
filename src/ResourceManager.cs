/*
 * Tracks one team's food, wood and stone amounts and their caps, and shows pooled pickup items in
 * the world. Game events drive most changes. Game start seeds the initial amounts, resource
 * buildings raise or lower a cap as they appear or die, resource events add to the amounts, and
 * research completion rebuilds the caps. Every amount change goes through SetResource, which
 * clamps to the current cap. Only the friendly team's manager announces changes to the event
 * system. Item objects cycle from a per-type stack into a live list, which DoUpdate counts down
 * and returns to the stack.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager : ManagerBase, ISaveable {

	float		resourceAccumulator;

	float		RESOURCE_PER_SECOND		= 0.5f;

	/// <summary>
	/// Compared against in the event handlers and in SendEvent, so Setup has to set it before
	/// events arrive; a non-friendly manager changes amounts without announcing anything.
	/// </summary>
	public TeamID TeamId { get; private set; }
	public PlayerContext PlayerContext { get; private set; }

	/// <summary>
	/// Holds the ResourceType.Stone amount, as every switch in this class maps Stone to the Gold
	/// fields.
	/// </summary>
	public int ResourceGold { get; private set; }
	public int ResourceFood { get; private set; }
	public int ResourceWood { get; private set; }

	/// <summary>
	/// Caps are set only through SetResourceMax, which never lets them fall below the matching
	/// Constants value, except when Load reads them straight from a save.
	/// </summary>
	public int ResourceGoldMax { get; private set; }
	public int ResourceFoodMax { get; private set; }
	public int ResourceWoodMax { get; private set; }

	public List<ResourceType> ResourceList { get; private set;}

	/// <summary>
	/// Call before the manager handles events; TeamId decides which resource and building events it
	/// accepts.
	/// </summary>
	public void Setup(TeamID teamId, PlayerContext playerContext) {
		TeamId = teamId;
		PlayerContext = playerContext;
	}

	public override void RegisterEvents() {
		Context.Me.EventManager.RegisterObserver(EventId.GameStarted, OnEvent);
		Context.Me.EventManager.RegisterObserver(EventId.RemoteSettingsUpdated, OnEvent);
		Context.Me.EventManager.RegisterObserver(EventId.ResourceReceivedFromEntity, OnEvent);
		Context.Me.EventManager.RegisterObserver(EventId.EntityInitialized, OnEvent);
		Context.Me.EventManager.RegisterObserver(EventId.EntityDied, OnEvent);
		Context.Me.EventManager.RegisterObserver(EventId.UIDebugFullResourcesClicked, OnEvent);
		ObserveEvent(EventId.ResearchMaxResourceCapCompleted);
		ObserveEvent(EventId.ReviveGameRequested);
	}

	/// <summary>
	/// GameStarted announces the current amounts first; for a new game the initial amounts then
	/// replace them, each SetResource sending its own events, while a saved game keeps what Load
	/// read.
	/// </summary>
	public override void OnEvent(EventId eventid, GameEvent args) {
		Entity entity = null;
		switch (eventid) {
			case EventId.GameStarted:
				SendResourceAmountEvents();

				if (!Context.Me.GameplayManager.IsSavedGame) {
					RefreshInitialResourceLimits();
				}

				break;
			case EventId.ResearchMaxResourceCapCompleted:
				RefreshResourceMaxLimits();
				// The rebuilt caps hold no storage, so each standing storage building adds its own
				// again.
				foreach (Entity building in Context.Me.TeamManager.GetTeam(TeamId).EntityList) {
					if (EntityUtils.IsValidAndAlive(building)) {
						HandleBuildingEvent(EventId.EntityInitialized, building);
					}
				}
				break;
			case EventId.RemoteSettingsUpdated:
				// Before the game starts, the caps are rebuilt first so that the initial amounts
				// set next are clamped against up-to-date caps.
				if (!Context.Me.GameplayManager.HasGameStarted()) {
					RefreshResourceLimits();
				}
				break;
			case EventId.ResourceReceivedFromEntity:
				ResourceEvent resourceEvent = args as ResourceEvent;
				if (resourceEvent.TeamId == TeamId) {
					IncreaseResource(resourceEvent.ResourceAmount, resourceEvent.ResourceType, args.Entity);
				}
				break;
			case EventId.EntityInitialized:
			case EventId.EntityDied:
				entity = args.Entity;
				// Only this team's resource buildings count. Example: a food cap of 700 with a
				// building of storage 200 dying becomes 500, unless that is below the food floor.
				if (EntityUtils.IsResourceBuilding(entity) && entity.TeamId == TeamId) {
					HandleBuildingEvent(eventid, entity);
				}
				break;
			case EventId.UIDebugFullResourcesClicked:
			case EventId.ReviveGameRequested:
				// Adding the full cap fills the stock, because SetResource clamps: food 120 with
				// cap 500 gives 620, stored as 500.
				if (TeamId == TeamID.Friendly) {
					IncreaseResource(GetResourceMax(ResourceType.Food), ResourceType.Food);
					IncreaseResource(GetResourceMax(ResourceType.Wood), ResourceType.Wood);
					IncreaseResource(GetResourceMax(ResourceType.Stone), ResourceType.Stone);
				}
				break;
		}
	}

	/// <summary>
	/// Rechecks IsResourceBuilding because the research branch passes every living team entity
	/// here; event ids other than the two handled leave the cap unchanged.
	/// </summary>
	void HandleBuildingEvent(EventId eventId, Entity entity) {
		if (EntityUtils.IsResourceBuilding(entity)) {
			BuildingComponent buildingComponent = entity.Get<BuildingComponent>();
			BuildingResourceComponent buildingResourceComponent = entity.Get<BuildingResourceComponent>();
			ResourceType buildingResourceType = buildingResourceComponent.ResourceType;
			// Nothing and Everything map to no single cap, so such buildings add no storage.
			if (buildingResourceComponent.ResourceType == ResourceType.Nothing || buildingResourceComponent.ResourceType == ResourceType.Everything) {
				return;
			}
			EntityVO entityVO = buildingComponent.DataVO;
			int resourceStorageCapacity = entityVO.ResourceStorageCapacity;
			if (eventId == EventId.EntityInitialized) {
				// The stored amount is not clamped to the lowered cap here; SetResource clamps it
				// on the next change.
				SetResourceMax(GetResourceMax(buildingResourceType) + resourceStorageCapacity, buildingResourceType);
			} else if (eventId == EventId.EntityDied) {
				SetResourceMax(GetResourceMax(buildingResourceType) - resourceStorageCapacity, buildingResourceType);
			}
		}
	}

	/// <summary>
	/// The containers are created only when missing, so a repeated Initialize keeps pooled items.
	/// The caps are rebuilt without building storage, and the amounts are left as they are.
	/// </summary>
	public override void Initialize() {
		if (ResourceList == null) {
			ResourceList = new List<ResourceType>() { ResourceType.Food, ResourceType.Wood, ResourceType.Stone };
		}

		if (itemPool == null) {
			//create dictionary and add empty stacks for all resource types
			itemPool = new Dictionary<int, Stack<ItemObject>>(3) {
				{ (int)ResourceType.Food, new Stack<ItemObject>() },
				{ (int)ResourceType.Stone, new Stack<ItemObject>() },
				{ (int)ResourceType.Wood, new Stack<ItemObject>() }
			};
		}

		if (liveItemList == null) {
			liveItemList = new List<ItemObject>();
		}

		resourceAccumulator = 0;
		RefreshResourceMaxLimits();

		// Icons and prefabs load once per instance; later Initialize calls reuse them.
		if (!itemsLoaded) {
			foodIcon = Resources.Load<Sprite>(string.Format("{0}{1}", Constants.RESOURCES_SPRITES, "FoodIcon"));
			woodIcon = Resources.Load<Sprite>(string.Format("{0}{1}", Constants.RESOURCES_SPRITES, "WoodIcon"));
			stoneIcon = Resources.Load<Sprite>(string.Format("{0}{1}", Constants.RESOURCES_SPRITES, "StoneIcon"));

			foodItemPrefab = Context.Me.AssetManager.GetPrefab(Constants.RESOURCES_ITEMS, "Item_Food");
			woodItemPrefab = Context.Me.AssetManager.GetPrefab(Constants.RESOURCES_ITEMS, "Item_Wood");
			stoneItemPrefab = Context.Me.AssetManager.GetPrefab(Constants.RESOURCES_ITEMS, "Item_Stone");

			itemsLoaded = true;
		}
	}

	#region Item Pooling

	private Sprite foodIcon;

	private Sprite woodIcon;

	private Sprite stoneIcon;

	private bool itemsLoaded = false;

	private GameObject foodItemPrefab = null;

	private GameObject woodItemPrefab = null;

	private GameObject stoneItemPrefab = null;

	/// <summary>
	/// Keyed by the int value of ResourceType, with one stack each for Food, Stone and Wood; other
	/// types have no entry.
	/// </summary>
	private Dictionary<int, Stack<ItemObject>> itemPool = null;

	/// <summary>
	/// Items on show, each still counting down; DoUpdate returns expired ones to their stack.
	/// </summary>
	private List<ItemObject> liveItemList = null;   //used for the update loop

	private class ItemObject {
		public GameObject	ItemGO;
		/// <summary>
		/// Seconds left before the item is hidden and pooled again.
		/// </summary>
		public float		Timer;
		public ResourceType ResourceType;
	}

	/// <summary>
	/// Does nothing when the type has no pool entry or no prefab; otherwise the item is placed,
	/// shown, and starts its countdown.
	/// </summary>
	public void CreateItem(Vector3 pos, Quaternion rot, ResourceType resourceType) {
		ItemObject itemObject = GetResourceItem(resourceType);
		if (itemObject == null) {
			return;
		}

		itemObject.ItemGO.transform.position = pos;
		itemObject.ItemGO.transform.rotation = rot;
		itemObject.ItemGO.SetActive(true);

		liveItemList.Add(itemObject);
	}

	ItemObject GetResourceItem(ResourceType resourceType) {
		int resourceTypeKey = (int)resourceType;
		if (!itemPool.ContainsKey(resourceTypeKey)) {
			Debug.LogErrorFormat("Resource not found in pool: {0}", resourceType);
			return null;
		}

		Stack<ItemObject> stack = itemPool[(int)resourceType];
		if (stack == null) {
			Debug.LogErrorFormat("Resource stack is null for resource: {0}", resourceType);
			return null;
		}

		ItemObject itemObject = null;

		// A pooled item is reused as is; a new one is instantiated only when the stack is empty.
		if (stack.Count > 0) {
			itemObject = stack.Pop();
		} else {
			GameObject itemPrefab = null;
			//instantiate a new item
			switch (resourceType) {
				case ResourceType.Food:
					itemPrefab = foodItemPrefab;
					break;
				case ResourceType.Wood:
					itemPrefab = woodItemPrefab;
					break;
				case ResourceType.Stone:
					itemPrefab = stoneItemPrefab;
					break;
			}

			if (itemPrefab != null) {
				itemObject = new ItemObject();
				itemObject.ItemGO = GameObject.Instantiate(itemPrefab);
				itemObject.ResourceType = resourceType;
			}
		}

		if (itemObject != null) {
			//reset timer
			itemObject.Timer = 3f;
			return itemObject;
		} else {
			return null;
		}
	}

	#endregion

	/// <summary>
	/// The base cap is the debug value times the multiplier, then the research bonus truncated to
	/// int is added. The floor applies at both steps: a base of 300 × 2 = 600 below a floor F
	/// becomes F, and a research value of 150.7 then gives F + 150.
	/// </summary>
	void RefreshResourceMaxLimits() {
		// The gold settings feed the Stone cap.
		SetResourceMax(DebugEngine.Instance.resourceGoldMax * DebugEngine.Instance.resourceMultiplier, ResourceType.Stone);
		SetResourceMax(DebugEngine.Instance.resourceFoodMax * DebugEngine.Instance.resourceMultiplier, ResourceType.Food);
		SetResourceMax(DebugEngine.Instance.resourceWoodMax * DebugEngine.Instance.resourceMultiplier, ResourceType.Wood);

		SetResourceMax(GetResourceMax(ResourceType.Stone) + (int)Context.Me.ResearchManager.GetGlobalResearchValue(ResearchType.IncreaseMaxResourceCap), ResourceType.Stone);
		SetResourceMax(GetResourceMax(ResourceType.Food) + (int)Context.Me.ResearchManager.GetGlobalResearchValue(ResearchType.IncreaseMaxResourceCap), ResourceType.Food);
		SetResourceMax(GetResourceMax(ResourceType.Wood) + (int)Context.Me.ResearchManager.GetGlobalResearchValue(ResearchType.IncreaseMaxResourceCap), ResourceType.Wood);
	}

	void RefreshResourceLimits() {
		RefreshResourceMaxLimits();
		RefreshInitialResourceLimits();
	}

	/// <summary>
	/// SetResource clamps to the caps, so the caps must already be set; a zero multiplier starts
	/// every resource at zero.
	/// </summary>
	void RefreshInitialResourceLimits() {
		if (Context.Me.GameplayManager != null) {
			SetResource(Context.Me.GameplayManager.GameModeObject.GetResourceInitial(ResourceType.Food) * DebugEngine.Instance.resourceMultiplier, ResourceType.Food);
			SetResource(Context.Me.GameplayManager.GameModeObject.GetResourceInitial(ResourceType.Wood) * DebugEngine.Instance.resourceMultiplier, ResourceType.Wood);
			SetResource(Context.Me.GameplayManager.GameModeObject.GetResourceInitial(ResourceType.Stone) * DebugEngine.Instance.resourceMultiplier, ResourceType.Stone);
		}
	}

	void SendResourceAmountEvents() {
		SendEvent(EventId.ResourceAmountChanged, ResourceFood, ResourceType.Food);
		SendEvent(EventId.ResourceAmountChanged, ResourceWood, ResourceType.Wood);
		SendEvent(EventId.ResourceAmountChanged, ResourceGold, ResourceType.Stone);
	}

	/// <summary>
	/// Returns null for any other type, and before Initialize has loaded the sprites.
	/// </summary>
	public Sprite GetResourceIcon(ResourceType resourceType) {
		Sprite icon = null;
		switch (resourceType) {
			case ResourceType.Food:
				icon = foodIcon;
				break;
			case ResourceType.Wood:
				icon = woodIcon;
				break;
			case ResourceType.Stone:
				icon = stoneIcon;
				break;
		}
		return icon;
	}

	public override void DoUpdate(float dt) {
		if (liveItemList != null) {
			// Walks backwards so that RemoveAt does not skip the next item. At 3 seconds and dt
			// 0.016 an item expires on frame 188.
			for (int i = liveItemList.Count - 1; i >= 0; i--) {
				ItemObject itemObject = liveItemList[i];
				if (itemObject != null) {
					itemObject.Timer -= dt;
					if (itemObject.Timer <= 0) {
						itemObject.ItemGO.SetActive(false);
						Utils.PlayVFX("vfxEntitySpawn", itemObject.ItemGO.transform.position, Quaternion.identity);

						liveItemList.RemoveAt(i);
						itemPool[(int)itemObject.ResourceType].Push(itemObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// Hides every live item.
	/// </summary>
	public override void Destroy() {
		if (liveItemList != null) {
			for (int i = liveItemList.Count - 1; i >= 0; i--) {
				ItemObject itemObject = liveItemList[i];
				if (itemObject != null) {
					itemObject.ItemGO.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Mathf.Abs makes the sign of amount irrelevant, so -50 adds 50; ConsumeResource likewise
	/// always subtracts.
	/// </summary>
	void IncreaseResource(int amount, ResourceType resourceType, Entity entity = null) {
		SetResource(GetResourceAmount(resourceType) + Mathf.Abs(amount), resourceType, entity);
	}

	void ConsumeResource(int amount, ResourceType resourceType, Entity entity = null) {
		SetResource(GetResourceAmount(resourceType) - Mathf.Abs(amount), resourceType, entity);
	}

	/// <summary>
	/// Returns 0 for types other than Stone, Food and Wood.
	/// </summary>
	int GetResourceAmount(ResourceType resourceType) {
		int resourceAmount = 0;
		switch (resourceType) {
			case ResourceType.Stone:
				resourceAmount = ResourceGold;
				break;
			case ResourceType.Food:
				resourceAmount = ResourceFood;
				break;
			case ResourceType.Wood:
				resourceAmount = ResourceWood;
				break;
		}
		return resourceAmount;
	}

	/// <summary>
	/// Modes without limited resources always return true. When short and sendEvent is set,
	/// NeedMoreResources carries the amount asked for, not the shortfall.
	/// </summary>
	public bool HasEnoughResource(int amount, ResourceType resourceType, bool sendEvent = false) {
		if (!Context.Me.GameplayManager.GameModeObject.HasLimitedResources()) return true;

		bool result = amount <= GetResourceAmount(resourceType);
		if (!result) {
			if (sendEvent) {
				SendEvent(EventId.NeedMoreResources, amount, resourceType);
			}
		}
		return result;
	}

	/// <summary>
	/// Non-friendly teams send nothing; the entity overload is used only when an entity is given.
	/// </summary>
	void SendEvent(EventId eventId, int amount, ResourceType resourceType, Entity entity = null) {
		if (TeamId == TeamID.Friendly) {
			if (entity == null) {
				Context.Me.EventManager.SendEvent(eventId, amount, resourceType);
			} else {
				Context.Me.EventManager.SendEvent(eventId, amount, resourceType, entity);
			}
		}
	}

	public bool IsCostAffordable(string costId) {
		// An empty cost id counts as free.
		if (string.IsNullOrEmpty(costId)) {
			return true;
		}
		CostVO cost = BaseVO.GetVO<CostVO>(costId);
		return IsCostAffordable(cost);
	}

	public bool IsCostAffordable(int amount, ResourceType type) {
		return HasEnoughResource(amount, type, true);
	}

	/// <summary>
	/// &amp;&amp; stops at the first shortage, so only that resource's NeedMoreResources event is
	/// sent: short on food and wood, only food is reported.
	/// </summary>
	public bool IsCostAffordable(CostVO costRow) {
		return HasEnoughResource(costRow.Food, ResourceType.Food, true) && HasEnoughResource(costRow.Wood, ResourceType.Wood, true) && HasEnoughResource(costRow.Gold, ResourceType.Stone, true);
	}

	/// <summary>
	/// All three parts are checked before any is spent, so a failed check spends nothing.
	/// </summary>
	public bool TryConsumingCost(string costId, Entity entity = null) {
		if (string.IsNullOrEmpty(costId)) {
			return true;
		}

		if (!Context.Me.GameplayManager.GameModeObject.HasLimitedResources()) return true;

		CostVO cost = BaseVO.GetVO<CostVO>(costId);

		bool result = IsCostAffordable(cost);
		if (result) {
			ConsumeResource(cost.Food, ResourceType.Food, entity);
			ConsumeResource(cost.Wood, ResourceType.Wood, entity);
			ConsumeResource(cost.Gold, ResourceType.Stone, entity);
		}
		return result;
	}

	/// <summary>
	/// An empty id or an id with no CostVO grants nothing.
	/// </summary>
	public void RewardResources(string rewardCostId, Entity entity) {
		if (string.IsNullOrEmpty(rewardCostId)) {
			return;
		}

		CostVO cost = BaseVO.GetVO<CostVO>(rewardCostId);
		if (cost != null) {
			RewardResources(cost.Food, cost.Wood, cost.Gold, entity);
		}
	}

	/// <summary>
	/// Each reward is clamped by SetResource, so any excess over a cap is lost.
	/// </summary>
	public void RewardResources(int costFood, int costWood, int costGold, Entity entity) {
		IncreaseResource(costFood, ResourceType.Food, entity);
		IncreaseResource(costWood, ResourceType.Wood, entity);
		IncreaseResource(costGold, ResourceType.Stone, entity);
	}

	public bool TryConsumingResources(int amount, ResourceType type, Entity entity = null) {
		// As in TryConsumingCost, unlimited resources are never spent.
		if (!Context.Me.GameplayManager.GameModeObject.HasLimitedResources()) return true;
		bool result = IsCostAffordable(amount, type);
		if (result) {
			ConsumeResource(amount, type, entity);
		}
		return result;
	}

	/// <summary>
	/// Clamps to 0..cap, and the delta is the change actually applied: wood 90, cap 100, add 30
	/// stores 100 and reports a delta of 10. For an unsupported type nothing is stored, yet both
	/// events still go out, with a zero delta.
	/// </summary>
	void SetResource(int amount, ResourceType resourceType, Entity entity = null) {
		int resourceDelta = 0;
		switch (resourceType) {
			case ResourceType.Stone:
				amount = Mathf.Clamp(amount, 0, ResourceGoldMax);
				resourceDelta = amount - ResourceGold;
				ResourceGold = amount;
				break;
			case ResourceType.Food:
				amount = Mathf.Clamp(amount, 0, ResourceFoodMax);
				resourceDelta = amount - ResourceFood;
				ResourceFood = amount;
				break;
			case ResourceType.Wood:
				amount = Mathf.Clamp(amount, 0, ResourceWoodMax);
				resourceDelta = amount - ResourceWood;
				ResourceWood = amount;
				break;
			default:
				Debug.LogErrorFormat("Unsupported resource type: {0}", resourceType);
				break;
		}
		
		SendEvent(EventId.ResourceAmountChanged, amount, resourceType);
		SendEvent(EventId.ResourceDeltaChanged, resourceDelta, resourceType, entity);
	}

	/// <summary>
	/// Mathf.Max turns each Constants value into a lower bound for the cap.
	/// </summary>
	void SetResourceMax(int maxAmount, ResourceType resourceType) {
		switch (resourceType) {
			case ResourceType.Stone:
				maxAmount = Mathf.Max(maxAmount, Constants.MAX_RESOURCE_COINS);
				ResourceGoldMax = maxAmount;
				break;
			case ResourceType.Food:
				maxAmount = Mathf.Max(maxAmount, Constants.MAX_RESOURCE_FOOD);
				ResourceFoodMax = maxAmount;
				break;
			case ResourceType.Wood:
				maxAmount = Mathf.Max(maxAmount, Constants.MAX_RESOURCE_WOOD);
				ResourceWoodMax = maxAmount;
				break;
			default:
				Debug.LogErrorFormat("Unsupported resource type: {0}", resourceType);
				break;
		}
		
		//SetResourceMax may be called before SetResource on the first run
		//so we need to check available amount against the new max here and
		//send the appropriate event in case availablility changed
		int availableAmount = GetResourceAmount(resourceType);
		SendEvent(EventId.ResourceAmountChanged, availableAmount, resourceType);
	}

	/// <summary>
	/// Logs and returns 0 for unsupported types.
	/// </summary>
	public int GetResourceMax(ResourceType resourceType) {
		int maxResource = 0;
		switch (resourceType) {
			case ResourceType.Stone:
				maxResource = ResourceGoldMax;
				break;
			case ResourceType.Food:
				maxResource = ResourceFoodMax;
				break;
			case ResourceType.Wood:
				maxResource = ResourceWoodMax;
				break;
			default:
				Debug.LogErrorFormat("Unsupported resource type: {0}", resourceType);
				break;
		}
		return maxResource;
	}

	/// <summary>
	/// Reads the same six ints in the same order that Save writes them; any change to one must
	/// match the other, or every later manager in the save stream reads shifted data.
	/// </summary>
	public void Load(ES2Reader reader) {
		ResourceFoodMax = reader.Read<int>();
		ResourceWoodMax = reader.Read<int>();
		ResourceGoldMax = reader.Read<int>();
		ResourceFood = reader.Read<int>();
		ResourceWood = reader.Read<int>();
		ResourceGold = reader.Read<int>();

		// The caps come from the save without the floor that SetResourceMax applies.
		SendResourceAmountEvents();
	}

	public void Save(ES2Writer writer) {
		writer.Write<int>(ResourceFoodMax);
		writer.Write<int>(ResourceWoodMax);
		writer.Write<int>(ResourceGoldMax);
		writer.Write<int>(ResourceFood);
		writer.Write<int>(ResourceWood);
		writer.Write<int>(ResourceGold);
	}

}

/*
 * Manages a villager's resource job: the resource it collects, the amount it carries, the site it
 * works and the storage it delivers to, plus the tool and item objects under its right hand.
 * Collection start shows the matching tool, and the about-to-carry event hides it. Animation
 * events named by the Villager| constants show the carried item, drop it as a world item, or play
 * sounds. BecomeIdle clears every link and hides everything, which also happens when the work site
 * dies. DepositResource hands the carried amount to the team.
 */
using UnityEngine;

public class CharacterResourceComponent : EntityComponentBase
{
	#region MemberVariables

	/// <summary>
	/// Child object names looked up under the Hand_R object of the entity's GameObject.
	/// </summary>
	const string VILLAGER_AXE = "Axe";
	const string VILLAGER_PICKAXE = "PickAxe";
	const string VILLAGER_RAKE = "Rake";
	const string ITEM_FOOD = "Item_Food";
	const string ITEM_WOOD = "Item_Wood";
	const string ITEM_STONE = "Item_Stone";

	/// <summary>
	/// Compared against args.StringValue of VillagerAnimationEventReceived.
	/// </summary>
	const string ANIMATION_EVENT_CARRY = "Villager|Carry";
	const string ANIMATION_EVENT_PUTDOWN = "Villager|Putdown";
	const string ANIMATION_EVENT_CHOP = "Villager|Chop";
	const string ANIMATION_EVENT_RAKE = "Villager|Rake";

	GameObject toolAxeGO;
	GameObject toolPickAxeGO;
	GameObject toolRakeGO;

	GameObject itemFoodGO;
	GameObject itemWoodGO;
	GameObject itemStoneGO;

	public ResourceType ResourceType { get; private set; }
	public int ResourceAmount { get; private set; }
	public Entity ResourceSiteEntity { get; private set; }
	public Entity ResourceStorageSiteEntity { get; private set; }

	#endregion

	#region Main Methods

	public override void Initialize()
	{
		// Make sure no items are enabled at the start
		BecomeIdle();

		// BecomeIdle above runs before these lookups, so it can only hide objects found by an
		// earlier Initialize. The Hide calls below cover the objects just found.
		if (Entity.GO != null)
		{
			GameObject handR = Utils.FindGameObject(Entity.GO, "Hand_R");

			toolAxeGO = Utils.FindGameObject(handR, VILLAGER_AXE);
			toolPickAxeGO = Utils.FindGameObject(handR, VILLAGER_PICKAXE);
			toolRakeGO = Utils.FindGameObject(handR, VILLAGER_RAKE);

			itemFoodGO = Utils.FindGameObject(handR, ITEM_FOOD);
			itemWoodGO = Utils.FindGameObject(handR, ITEM_WOOD);
			itemStoneGO = Utils.FindGameObject(handR, ITEM_STONE);

			HideTools();
			HideResourceItems();
		}
	}

    private void HideResourceItems()
    {
		if (itemFoodGO != null)
            itemFoodGO.SetActive(false);
		if (itemWoodGO != null)
            itemWoodGO.SetActive(false);
		if (itemStoneGO != null)
            itemStoneGO.SetActive(false); 
    }

	private void HideTools()
	{
		if (toolAxeGO != null)
			toolAxeGO.SetActive(false);

		if (toolPickAxeGO != null)
			toolPickAxeGO.SetActive(false);

		if (toolRakeGO != null)
			toolRakeGO.SetActive(false);
	}

	void ShowResourceItem(bool show)
	{
		Vector3 wsPos = Vector3.zero;
		Quaternion wsRot = Quaternion.identity;

		// ResourceType picks the item object. Its world position and rotation are kept for the
		// dropped item.
		switch (ResourceType)
		{
			case ResourceType.Food:
				if (itemFoodGO != null)
					itemFoodGO.SetActive(show);
				wsPos = itemFoodGO.transform.position;
				wsRot = itemFoodGO.transform.rotation;
				break;
			case ResourceType.Wood:
				if (itemWoodGO != null)
					itemWoodGO.SetActive(show);
				wsPos = itemWoodGO.transform.position;
				wsRot = itemWoodGO.transform.rotation;
				break;
			case ResourceType.Stone:
				if (itemStoneGO != null)
					itemStoneGO.SetActive(show);
				wsPos = itemStoneGO.transform.position;
				wsRot = itemStoneGO.transform.rotation;
				break;
		}

		// if the item shouldn't be shown, create it as a world item in its place
		if (!show)
		{
			PlayerContext playerContext = Context.Me.PlayerContextManager.GetPlayer(Entity.TeamId);
			playerContext.ResourceManager.CreateItem(wsPos, wsRot, ResourceType);
		}
	}

	void ShowTool(bool show)
	{
		// Food shows the rake, Wood the axe and Stone the pickaxe; any other type shows nothing.
		switch (ResourceType)
		{
			case ResourceType.Food:
				if (toolRakeGO != null)
					toolRakeGO.SetActive(show);
				break;
			case ResourceType.Wood:
				if (toolAxeGO != null)
					toolAxeGO.SetActive(show);
				break;
			case ResourceType.Stone:
				if (toolPickAxeGO != null)
					toolPickAxeGO.SetActive(show);
				break;
		}
	}


	public override void RegisterEvents()
	{
		base.RegisterEvents();
		Context.Me.EventManager.RegisterObserver(EventId.EntityInitialized, OnEvent);
		Context.Me.EventManager.RegisterObserver(EventId.EntityDied, OnEvent);

		Context.Me.EventManager.RegisterObserver(EventId.ResourceCollectionStarted, OnEvent);

		Context.Me.EventManager.RegisterObserver(EventId.ResourceCollectionAboutToCarryItem, OnEvent);

		Context.Me.EventManager.RegisterObserver(EventId.VillagerAnimationEventReceived, OnEvent);
	}

	public override void OnEvent (EventId eventId, GameEvent args)
	{
		switch (eventId)
		{
			case EventId.ResourceCollectionStarted:
				if (args.Entity != null && args.Entity == Entity)
				{
					ShowTool(true);
				}
				break;
			case EventId.ResourceCollectionAboutToCarryItem:
				if (args.Entity != null && args.Entity == Entity)
				{
					ShowTool(false);
				}
				break;
			case EventId.EntityInitialized:
				Entity entity = args.Entity;
				// A new entity that can store this resource and lies nearer the work site than the
				// current storage clears the storage link. For example, with storage 20 units from
				// the site, a new store 10 units away clears it.
				if (EntityUtils.IsValidAndAlive(ResourceStorageSiteEntity) && EntityUtils.IsValidAndAlive(ResourceSiteEntity) &&
					EntityUtils.CanStoreResourceOfType(entity, ResourceType) &&
					Vector3.Distance(entity.Position, ResourceSiteEntity.Position) < Vector3.Distance(ResourceStorageSiteEntity.Position, ResourceSiteEntity.Position))
				{
					SetResourceStorageSiteEntity(null);
				}
				break;
			case EventId.EntityDied:
			Entity deadEntity = args.Entity;
				// Losing the storage clears only that link; losing the work site makes the
				// villager fully idle.
				if (deadEntity == ResourceStorageSiteEntity)
				{
					SetResourceStorageSiteEntity(null);
				}
				else if (deadEntity == ResourceSiteEntity)
				{
					BecomeIdle();
				}
				break;
			case EventId.VillagerAnimationEventReceived:
				{
					if (args.Entity != null && args.Entity == Entity)
					{
						if (args.StringValue == ANIMATION_EVENT_CARRY)
						{
							ShowResourceItem(true);
						}
						else if (args.StringValue == ANIMATION_EVENT_PUTDOWN)
						{
							ShowResourceItem(false);
							Context.Me.EventManager.SendEvent(EventId.PlaySFX, Entity.AudioSource, "VillagerDrop");
						}
						else if (args.StringValue == ANIMATION_EVENT_CHOP)
						{
							// The chop sound is VillagerWood for wood and VillagerStone for
							// anything else.
							string eventName = "VillagerStone";
							if (ResourceType == ResourceType.Wood)
							{
								eventName = "VillagerWood";
							}
							Context.Me.EventManager.SendEvent(EventId.PlaySFX, Entity.AudioSource, eventName);
						}
						else if (args.StringValue == ANIMATION_EVENT_RAKE)
						{
							string eventName = "VillagerRake";
							Context.Me.EventManager.SendEvent(EventId.PlaySFX, Entity.AudioSource, eventName);
						}
					}
					break;
				}
		}
	}

	public void BecomeIdle()
	{
		// Hiding comes first, and it sends VillagerHidToolsAndItems. AnimationComponent answers
		// that with a Reset trigger when the villager is standing still and visible.
		HideToolsAndItems();
		SetResourceSiteEntity(null);
		SetResourceStorageSiteEntity(null);
		SetResourceType(ResourceType.Nothing);
		SetResourceAmount(0);
	}

	public void HideToolsAndItems()
	{
		HideTools();
		HideResourceItems();
		Context.Me.EventManager.SendEvent(EventId.VillagerHidToolsAndItems, Entity);
	}

	public bool IsIdle()
	{
		// Idle depends only on ResourceType being Nothing, not on the site links.
		return ResourceType == ResourceType.Nothing;
	}

	public void SetResourceType(ResourceType type)
	{
		ResourceType = type;
	}

	public void SetResourceSiteEntity(Entity entity)
	{
		ResourceSiteEntity = entity;
	}

	public void SetResourceStorageSiteEntity(Entity entity)
	{
		ResourceStorageSiteEntity = entity;
	}

	public void SetResourceAmount(int amount)
	{
		ResourceAmount = amount;
	}

	public void DepositResource()
	{
		// Nothing is sent when empty. Otherwise the amount goes out with the villager, resource
		// type and team, and is then zeroed.
		if (ResourceAmount > 0)
		{
			ResourceEvent resourceEvent = Context.Me.CookieManager.ResourceEvent;
			resourceEvent.SetParams(Entity, ResourceType, ResourceAmount, Entity.TeamId);
			Context.Me.EventManager.SendEvent(EventId.ResourceReceivedFromEntity, resourceEvent);
			ResourceAmount = 0;
		}
	}

	public override void DoUpdate(float dt)
	{
	}

	public bool HasResourceInHand()
	{
		return ResourceAmount > 0;
	}

	#endregion
}

/*
 * Draws a floating health bar over each character or building and hides it again after a short
 * time. Entity creation events bind a bar to the entity, and death events return the bar to a
 * pool. A bar is taken from the pool or created from the "Healthbar" prefab, and a pooled bar is
 * reset and hidden before it is reused. Each frame DoUpdate moves every active bar to its entity's
 * screen position. A bar is shown for five seconds only when health drops clearly below full, and
 * it is hidden at once while its entity is not visible.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.UI;

public class ScreenHealthBarController : ScreenControllerBase
{
	/// <summary>
	/// Pairs an entity with its bar object and display state. Reset clears the state but keeps
	/// HealthBarGO and HealthBarImage, so a pooled wrapper can be reused without building a new
	/// bar.
	/// </summary>
	private class EntityHealthbarWrapper
	{
		public Entity Entity { get; set; }
		/// <summary>
		/// Last health value pushed to the bar; UpdateHealthBar compares against it to detect a
		/// change.
		/// </summary>
		public float CurHealth { get; set; }
		public GameObject HealthBarGO { get; set; }
		public Image HealthBarImage { get; set; }
		/// <summary>
		/// Seconds left before a shown bar hides itself; 0 or less means no countdown is running.
		/// </summary>
		public float HealthBarModifiedTimer { get; set; }
		/// <summary>
		/// Health fraction at the moment the bar was last shown; 1.0 means full.
		/// </summary>
		public float LastShownHealthPct { get; set; }

		public void Reset()
		{
			if (HealthBarGO != null)
			{
				HealthBarGO.SetActive(false);
			}
			Entity = null;
			CurHealth = 0;
			HealthBarModifiedTimer = 0;
			LastShownHealthPct = 1.0f;
		}
	}

	/// <summary>
	/// Bars bound to living entities; DoUpdate walks this list every frame.
	/// </summary>
	private List<EntityHealthbarWrapper> healthBarList;
	/// <summary>
	/// Wrappers freed by dead entities, already reset and hidden, waiting for the next
	/// EntityInitialized.
	/// </summary>
	private Stack<EntityHealthbarWrapper> healthbarPool;

	public ScreenHealthBarController() : base()
	{
	}

	public override void Initialize()
	{
		healthBarList = new List<EntityHealthbarWrapper>();
		healthbarPool = new Stack<EntityHealthbarWrapper>();
		Show(true);
	}

	public override void RegisterEvents()
	{
		ObserveEvent(EventId.EntityInitialized);
		ObserveEvent(EventId.EntityDied);
	}

	public override void DoUpdate(float dt)
	{
		for (int i = 0; i < healthBarList.Count; i++)
		{
			EntityHealthbarWrapper wrapper = healthBarList[i];
			UpdateHealthBar(wrapper, dt);
		}
	}

	public override void Destroy()
	{
		// Only wrappers in the active list have their objects destroyed here.
		for (int i = 0; i < healthBarList.Count; i++)
		{
			EntityHealthbarWrapper wrapper = healthBarList[i];
			wrapper.Reset();
			GameObject.Destroy(wrapper.HealthBarGO);
		}
		healthBarList.Clear();
		healthbarPool.Clear();
		base.Destroy();
	}

	public override void OnEvent(EventId eventId, GameEvent args)
    {
		GameObject go = null;
		Entity entity = args.Entity;

		EntityHealthbarWrapper wrapper = null;

		// Other entities get no bar, and their death events are ignored the same way.
		if (!entity.Has<CharacterComponent>() && !entity.Has<BuildingComponent>())
		{
			return;
		}

		switch (eventId)
        {
            case EventId.EntityInitialized:
				GameObject prefab = Context.Me.AssetManager.GetPrefab(Constants.RESOURCES_UI, "Healthbar");
				if (healthbarPool.Count <= 0)
				{
					go = GameObject.Instantiate(prefab);
					// The fill is driven through the child named "Bar", so the prefab must contain
					// one with an Image.
					Image bar = Utils.FindGameObject(go, "Bar").GetComponent<Image>();
					wrapper = new EntityHealthbarWrapper();
					wrapper.HealthBarGO = go;
					wrapper.HealthBarImage = bar;
				}
				else
				{
					wrapper = healthbarPool.Pop();
					go = wrapper.HealthBarGO;
					wrapper.HealthBarGO.SetActive(true);
				}
				wrapper.Entity = entity;
				// A pooled wrapper was reset when its entity died.
				wrapper.LastShownHealthPct = 1.0f;
				// worldPositionStays false keeps the prefab's local layout under the screen root
				// instead of its world transform.
				go.transform.SetParent(ScreenGO.transform, false);
				// Runs once with dt 0 to set fill and position before the first frame. CurHealth
				// starts at 0, so an entity at 100/100 registers as changed, fill becomes 1.0, and
				// nothing is shown; a reactivated pooled bar is hidden again here because its
				// timer is 0.
				UpdateHealthBar(wrapper, 0);
				healthBarList.Add(wrapper);
                break;
            case EventId.EntityDied:
				// If the entity has no bar, index stays -1 and the loop's last wrapper is left
				// untouched.
				int index = -1;
				for (int i = 0; i < healthBarList.Count; i++)
				{
					wrapper = healthBarList[i];
					if (wrapper.Entity == entity)
					{
						index = i;
						break;
					}
				}
				if (index != -1)
				{
					// The wrapper goes back to the pool hidden and cleared, so no show timer is
					// left for the next entity.
					healthbarPool.Push(wrapper);
					healthBarList.RemoveAt(index);
					wrapper.Reset();
				}
				break;
		}
    }

	private void UpdateHealthBar(EntityHealthbarWrapper wrapper, float dt)
	{
		Entity entity = wrapper.Entity;
		GameObject healthBarGo = wrapper.HealthBarGO;
		float currentHealth = wrapper.CurHealth;
		// Health is compared within 0.001, so visibility changes only on a real change.
		if (!Utils.IsEqual(currentHealth, entity.Get<HealthComponent>().CurHealth, 0.001f))
		{
			currentHealth = entity.Get<HealthComponent>().CurHealth;
			wrapper.CurHealth = currentHealth;
			
			// Update healthbar fill amount
			float hpPct = currentHealth / entity.Get<HealthComponent>().MaxHealth;
			wrapper.HealthBarImage.fillAmount = hpPct;

			// If healthbar drops by 1% since last shown, show it for a while
			bool isLessThanFull = hpPct < 0.99f;	// Sneak an almost-full in here to hide float imprecision
			bool isChanged = !Utils.IsEqual(hpPct, wrapper.LastShownHealthPct, 0.001f);
			// Example: max 200, health 150 gives 0.75, which is below 0.99 and differs from 1.0,
			// so a hidden bar shows for 5 seconds. A further drop while it is visible takes the
			// first branch's false path, so the timer is not restarted.
			bool shouldShow = isLessThanFull && isChanged;
			if (shouldShow && !wrapper.HealthBarGO.activeSelf)
			{
				wrapper.HealthBarGO.SetActive(true);
				wrapper.LastShownHealthPct = hpPct;
				wrapper.HealthBarModifiedTimer = 5f;
			}
			else if (!shouldShow && wrapper.HealthBarGO.activeSelf && wrapper.HealthBarModifiedTimer <= 0)
			{
				wrapper.HealthBarGO.SetActive(false);
			}
		}

		// Count out extra healthbar showtime
		if (wrapper.HealthBarModifiedTimer > 0f)
		{
			// With dt 0 from the initial call, the timer is not consumed.
			wrapper.HealthBarModifiedTimer -= dt;
			if (wrapper.HealthBarModifiedTimer <= 0f)
			{
				wrapper.HealthBarGO.SetActive(false);
			}
		}

		// Dont show healthbar if not visible
		if (!entity.IsEntityVisible() && wrapper.HealthBarGO.activeSelf)
		{
			wrapper.HealthBarGO.SetActive(false);
		}


		// Update healthbar position
		GameObject go = entity.GO;
		// Runs on every call, even while the bar is hidden, so it is already in place when shown.
		healthBarGo.SetScreenPosFromWorldPos(ScreenRootGO, go.transform.position);
	}
}

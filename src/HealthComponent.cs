/*
 * Tracks an entity's current and maximum health, applies damage and healing, and turns health
 * reaching zero into deactivation plus an EntityDied event. Each applied damage or heal sends
 * EntityDamaged through the shared DamageReceivedEvent held by the cookie manager. Base-arrival
 * events set a flag that drives a slow regeneration tick in DoUpdate. When health research
 * finishes, friendly characters get their maximum recomputed.
 */
using UnityEngine;

public class HealthComponent : EntityComponentBase
{
	private const float HEAL_PER_SECOND_AT_BASE = 0.5f;
	private float healTimer;
	public bool isAtBase;

	public float CurHealth { get; private set; }

	public float MaxHealth { get; private set; }

	public Entity LastAttacker { get; private set; }

	public override void OnEvent (EventId eventid, GameEvent args)
	{
		switch(eventid)
		{
			case EventId.EntityDied:
				// The attacker is forgotten once it dies, so LastAttacker never points at a dead
				// entity.
				if (args.Entity != null && args.Entity == this.LastAttacker)
				{
					this.LastAttacker = null;
				}
				break;
			case EventId.EntityReachedBase:
				if (args.Entity != null && args.Entity == this.Entity)
				{
					this.isAtBase = args.BoolValue;
				}
				break;
			case EventId.ResearchIncreaseHealthCompleted:
				if (EntityUtils.IsValid(Entity) && EntityUtils.IsCharacter(Entity) && Entity.TeamId == TeamID.Friendly)
				{
					// The new maximum is the character's base health plus the global research
					// bonus, and SetAllHealth also refills current health to that value.
					float newMaxHealth = Entity.Get<CharacterComponent>().CharacterRow.Health +
						Context.Me.ResearchManager.GetGlobalResearchValue(ResearchType.IncreaseUnitHealth, this.Entity);
					SetAllHealth(newMaxHealth);
				}
				break;
		}
	}

	public override void Initialize()
	{
		this.healTimer = 0f;
		this.isAtBase = false;
		this.LastAttacker = null;
	}

	public override void RegisterEvents()
	{
		Context.Me.EventManager.RegisterObserver(EventId.EntityReachedBase, OnEvent);
		this.ObserveEvent(EventId.EntityDied);
		this.ObserveEvent(EventId.ResearchIncreaseHealthCompleted);
	}

	public override void DoUpdate(float dt)
	{
		if (this.isAtBase)
		{
			this.healTimer += dt;
			// Heals once the timer passes one second, then resets the timer to zero and drops any
			// overshoot, so the rate is at most 0.5 health per second.
			if (this.healTimer > 1f)
			{
				this.healTimer = 0f;
				this.Heal(HEAL_PER_SECOND_AT_BASE);
			}
		}
	}

	public bool IsAlive
	{
		get
		{
			return CurHealth > 0f;
		}
	}

	public void SetAllHealth(float health)
	{
		this.MaxHealth = health;
		SetCurHealth(health);
	}

	public void SetCurHealth(float health)
	{
		CurHealth = health;
	}

	public void Heal(float amount)
	{
		// Full health, or a non-positive amount below, returns before any event is sent.
		if (CurHealth >= MaxHealth)
		{
			return;
		}

		float healthBefore = CurHealth;
		if (amount > 0)
		{
			SetCurHealth(CurHealth + amount); // Apply healing
			// Caps at the maximum: with 9.8 of 10 and a 0.5 heal, the result is 10 and the event
			// reports -0.2.
			CurHealth = Mathf.Min(CurHealth, MaxHealth);
		}
		else
		{
			return;
		}

		DamageReceivedEvent de = Context.Me.CookieManager.DamageReceivedEvent;
		// The health gained is sent as negative damage, so listeners see -0.5 for a base tick.
		de.SetParams(Entity, null, healthBefore - CurHealth);
		Context.Me.EventManager.SendEvent(EventId.EntityDamaged, de);
	}

	public void TakeDamage(float damage, Entity attacker)
	{
		// The attacker's research bonus is added first, so a positive bonus can turn zero base
		// damage into real damage.
		damage += Context.Me.ResearchManager.GetGlobalResearchValue(ResearchType.IncreaseUnitAttack, attacker);

		// Non-positive damage leaves health unchanged but still records the attacker and sends
		// EntityDamaged.
		if (damage > 0f)
		{
			SetCurHealth(CurHealth - damage);
		}

		LastAttacker = attacker;

		DamageReceivedEvent de = Context.Me.CookieManager.DamageReceivedEvent;
		de.SetParams(Entity, attacker, damage);
		Context.Me.EventManager.SendEvent(EventId.EntityDamaged, de);

		if(CurHealth <= 0f)
		{
			Context.Me.EventManager.SendEvent(EventId.EntityAboutToDie, de);

			// Health is checked again because an EntityAboutToDie listener may restore it, in
			// which case the entity survives.
			if (this.CurHealth <= 0f)
			{
				this.Die();
			}
		}
	}

	public void Die()
	{
		// The IsActive guard makes repeat calls harmless, so deactivation and EntityDied happen
		// only once.
		if (this.Entity.IsActive)
		{
			this.Entity.Deactivate(false);
			Context.Me.EventManager.SendEvent(EventId.EntityDied, this.Entity);
		}
	}
}

/*
 * Counts down a fixed lifetime and kills the entity through its HealthComponent when it runs out;
 * Setup must be called to arm the timer.
 */
using UnityEngine;

public class LifeSpanComponent : EntityComponentBase
{
	private float timer;
	public bool HasLifeSpan { get; private set; }

	public float LifeSpanInSecs { get; private set; }

	public void Setup(float lifeSpan)
	{
		this.LifeSpanInSecs = lifeSpan;
		// Lifespans of one second or less disable the countdown, and the timer is parked at -1 so
		// DoUpdate skips it.
		this.HasLifeSpan = lifeSpan > 1f;
		if (this.HasLifeSpan)
		{
			this.timer = this.LifeSpanInSecs;
		}
		else
		{
			this.timer = -1f;
		}
	}

	public override void DoUpdate(float dt)
	{
		if (this.timer > 0f)
		{
			this.timer -= dt;
			if (this.timer <= 0f)
			{
				// Parking at -1 stops DoUpdate from calling Die again on later frames.
				this.timer = -1f;
				this.Entity.Get<HealthComponent>().Die();
			}
		}
	}
}

/*
 * Drives an entity's Unity Animator from gameplay events and per-frame movement. Initialize looks
 * up the Animator on the ViewComponent's GameObject, and IsAvailable records whether one was
 * found. Without an Animator, OnEvent answers only weapon-ready events and ProcessMovement does
 * nothing. Events for this entity fire named triggers or set the ActionType and ActionSubType
 * integers, mostly only while the entity is visible and, for combat triggers, standing still.
 * DoUpdate and movement changes both call ProcessMovement, which eases the SpeedPercent float
 * toward 0 or 1.
 */
using UnityEngine;

public class AnimationComponent : EntityComponentBase
{
	#region Enums

	enum AnimationState
	{
		Idle,
		Walking,
		Working,
	}

	#endregion

	#region Members

	Animator Animator { get; set; }
	/// <summary>
	/// True only once Initialize found an Animator on the view GameObject; it guards every Animator
	/// call in OnEvent and ProcessMovement.
	/// </summary>
	bool IsAvailable { get; set; }
	/// <summary>
	/// Kept from the last EntityThumbstickMoved event for this entity. A nonzero stick vector keeps
	/// SpeedPercent heading to 1 even while MoveComponent reports no movement.
	/// </summary>
	bool HasThumbstickMoved { get; set; }

	float currentSpeedPercent;
	float speedPercentSetEndTime;
	AnimationState animationState;

	#endregion

	#region Main Methods

	public override void RegisterEvents()
	{
		ObserveEvent(EventId.EntityInitialized);
		ObserveEvent(EventId.EntityAboutToDeactivate);
		ObserveEvent(EventId.EntityMovementChanged);
		ObserveEvent(EventId.EntityThumbstickMoved);
		ObserveEvent(EventId.EntityWeaponReadyToFire);
		ObserveEvent(EventId.EntityDamaged);
		ObserveEvent(EventId.EntitySpecialReadyToFire);
		ObserveEvent(EventId.GameOver);
		ObserveEvent(EventId.GamePaused);
		ObserveEvent(EventId.ResourceCollectionStateChanged);
		ObserveEvent(EventId.ResourceCollectionActionTypeSet);
		ObserveEvent(EventId.ResourceCollectionActionSubTypeSet);
		ObserveEvent(EventId.VillagerHidToolsAndItems);
	}

	public override void Initialize()
	{
		animationState = AnimationState.Idle;

		GameObject viewGO = Entity.Get<ViewComponent>().ViewGO;
		if (viewGO != null)
		{
			Animator = viewGO.GetComponent<Animator>();
			IsAvailable = Animator != null;
		}

		HasThumbstickMoved = false;
		currentSpeedPercent = float.MaxValue;
		speedPercentSetEndTime = float.MaxValue;
	}

	public override void OnEvent (EventId eventId, GameEvent args)
	{
		// With no Animator, a weapon-ready event for this entity is answered straight away with
		// AnimationEventAttackReceived, and no animation is played.
		if (IsAvailable == false)
		{
			switch (eventId)
			{
				case EventId.EntityWeaponReadyToFire:
					if (Entity == args.Entity && args.Entity != null)
					{
						Context.Me.EventManager.SendEvent(EventId.AnimationEventAttackReceived, Entity);
					}

					break;
			}
			return;
		}

		// Most cases act only when args.Entity is this component's entity. GameOver and GamePaused
		// act on every listener.
		switch (eventId)
		{
			case EventId.VillagerHidToolsAndItems:
			case EventId.EntityInitialized:
				if (Entity == args.Entity && args.Entity != null && !EntityUtils.IsMoving(Entity) && EntityUtils.IsEntityVisible(Entity))
				{
					Animator.SetTrigger("Reset");
				}
				break;
			case EventId.EntityAboutToDeactivate:
				if (Entity == args.Entity && args.Entity != null && EntityUtils.IsEntityVisible(Entity))
				{
					Animator.SetTrigger("Death");
				}
				break;
			case EventId.EntityMovementChanged:
				Entity entity = args.Entity;
				if (entity != null && entity == Entity)
				{
					// Passing 0 makes SmoothDamp use its tiny minimum smoothing time, so
					// SpeedPercent jumps almost straight to its target when movement changes.
					ProcessMovement(0);
				}
				break;
			case EventId.EntityWeaponReadyToFire:
				if (Entity == args.Entity && args.Entity != null && !EntityUtils.IsMoving(Entity) && EntityUtils.IsEntityVisible(Entity))
				{
					Animator.SetTrigger("Attack");
				}
				break;
			case EventId.EntityDamaged:
				if (Entity == args.Entity && args.Entity != null && !EntityUtils.IsMoving(Entity) && EntityUtils.IsEntityVisible(Entity) && EntityUtils.IsCharacter(Entity))
				{
					Animator.SetTrigger("Hit");
				}
				break;
			
			case EventId.GameOver:
				if (IsAvailable && EntityUtils.IsEntityVisible(Entity))
				{
					// Zeroes SpeedPercent; ProcessMovement overwrites it the next time it runs.
					Animator.SetFloat("SpeedPercent", 0);
				}
				break;
			case EventId.ResourceCollectionStateChanged:
				// The event's string is used directly as the trigger name. Null or empty strings
				// fire nothing.
				if (Entity == args.Entity && args.Entity != null && 
					string.IsNullOrEmpty(args.StringValue) == false)
					Animator.SetTrigger(args.StringValue);
				break;
			case EventId.ResourceCollectionActionTypeSet:
				if (Entity == args.Entity && args.Entity != null)
					Animator.SetInteger("ActionType", args.IntValue);
				break;
			case EventId.ResourceCollectionActionSubTypeSet:
				if (Entity == args.Entity && args.Entity != null) // Ignore that we send this out with a null value. Done once when at start.
					Animator.SetInteger("ActionSubType", args.IntValue);
				break;
			case EventId.EntityThumbstickMoved:
				if (Entity == args.Entity && args.Entity != null)
				{
					HasThumbstickMoved = args.Vector3Value != Vector3.zero;
				}
				break;
			case EventId.EntitySpecialReadyToFire:
				if (Entity == args.Entity && args.Entity != null && !EntityUtils.IsMoving(Entity) && EntityUtils.IsEntityVisible(Entity))
				{
					Animator.SetTrigger("SpecialAttack");
				}
				break;
			case EventId.GamePaused:
				// Only a pause (BoolValue true) zeroes SpeedPercent; unpausing sets nothing here.
				if (IsAvailable && EntityUtils.IsEntityVisible(Entity) && args.BoolValue)
				{
					Animator.SetFloat("SpeedPercent", 0);
				}
				break;
		}
	}

	public override void DoUpdate (float dt)
	{
		ProcessMovement(dt);
	}


	void ProcessMovement(float dt)
	{
		if (IsAvailable && EntityUtils.IsEntityVisible(Entity)) // Ignore if animator isn't set or not visible
		{
			MoveComponent moveComponent = Entity.Get<MoveComponent>();
			// The target is 0 only when MoveComponent is not moving and the stick is centred;
			// otherwise it is 1.
			float lerpedSpeedPercent = moveComponent.IsMoving == false && HasThumbstickMoved == false ? 0f : 1;
			float speedPercentVelocity = 0f;
			// The Animator's own SpeedPercent holds the blended value between calls. dt is the
			// smoothing time, and the velocity restarts at 0 on every call. Clamp01 then keeps the
			// result within 0 to 1.
			lerpedSpeedPercent = Mathf.SmoothDamp(Animator.GetFloat("SpeedPercent"), lerpedSpeedPercent, ref speedPercentVelocity, dt);
			lerpedSpeedPercent = Mathf.Clamp01(lerpedSpeedPercent);
			Animator.SetFloat("SpeedPercent", lerpedSpeedPercent);
		}
	}

	void SetAnimationState(AnimationState animationState)
	{
		this.animationState = animationState;
	}

	#endregion
}

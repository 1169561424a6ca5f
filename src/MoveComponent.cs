/*
 * Drives an entity's movement through its NavMeshAgent and turns it in place when idle. Callers
 * set a target with StartMovingTo or SetManualDestination. After an attack, the weapon cooldown
 * holds movement back until DoUpdate counts it down and resumes toward the stored Destination.
 * When not moving, DoUpdate turns the entity toward DestinationRotation, taken from the last
 * destination or an in-range target. Pause, game over, initialization and deactivation events stop
 * the agent, and a pause saves the destination so movement can resume.
 */
using UnityEngine;
using UnityEngine.AI;

public class MoveComponent : EntityComponentBase
{
	private Vector3 pausedDestination;
	private bool pausedDestinationSet;
	private NavMeshAgent navMeshAgent;
	private float timeBeforeMoving;

	public float Speed { get; set; }
	public float TurnSpeed { get; set; }

	public bool IsMoving
	{
		get
		{
			// Counts as moving while a path exists or is being computed, or while speed is at
			// least 0.1 (squared 0.01).
			return navMeshAgent != null && (navMeshAgent.hasPath || navMeshAgent.pathPending || navMeshAgent.velocity.sqrMagnitude >= 0.01f);
		}
	}

	[SerializeField]
	public Vector3 Destination { get; private set; }

	public Quaternion DestinationRotation { get; private set; }

	public Vector3 ManualDestination { get; private set; }

	public override void RegisterEvents()
	{
		this.ObserveEvent(EventId.EntityPerformedAttack);
		this.ObserveEvent(EventId.EntityInitialized);
		this.ObserveEvent(EventId.EntityAboutToDeactivate);
		this.ObserveEvent(EventId.GameOver);
		this.ObserveEvent(EventId.GamePaused);
		this.ObserveEvent(EventId.ResearchMovementSpeedCompleted);
	}

	public override void OnEvent(EventId eventid, GameEvent args)
	{
		switch(eventid)
		{
			case EventId.ResearchMovementSpeedCompleted:
				if (this.Entity.TeamId == TeamID.Friendly)
				{
					Speed = Entity.Get<CharacterComponent>().CharacterRow.Speed +
					    Context.Me.ResearchManager.GetGlobalResearchValue(ResearchType.IncreaseUnitSpeed, this.Entity);
					navMeshAgent.speed = Speed;
				}
				break;
			case EventId.GameOver:
				StopMoving();
				break;
			case EventId.GamePaused:
				bool isPaused = args.BoolValue;
				if (isPaused)
				{
					if (IsMoving)
					{
						// Only a unit that was moving saves its destination, so unpausing restarts
						// just those units.
						pausedDestination = Destination;
						pausedDestinationSet = true;
						StopMoving();
					}
				}
				else if (pausedDestinationSet)
				{
					StartMovingTo(pausedDestination);
					pausedDestinationSet = false;
				}
				break;
			case EventId.EntityInitialized:
			case EventId.EntityAboutToDeactivate:
				if (args.Entity != null && this.Entity == args.Entity)
				{
					StopMoving();
				}
				break;
			case EventId.EntityPerformedAttack:
				if (args.Entity != null && args.Entity == this.Entity && this.Entity.Has<CharacterComponent>())
				{
					float weaponCooldown = this.Entity.Get<CharacterComponent>().CharacterRow.WeaponCooldown;
					if (weaponCooldown > 0f)
					{
						// Blocks movement for the cooldown; StartMovingTo during this time only
						// stores the destination.
						this.timeBeforeMoving = weaponCooldown;
					}
				}
				break;
		}

	}

	public override void Initialize()
	{
		this.timeBeforeMoving = 0f;
		pausedDestination = Vector3.zero;
		pausedDestinationSet = false;
		// -Vector3.one marks that no manual destination is set yet, so the Destination comparison
		// in DoUpdate fails until one is set.
		ManualDestination = -Vector3.one;

		SetDestinationRotation(Vector3.zero);

		// Requires a NavMeshAgent on the entity's GameObject, and later methods use it without
		// null checks.
		this.navMeshAgent = this.Entity.GO.GetComponent<NavMeshAgent>();
		navMeshAgent.speed = Speed;
		navMeshAgent.angularSpeed = TurnSpeed;
		navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		navMeshAgent.baseOffset = 0f;
		navMeshAgent.stoppingDistance = 0.1f;

		StopMoving();
	}

	public override void Destroy()
	{
		pausedDestination = Vector3.zero;
		pausedDestinationSet = false;
	}

	public override void DoUpdate(float dt)
	{
		if (!navMeshAgent.enabled)
		{
			return;
		}

		if (timeBeforeMoving > 0f)
		{
			timeBeforeMoving -= dt;
			if (timeBeforeMoving <= 0f)
			{
				// When the cooldown ends, movement resumes toward whatever Destination was stored
				// in the meantime.
				this.MoveToDestination();
			}
		}

		bool manualDestinationSet = Utils.IsEqual(Destination, ManualDestination);
		// While the unit heads to a manually chosen destination, target facing is skipped so it
		// does not turn away from its route.
		bool isStillMovingToDest = IsMoving && manualDestinationSet;
		// If not attacking, make sure we face our target when idle
		Entity target = null;
		if (!isStillMovingToDest)
		{
			bool isTargetInRange = false;
			if (EntityUtils.GetValidTarget(Entity, ref target))
			{
				isTargetInRange = Entity.Get<WeaponComponent>().IsInWeaponRange(target.Position);
				if (!IsMoving)
				{
					if (isTargetInRange)
					{
						SetDestinationRotation(target.Position);
					}
				}
			}
		}

		// Rotate to face direction we want to go
		if (!IsMoving && Quaternion.Angle(DestinationRotation, Entity.Rotation) > 1f)
		{
			// Turns at TurnSpeed degrees per second, and the 1-degree threshold stops endless tiny
			// corrections.
			Entity.GO.transform.rotation = Quaternion.RotateTowards (Entity.Rotation, DestinationRotation, TurnSpeed * dt);
		}
	}

	private void SetDestinationRotation(Vector3 destinationPos)
	{
		// A destination at the entity's own position, or straight above or below it, gives no
		// horizontal direction and leaves the previous rotation unchanged.
		if (!Utils.IsEqual(destinationPos, this.Entity.Position))
		{
			Vector3 positionDir = (destinationPos - this.Entity.Position).normalized;
			// Flattening the direction keeps the rotation level, turning only around the vertical
			// axis.
			positionDir.y = 0f;
			if (!Utils.IsEqual(positionDir, Vector3.zero))
			{
				DestinationRotation = Quaternion.LookRotation(positionDir, Vector3.up);
			}
		}
	}

	public override void DoLateUpdate(float dt)
	{
		base.DoLateUpdate(dt);

		if (!navMeshAgent.enabled)
		{
			// With the agent disabled, nothing holds the entity on the ground, so any height more
			// than 0.1 off zero is snapped back to zero.
			if (!Utils.IsEqual(this.Entity.Position.y, 0f, 0.1f))
			{
				Vector3 pos = this.Entity.Position;
				pos.y = 0f;
				this.Entity.GO.transform.position = pos;
			}
			return;
		}
	}

	public void SetManualDestination(Vector3 endPos)
	{
		ManualDestination = endPos;
		Destination = endPos;
		this.MoveToDestination();

		// Unlike StartMovingTo, a manual destination ignores the weapon cooldown and starts moving
		// at once.
		Context.Me.EventManager.SendEvent(EventId.EntityManualDestinationSet, this.Entity);
	}

	public void StartMovingTo(Vector3 endPos)
	{
		Destination = endPos;
		if (timeBeforeMoving <= 0f)
		{
			MoveToDestination();
		}
	}

	private void MoveToDestination()
	{
		if (!this.Entity.GO.activeSelf)
		{
			return;
		}

		if (TryEnsureNavmeshAgentIsOnNavMesh())
		{
			SetDestinationRotation(Destination);

			navMeshAgent.SetDestination(Destination);
			navMeshAgent.Resume();

			Context.Me.EventManager.SendEvent(EventId.EntityMovementChanged, this.Entity);
		}
	}

	public void StopMoving()
	{
		if (!this.Entity.GO.activeSelf)
		{
			return;
		}

		// Destination becomes the current position, which also ends any match with
		// ManualDestination.
		Destination = this.Entity.GO.transform.position;

		if (TryEnsureNavmeshAgentIsOnNavMesh())
		{
			navMeshAgent.SetDestination(Destination);
			navMeshAgent.ResetPath();

			navMeshAgent.isStopped = true;

			// The agent is disabled and then re-enabled, leaving it enabled with position and
			// rotation updates back on for the next move.
			StopNavMeshAgent();
			StartNavMeshAgent();

			Context.Me.EventManager.SendEvent(EventId.EntityMovementChanged, this.Entity);
		}
	}

	private void StopNavMeshAgent()
	{
		navMeshAgent.Stop (true);
		navMeshAgent.updatePosition = false;
		navMeshAgent.updateRotation = false;
		navMeshAgent.enabled = false;
	}

	private void StartNavMeshAgent()
	{
		this.navMeshAgent.enabled = true;
		this.navMeshAgent.updatePosition = true;
		this.navMeshAgent.updateRotation = true;
	}

	public bool Teleport(Vector3 pos)
	{
		this.Entity.GO.transform.position = pos;
		Destination = pos;
		// Returns false when there is no agent or the warp fails, but the transform and
		// Destination are moved either way.
		return navMeshAgent != null && navMeshAgent.Warp(pos);
	}

	private bool TryEnsureNavmeshAgentIsOnNavMesh()
	{
		if (!navMeshAgent.isOnNavMesh)
		{
			// An agent off the mesh is warped to the entity's current position; callers skip
			// navigation if it is still off the mesh after that.
			bool success = navMeshAgent.Warp(Entity.Position);
			if (!success)
			{
			}
		}

		return navMeshAgent.isOnNavMesh;
	}
}

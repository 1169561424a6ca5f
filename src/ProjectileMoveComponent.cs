/*
 * Flies a projectile from a start point toward a target entity and applies damage on arrival.
 * StartMovingTo sets up the flight, either a straight line at a set speed or a ballistic arc whose
 * launch velocity and flight time are solved up front. DoUpdate moves the projectile each frame
 * until the flight time runs out or it gets close to the target. It then damages the target alone
 * or, for arcs, every entity with health inside a 2-unit sphere, and finally kills the projectile
 * entity.
 */
using UnityEngine;

	public class ProjectileMoveComponent : EntityComponentBase
	{
		private Vector3 fromPos;
		private Vector3 endPos;
		private float travelTime;
		private Vector3 velocity; // For parabolic movement

		private const float GRAVITY_Y = -18f;
		private Collider[] rayCastHitColliders;
		private int layerMask;

		public ProjectileMoveComponent()
		{
			// Fixed buffer for non-allocating overlap queries, so at most 10 colliders are
			// examined per impact.
			rayCastHitColliders = new Collider[10];
		}
		
		public float Speed { get; set; }
		public float TurnSpeed {get; set;}
		public bool IsMoving { get; private set; }
		public Entity Attacker { get; set; }
		public Entity Target { get; set; }
		public float AttackPower { get; set; }
		public EntityVO DataVO {get;set;}
		public ProjectileMovementType MovementType {get;set;}

		public override void Initialize()
		{
			this.layerMask = LayerMask.GetMask(Constants.LAYER_USER_INPUT);
		}

		public override void Destroy()
		{
			this.IsMoving = false;
			this.Attacker = null;
			this.Target = null;
			
			velocity = Vector3.zero;
			travelTime = 0f;
		}

		private void PlayHitFX()
		{
		}

		public override void DoUpdate(float dt)
		{
			if (!EntityUtils.IsValid(Target))
			{
				// A projectile whose target is no longer valid removes itself without dealing
				// damage.
				Entity.Get<HealthComponent>().Die();
				return;
			}
			
			bool hasTarget = Target != null && Target.GO != null;
			if (IsMoving)
			{
				travelTime -= dt;
				// Arrives when time runs out or when within about 0.45 units of the target
				// (squared distance 0.2).
				if (travelTime <= 0f || (hasTarget && (Target.Position - Entity.Position).sqrMagnitude <= 0.2f))
				{
					IsMoving = false;
					if (hasTarget && EntityUtils.IsValid(Target))
					{
						if (MovementType == ProjectileMovementType.Arc)
						{
							// Arc impacts look up each collider's root EntityRef, so only hits on
							// the user-input layer that map to a valid entity with health take
							// damage.
							int hitCount = Physics.OverlapSphereNonAlloc(Entity.Position, 2f, this.rayCastHitColliders, this.layerMask, QueryTriggerInteraction.Collide);
							for (int i = 0; i < hitCount; i++)
							{
								Collider collider = this.rayCastHitColliders[i];
								if (collider != null)
								{
									EntityRef entityRef = collider.transform.root.gameObject.GetComponent<EntityRef>();
									if (entityRef != null && EntityUtils.IsValid(entityRef.Entity))
									{
										Entity hitEntity = entityRef.Entity;
										if (hitEntity.Has<HealthComponent>())
										{
											Utils.PlayVFX("vfxBloodSplatter", hitEntity.Position + Vector3.up, Quaternion.LookRotation((hitEntity.Position - fromPos).normalized, Vector3.up));
											hitEntity.Get<HealthComponent>().TakeDamage(AttackPower, Attacker);
										}
									}
								}
							}
						}
						else
						{
							Utils.PlayVFX("vfxBloodSplatter", Target.Position + Vector3.up, Quaternion.LookRotation((Target.Position - fromPos).normalized, Vector3.up));
							Target.Get<HealthComponent>().TakeDamage(AttackPower, Attacker);
						}
					}

					Entity.Get<HealthComponent>().Die();
					return;
				}

				switch(MovementType)
				{
					case ProjectileMovementType.Arc:
						// Gravity changes only the vertical speed, and the horizontal part set at
						// launch stays constant.
						velocity.y += GRAVITY_Y * dt;
						break;
					case ProjectileMovementType.Linear:
						if (hasTarget)
						{
							Entity.GO.transform.LookAt(Target.Position + Vector3.up);
						}
						// Velocity is along local forward, and Translate moves in local space by
						// default, so after LookAt the projectile heads one unit above the
						// target's position.
						velocity = Vector3.forward * Speed;
						break;
				}
				
				Entity.GO.transform.Translate (velocity * dt);
				Debug.DrawLine(fromPos, endPos, Color.red);
			}
		}

		public void StartMovingTo(Vector3 fromPos, Vector3 endPos)
		{
			this.fromPos = fromPos;
			this.endPos = endPos;
			IsMoving = true;

			float dist = (endPos - fromPos).magnitude;

			switch(MovementType)
			{
				case ProjectileMovementType.Linear :
					// A zero Speed gives an infinite time, which the clamp below limits to 10
					// seconds.
					this.travelTime = dist / Speed;
					break;
				case ProjectileMovementType.Arc :
					// The apex height is half the distance, kept between 0.1 above the start
					// height and 4.
					float maxHeight = Mathf.Clamp(dist / 2f, fromPos.y + 0.1f, 4f);
					this.velocity = GetLaunchVelocity(fromPos, endPos, GRAVITY_Y, maxHeight);
					break;
			}

			// GetLaunchVelocity has already set travelTime for arcs, so this clamp bounds both
			// modes to between 0.01 and 10 seconds.
			this.travelTime = Mathf.Clamp(this.travelTime, 0.01f, 10f);
		}

		private Vector3 GetLaunchVelocity(Vector3 startPos, Vector3 targetPos, float gravity, float h)
		{
			float targetOffsetY = targetPos.y - startPos.y;
			Vector3 displacementXZ = new Vector3(targetPos.x - startPos.x, 0f, targetPos.z - startPos.z);
			// Time up to the apex plus time down to the target height. For example, from (0,0,0)
			// to (8,0,0) with h 4 and gravity -18, each part is about 0.667 s, for a total of
			// 1.333 s, a vertical speed of 12 and a horizontal speed of 6.
			float travelDur = Mathf.Sqrt(-2f * h / gravity) + Mathf.Sqrt(2f * (targetOffsetY - h) / gravity);
			Vector3 velocityY = Vector3.up * Mathf.Sqrt(-2f * gravity * h);
			Vector3 velocityXZ = displacementXZ / travelDur;
			this.travelTime = travelDur;
			Vector3 v0 = velocityXZ + velocityY * -Mathf.Sign(gravity);

			// Converted to local space because DoUpdate moves the projectile with Translate, which
			// works in the projectile's own space.
			v0 = this.Entity.GO.transform.InverseTransformVector(v0);
			return v0;
		}
	}

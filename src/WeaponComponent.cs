/*
 * Runs an entity's attacks. While the target is valid, a cooldown counts down each frame, and when
 * it expires an attack is signaled if the target is in front and in range. The selected entity in
 * third-person view is the exception: it attacks from UI buttons instead. Signaling sends
 * EntityWeaponReadyToFire, and the hit happens when AnimationEventAttackReceived comes back,
 * firing a projectile request or dealing melee damage. The special attack heals the entity if the
 * team can afford its cost.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class WeaponComponent : EntityComponentBase
{
    private const string specialAttackCostId = "costWarriorSpecialAttack";

    public WeaponType WeaponType { get; set; }
    public float AttackPower = 10;
    public float WeaponRange { get; set; }
    /// <summary>
    /// IsInWeaponRange reads only this value, and nothing here derives it from WeaponRange. 64
    /// corresponds to 8 units.
    /// </summary>
    public float WeaponRangeSquared = 64;

    float cooldownTimer = 0;
    public float CooldownTime = 1;

    GameObject gunLocator;

    public override void RegisterEvents()
    {
        Context.Me.EventManager.RegisterObserver(EventId.AnimationEventAttackReceived, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.AnimationEventSpecialAttackReceived, OnEvent);

        Context.Me.EventManager.RegisterObserver(EventId.UIAttackButtonClicked, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.UISpecialAttackButtonClicked, OnEvent);
    }

    public override void OnEvent(EventId eventid, GameEvent args)
    {
        switch (eventid)
        {
            case EventId.UIAttackButtonClicked:
                // UI events carry no entity, so every selected entity with this component
                // responds.
                if (EntityUtils.IsSelected(Entity))
                {
                    OnReadyToAttack();
                }
                break;
            case EventId.UISpecialAttackButtonClicked:
                if (EntityUtils.IsSelected(Entity))
                {
                    OnReadyToSpecialAttack();
                }
                break;
            case EventId.AnimationEventAttackReceived:
                if (args.Entity != null && args.Entity == Entity)
                {
                    PerformAttack();
                }
                break;
            case EventId.AnimationEventSpecialAttackReceived:
                if (args.Entity != null && args.Entity == Entity)
                {
                    PerformSpecialAttack();
                }
                break;
        }
    }

    public override void Initialize()
    {
        gunLocator = Utils.FindGameObject(Entity.GO, "locator_gun");
        cooldownTimer = 0;
    }

    public override void DoUpdate(float dt)
    {
        if (Entity.Get<TargetComponent>().IsTargetValid())
        {
            cooldownTimer -= dt;
            // The timer starts at 0, so the first frame with a valid target fires at once. After
            // that it waits CooldownTime. For example, 1 second at dt 0.016 is about 63 frames.
            if (cooldownTimer < 0)
            {
                cooldownTimer = CooldownTime;
                Vector3 targetPos = Entity.Get<TargetComponent>().Target.Position;
                bool isThirdPersonView = Context.Me.GameplayManager.IsThirdPersonView();

                if (!isThirdPersonView || (isThirdPersonView && !EntityUtils.IsSelected(Entity)))
                {
                    // The timer was already reset, so a target that is behind or out of range
                    // waits a full cooldown before the next check.
                    if (EntityUtils.IsTargetInFront(Entity, targetPos) && IsInWeaponRange(targetPos))
                    {
                        OnReadyToAttack();
                    }
                }
            }
        }
    }

    void OnReadyToAttack()
    {
        // The swing sound plays only for melee weapons in third-person view.
        if(WeaponType == WeaponType.Melee && Context.Me.GameplayManager.IsThirdPersonView())
        {
            Context.Me.EventManager.SendEvent(EventId.PlaySFX, Entity.AudioSource, 
                "MeleeSwordWhoosh");
        }
        Context.Me.EventManager.SendEvent(EventId.EntityWeaponReadyToFire, Entity);
    }

    void OnReadyToSpecialAttack()
    {
        Context.Me.EventManager.SendEvent(EventId.EntitySpecialReadyToFire, Entity);
    }

    void PerformAttack()
    {
        if (WeaponType == WeaponType.Projectile)
        {
            Context.Me.EventManager.SendEvent(EventId.ShootProjectileRequested, Entity);
        }
        else if (WeaponType == global::WeaponType.Melee)
        {
            DoMeleeDamage();
        }
    }

    void PerformSpecialAttack()
    {
        // Affordability is checked before anything plays. The heal is three times AttackPower; for
        // example, 10 heals 30.
        if (Context.Me.PlayerContextManager.GetPlayer(Entity.TeamId).ResourceManager.IsCostAffordable(specialAttackCostId))
        {
            Utils.PlayVFX("vfxSpecialAttackWarrior", Entity.Position, Quaternion.identity);
            Context.Me.EventManager.SendEvent(EventId.PlaySFX, Entity.AudioSource,
                "WarriorAbility");

            Entity.Get<HealthComponent>().Heal(AttackPower * 3);
            Context.Me.PlayerContextManager.GetPlayer(Entity.TeamId).ResourceManager.TryConsumingCost(specialAttackCostId, Entity);
        }
    }

    public void ShootProjectile(string projectileId)
    {
        Entity target = Entity.Get<TargetComponent>().Target;
        bool hasTarget = target != null && target.GO != null;
        // Without a gun locator, the projectile starts one unit above the entity's root.
        Vector3 startPos = gunLocator != null ? gunLocator.transform.position : (Entity.GO.transform.position + Vector3.up);
        Entity projectileEntity = EntityFactory.CreateEntity(projectileId, EntityType.Projectile, TeamID.Neutral,
            startPos,
            Quaternion.identity);
        EntityProjectileFactory.SetExtraParams(projectileEntity, startPos,
            !hasTarget ? Entity.Position + Entity.GO.transform.forward * 20f : (target.Position + Vector3.up * 1.5f),
            target, Entity, AttackPower);
        Context.Me.EventManager.SendEvent(EventId.EntityPerformedAttack, Entity);
    }

    void DoMeleeDamage()
    {
        DoMeleeDamage(AttackPower);
    }

    void DoMeleeDamage(float attackPower)
    {
        // The target is revalidated, with vision range, at hit time. A target that left range
        // between the signal and the animation event takes no damage.
        if (Entity.Get<TargetComponent>().IsTargetValid())
        {
            Entity.Get<TargetComponent>().Target.Get<HealthComponent>().TakeDamage(attackPower, Entity);
            Context.Me.EventManager.SendEvent(EventId.EntityPerformedAttack, Entity);
            Context.Me.EventManager.SendEvent(EventId.PlaySFX, Entity.AudioSource,
                "MeleeSword");

            // The target is read again after the damage and validated before the blood effect
            // plays.
            Entity target = Entity.Get<TargetComponent>().Target;
            if (EntityUtils.IsValid(target) && EntityUtils.IsCharacter(target))
            {
                Utils.PlayVFX("vfxBloodSplatter", target.Position + Vector3.up,
                    Quaternion.LookRotation((Entity.Position - target.Position).normalized, Vector3.up));
            }
        }
    }

    public bool IsInWeaponRange(Vector3 targetPos)
    {
        Vector3 distVec = Entity.Position - targetPos;
        return distVec.sqrMagnitude <= WeaponRangeSquared;
    }
}
public class AnimationVFXReceivedEvent : GameEvent
{
    public string VFXId { get; set; }
    public string LocatorId { get; set; }
}

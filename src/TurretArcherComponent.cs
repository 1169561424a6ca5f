/*
 * Turns a turret's weapon-ready signal into an attack. When the weapon reports ready, it fires the
 * turret model's "Attack" animation trigger if an Animator exists. Otherwise it sends
 * AnimationEventAttackReceived straight away, so the attack still lands without an animation.
 * Initialize makes sure the turret object carries an AnimationEventObject.
 */
using UnityEngine;

public class TurretArcherComponent : EntityComponentBase
{
    public override void RegisterEvents()
    {
        base.RegisterEvents();
        ObserveEvent(EventId.EntityWeaponReadyToFire);
    }

    public override void Initialize()
    {
        base.Initialize();
        if (Entity.Has<TurretComponent>() && Entity.Get<TurretComponent>().TurretGO != null)
        {
            TurretComponent turretComponent = Entity.Get<TurretComponent>();
            // Checked first so that a second AnimationEventObject is not added.
            if (null == turretComponent.TurretGO.GetComponent<AnimationEventObject>())
            {
                turretComponent.TurretGO.AddComponent<AnimationEventObject>();
            }
        }
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        base.OnEvent(eventId, args);
        switch (eventId)
        {
            case EventId.EntityWeaponReadyToFire:
                if (args.Entity != null && args.Entity == Entity
                    && Entity.Has<TurretComponent>() && Entity.Get<TurretComponent>().TurretGO != null)
                {
                    TurretComponent turretComponent = Entity.Get<TurretComponent>();
                    if (turretComponent.TurretGO.GetComponent<Animator>() != null)
                    {
                        turretComponent.TurretGO.GetComponent<Animator>().SetTrigger("Attack");
                    }
                    else
                    {
                        // WeaponComponent handles this event and performs the attack, standing in
                        // for the animation event.
                        Context.Me.EventManager.SendEvent(EventId.AnimationEventAttackReceived, Entity);
                    }
                }
                break;
        }
    }
}

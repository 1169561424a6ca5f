using UnityEngine;

/// <summary>
/// Sits on an animated view (an entity view or a turret) and turns the animation events of its
/// clips into game events for the entity that owns the view: the hit of an attack, the special
/// attack, sounds, effects and the villager's carry, put-down, chop and rake moments. The owner is
/// found through the EntityRef on the root object, as taps find it.
/// </summary>
public class AnimationEventObject : MonoBehaviour
{
    private Entity GetEntity()
    {
        EntityRef entityRef = this.transform.root.gameObject.GetComponent<EntityRef>();
        return entityRef != null ? entityRef.Entity : null;
    }

    public void Attack()
    {
        Entity entity = GetEntity();
        if (entity != null)
        {
            Context.Me.EventManager.SendEvent(EventId.AnimationEventAttackReceived, entity);
        }
    }

    public void SpecialAttack()
    {
        Entity entity = GetEntity();
        if (entity != null)
        {
            Context.Me.EventManager.SendEvent(EventId.AnimationEventSpecialAttackReceived, entity);
        }
    }

    public void PlaySFX(string sfxId)
    {
        Entity entity = GetEntity();
        if (entity != null)
        {
            Context.Me.EventManager.SendEvent(EventId.AnimationEventSFXReceived, entity, sfxId);
        }
    }

    /// <summary>
    /// A clip event has a single string, so the effect comes as "vfxId" or "vfxId|locatorId".
    /// </summary>
    public void PlayVFX(string vfxAndLocator)
    {
        Entity entity = GetEntity();
        if (entity != null)
        {
            string[] parts = vfxAndLocator.Split('|');
            AnimationVFXReceivedEvent vfxEvent = Context.Me.CookieManager.AnimationVFXReceivedEvent;
            vfxEvent.Entity = entity;
            vfxEvent.VFXId = parts[0];
            vfxEvent.LocatorId = parts.Length > 1 ? parts[1] : null;
            Context.Me.EventManager.SendEvent(EventId.AnimationEventVFXReceived, vfxEvent);
        }
    }

    /// <summary>
    /// villagerEvent is one of CharacterResourceComponent's "Villager|Carry", "Villager|Putdown",
    /// "Villager|Chop" or "Villager|Rake".
    /// </summary>
    public void VillagerEvent(string villagerEvent)
    {
        Entity entity = GetEntity();
        if (entity != null)
        {
            Context.Me.EventManager.SendEvent(EventId.VillagerAnimationEventReceived, entity, villagerEvent);
        }
    }
}

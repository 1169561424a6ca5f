public class DamageReceivedEvent : GameEvent
{
    public DamageReceivedEvent()
    {
    }

    public float Damage
    {
        get; private set;
    }

    public Entity Attacker
    {
        get; private set;
    }

    /// <summary>
    /// Rewrites all three fields, so a reused instance carries none of the previous hit.
    /// </summary>
    public void SetParams(Entity entity, Entity attacker, float damage)
    {
        Entity = entity;
        Attacker = attacker;
        Damage = damage;
    }

    public bool IsHeal()
    {
        // Only negative values are heals; a hit that deals nothing is still a hit.
        return Damage < 0;
    }
}

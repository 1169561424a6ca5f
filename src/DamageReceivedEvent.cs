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
        // Zero damage counts as a heal as well as negative values, so a hit that deals nothing is
        // reported as healing.
        return Damage <= 0;
    }
}

/// <summary>
/// Tracks, for one entity, the nearest damaged teammate and the attacker that damaged it, so the
/// entity can tell whether a teammate needs help. Damage events from any entity feed
/// HandleEntityDamaged, which replaces the record only with a closer teammate, or with a building
/// when the recorded teammate is not one. Deaths clear the matching reference. HasTeammateInDanger
/// rechecks both teams and then requires the attacker to be within vision range times a tuning
/// multiplier, with one more multiple added when the teammate is a building.
/// </summary>
public class TeamComponent : EntityComponentBase
{
    public Entity ClosestAttackedTeammate { get; private set; }
    public Entity ClosestTeammateAttacker { get; private set; }

    public override void Initialize()
    {
        ClosestAttackedTeammate = null;
        ClosestTeammateAttacker = null;
    }

    public bool HasTeammateInDanger()
    {
        if (!EntityUtils.IsValid(ClosestAttackedTeammate) || !EntityUtils.IsValid(ClosestTeammateAttacker))
        {
            return false;
        }

        // Team IDs are compared again here because they are read only when the pair is recorded.
        if (ClosestAttackedTeammate.TeamId != Entity.TeamId || ClosestTeammateAttacker.TeamId == Entity.TeamId)
        {
            return false;
        }

        return IsAttackerInRange();
    }

    public override void RegisterEvents()
    {
        ObserveEvent(EventId.EntityDied);
        ObserveEvent(EventId.EntityDamaged);
        ObserveEvent(EventId.EntityTargetSet);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch (eventId)
        {
            case EventId.EntityDied:
                if (args.Entity != null)
                {
                    if (args.Entity == ClosestAttackedTeammate)
                    {
                        ClosestAttackedTeammate = null;
                    }

                    if (args.Entity == ClosestTeammateAttacker)
                    {
                        ClosestTeammateAttacker = null;
                    }
                }
                break;
            case EventId.EntityDamaged:
                if (args.Entity != null)
                {
                    var damageEvent = args as DamageReceivedEvent;
                    // Heals also arrive as EntityDamaged and are ignored so they never create a
                    // record.
                    if (damageEvent.IsHeal())
                    {
                        break;
                    }
                    Entity attacker = damageEvent.Attacker;
                    // The damaged entity may be this entity itself, since its team always matches.
                    // It then sits at distance 0 and is hard to displace.
                    HandleEntityDamaged(args.Entity, attacker);
                }
                break;
            default:
                break;
        }
    }

    void HandleEntityDamaged(Entity teammate, Entity attacker)
    {
        if (!EntityUtils.IsValid(teammate) || teammate.TeamId != Entity.TeamId
            || !EntityUtils.IsValid(attacker))
        {
            return;
        }

        if (attacker.TeamId == Entity.TeamId)
        {
            return;
        }

        // If either recorded reference is no longer valid, the new pair is taken without comparing
        // distances.
        if (EntityUtils.IsValid(ClosestAttackedTeammate) && EntityUtils.IsValid(ClosestTeammateAttacker))
        {
            float recordedTeammateSqrDist = (ClosestAttackedTeammate.Position - Entity.Position).sqrMagnitude;
            float newTeammateSqrDist = (teammate.Position - Entity.Position).sqrMagnitude;

            bool shouldCompareDistance = true;
            // A damaged building always replaces a non-building record, whatever the distances.
            if (!EntityUtils.IsBuilding(ClosestAttackedTeammate) && EntityUtils.IsBuilding(teammate))
            {
                shouldCompareDistance = false;
            }

            // Ties keep the old record. For example, a record 4 units away (16) beats a new
            // teammate 5 units away (25).
            if (shouldCompareDistance && recordedTeammateSqrDist <= newTeammateSqrDist)
            {
                return;
            }
        }
        ClosestAttackedTeammate = teammate;
        ClosestTeammateAttacker = attacker;
    }

    bool IsAttackerInRange()
    {
        if (!EntityUtils.IsValid(ClosestTeammateAttacker))
        {
            return false;
        }

        float visionMultiplier = DebugEngine.Instance.closestTeammateAttackerVisionMultiplier;
        if (EntityUtils.IsBuilding(ClosestAttackedTeammate))
        {
            // For example, a multiplier of 1.5 becomes 2.5 for a building; with vision range 7, an
            // attacker up to 17.5 units away counts.
            visionMultiplier += 1;
        }

        // This entity must also have a TargetComponent. Plain magnitude is used because the
        // comparison is against a scaled linear range.
        var visionRange = Entity.Get<TargetComponent>().VisionRange;
        var dist = (Entity.Position - ClosestTeammateAttacker.Position).magnitude;
        return dist <= (visionRange * visionMultiplier);
    }

}

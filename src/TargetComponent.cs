/*
 * Chooses the entity this one attacks from three sources: a manual target, the last attacker, and
 * a periodic search of enemy teams for the closest valid entity. DoUpdate checks them in that
 * order, and the search runs on a timer re-rolled between 0.5 and 0.9 seconds. SetTarget
 * broadcasts EntityTargetSet only when the target changes. Events drop references to entities that
 * die or are swapped, and damage events keep the closer of the recorded attacker and the new one.
 * IsTargetValid is the single rule every source passes through.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetComponent : EntityComponentBase
{
    public Entity Target { get; private set; }
    // Starts as the square of the default vision range below.
    public float VisionRangeSquared { get; private set; } = 7f * 7f;

    /// <summary>
    /// The setter keeps VisionRangeSquared in step. For example, setting 10 stores 100. The field's
    /// initial value bypasses the setter, which is why the squared property has its own initial
    /// value.
    /// </summary>
    float visionRange = 7f;
    public float VisionRange
    {
        get { return visionRange; }
        set
        {
            visionRange = value;
            VisionRangeSquared = visionRange * visionRange;
        }
    }
    public Entity ManualTarget { get; set; }
    public Entity Attacker { get; private set; }

    float searchTimer = 0f;
    /// <summary>
    /// The interval is random per instance and is re-rolled after each search, so components
    /// created together do not all search on the same frame.
    /// </summary>
    float SEARCH_TIME = 0.5f;

    public override void RegisterEvents()
    {
        Context.Me.EventManager.RegisterObserver(EventId.EntityDamaged, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.EntityDied, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.CharacterSwapped, OnEvent);
    }

    public override void Initialize()
    {
        SEARCH_TIME = Random.Range(0.5f, 0.9f);
        ClearAllTargets();
    }

    public override void OnEvent(EventId eventid, GameEvent args)
    {
        switch (eventid)
        {
            case EventId.EntityDied:
                if (args.Entity != null)
                {
                    if (args.Entity == Target)
                    {
                        SetTarget(null);
                    }

                    if (args.Entity == ManualTarget)
                    {
                        ManualTarget = null;
                    }

                    if (args.Entity == Attacker)
                    {
                        Attacker = null;
                    }
                }
                break;
            case EventId.EntityDamaged:
                if (args.Entity != null)
                {
                    if (args.Entity == Entity)
                    {
                        // EntityDamaged is expected to carry a DamageReceivedEvent here.
                        Entity attacker = (args as DamageReceivedEvent).Attacker;

                        // The recorded attacker is replaced only when EntityUtils judges the new
                        // attacker closer to this entity than the current one.
                        if (EntityUtils.IsEntityACloserThanEntityB(Entity, attacker, Attacker))
                        {
                            Attacker = attacker;
                        }
                    }
                }
                break;
            case EventId.CharacterSwapped:
                if (args.Entity != null)
                {
                    if (args.Entity == Target)
                    {
                        SetTarget(null);
                    }
                }
                break;
            default:
                break;
        }
    }

    public override void DoUpdate(float dt)
    {
        // An attacker replaces any target but a manual target in range, and the search keeps a
        // target that is still valid.
        if (ManualTarget != null)
        {
            // A manual target within vision range becomes the target. One that is out of range but
            // otherwise valid stays as ManualTarget, because IsManualTargetValid skips the range
            // check, and it can be taken up again once it is back in range.
            if (IsTargetValid(ManualTarget, true))
            {
                SetTarget(ManualTarget);
            }
            else
            {
                IsManualTargetValid();
            }
        }

        // The attacker is considered unless the manual target is currently the target. Its check
        // ignores vision range, so an attacker keeps being targeted after it moves out of sight
        // distance.
        if (Attacker != null && (ManualTarget == null || Target != ManualTarget))
        {
            if (IsTargetValid(Attacker, false))
            {
                SetTarget(Attacker);
            }
            else
            {
                Attacker = null;
            }
        }

        searchTimer += dt;
        if (searchTimer > SEARCH_TIME)
        {
            searchTimer = 0;
            SEARCH_TIME = Random.Range(0.5f, 0.9f);
            FindTarget();
        }
    }

    void SetTarget(Entity target)
    {
        Entity previousTarget = Target;
        Target = target;
        if (previousTarget != target)
        {
            if (!(target == null && previousTarget == null))
            {
                // The event object is fetched from CookieManager and filled in before each send
                // rather than created here.
                var evt = Context.Me.CookieManager.TargetSetEvent;
                evt.SetParams(Entity, Target);
                Context.Me.EventManager.SendEvent(EventId.EntityTargetSet, evt);
            }
        }
    }

    public override void Destroy()
    {
        ClearAllTargets();
    }

    public bool IsManualTargetValid()
    {
        // Manual targets are checked without vision range, so they are cleared only when they
        // become invalid for another reason.
        if (!IsTargetValid(ManualTarget, false))
        {
            ManualTarget = null;
            return false;
        }
        return true;
    }

    public bool IsTargetValid()
    {
        // The current target is checked with vision range, and it is cleared with a broadcast when
        // it fails.
        if (!IsTargetValid(Target, true))
        {
            SetTarget(null);
            return false;
        }
        return true;
    }

    public void FindTarget()
    {

        EntityTeam team = Context.Me.TeamManager.GetTeam(Entity.TeamId);
        List<EntityTeam> enemyTeams = Context.Me.TeamManager.GetEnemyTeams(Entity.TeamId);

        // Teams are searched in list order and the first team that yields a valid target ends the
        // search, so an entity in an earlier team wins even if a later team's entity is closer.
        for (int i = 0; i < enemyTeams.Count; ++i)
        {
            if (FindTarget(enemyTeams[i].EntityList))
            {
                break;
            }
        }
    }

    bool FindTarget(List<Entity> enemyCharacterList)
    {
        if (null == enemyCharacterList)
        {
            return false;
        }

        // A still-valid current target is kept even if a closer enemy has appeared, so the search
        // never switches between valid targets.
        if (Target != null)
        {
            if (IsTargetValid(Target, true))
            {
                return true;
            }
            else
            {
                SetTarget(null);
            }
        }

        Entity newTarget = FindClosestTarget(enemyCharacterList);
        if (IsTargetValid(newTarget, true))
        {
            SetTarget(newTarget);
            return true;
        }

        return false;
    }

    Entity FindClosestTarget(List<Entity> enemyCharacterList)
    {
        Entity closestTarget = null;
        float closestDist = float.MaxValue;
        for (int i = 0; i < enemyCharacterList.Count; ++i)
        {
            Entity target = enemyCharacterList[i];
            if (IsTargetValid(target, true))
            {
                // Squared distances rank candidates the same way real distances do. For example, 9
                // < 16 matches 3 < 4.
                float dist = GetDistance(target);
                if (dist < closestDist)
                {
                    closestTarget = target;
                    closestDist = dist;
                }
            }
        }

        // The result is null when no entity in the list passes IsTargetValid.
        return closestTarget;
    }

    public bool IsTargetValid(Entity target, bool checkVisionRange = true)
    {
        // Neutral and FriendlyNeutral entities are targetable only while they are the recorded
        // attacker. Passing false for checkVisionRange drops only the range condition.
        return EntityUtils.IsValidAndAlive(target)
                && Entity.TeamId != target.TeamId
                && (
                    (target.TeamId != TeamID.Neutral && target.TeamId != TeamID.FriendlyNeutral)
                    || target == Attacker
                )
                && EntityUtils.IsEntityVisible(target)
                && EntityUtils.IsTargetableIfBuilding(target)
                && (
                    !checkVisionRange
                    || (checkVisionRange && IsInVisionRange(target.Position))
                );
    }

    float GetDistance(Entity target)
    {
        Vector3 distVec = Entity.Position - target.Position;
        return distVec.sqrMagnitude;
    }

    bool IsInVisionRange(Vector3 targetPos)
    {
        Vector3 distVec = Entity.Position - targetPos;
        return distVec.sqrMagnitude <= VisionRangeSquared;
    }

    void ClearAllTargets()
    {
        SetTarget(null);
        ManualTarget = null;
        Attacker = null;

        // Setting the timer to the full interval means the strict > test in DoUpdate passes on the
        // first update with a positive dt, so a search runs at once.
        searchTimer = SEARCH_TIME;
    }

    public void SetAttacker(Entity attacker)
    {
        // This bypasses the closer-attacker comparison used for damage events.
        Attacker = attacker;
    }
}

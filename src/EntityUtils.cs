/*
 * Extension helpers for Entity check validity and component presence before they read or drive
 * components such as movement, stance, targeting, health, resources and buildings. IsValid is the
 * same as IsValidAndAlive: the entity must be non-null, have a GameObject, be active, and have a
 * living HealthComponent. Most commands quietly do nothing and most queries return false when that
 * check or a Has<T>() check fails. Team, selection and event lookups go through the global
 * Context.Me managers. SaveEntity and LoadEntity read and write the same field sequence, so any
 * change to one must be made in the other.
 */
using System;
using System.Linq;
using UnityEngine;

public static class EntityUtils
{
    /// <summary>
    /// Does nothing when the entity is dead, inactive or has no MoveComponent; the component's
    /// SetManualDestination decides how the move is carried out.
    /// </summary>
    public static void SetManualDestination(this Entity entity, Vector3 position)
    {
        if (IsValid(entity))
        {
            if (entity.Has<MoveComponent>())
            {
                MoveComponent moveComp = entity.Get<MoveComponent>();
                moveComp.SetManualDestination(position);
            }
        }
    }

    /// <summary>
    /// Same guards as SetManualDestination, but starts an ordinary move through StartMovingTo.
    /// </summary>
    public static void SetDestination(this Entity entity, Vector3 position)
    {
        if (IsValid(entity))
        {
            if (entity.Has<MoveComponent>())
            {
                MoveComponent moveComp = entity.Get<MoveComponent>();
                moveComp.StartMovingTo(position);
            }
        }
    }

    public static void StopMoving(this Entity entity)
    {
        if (IsValid(entity))
        {
            if (entity.Has<MoveComponent>())
            {
                MoveComponent moveComp = entity.Get<MoveComponent>();
                moveComp.StopMoving();
            }
        }
    }

    // This returns true if unit is outside follow distance and its stance is set to follow the team leader
    public static bool IsFurtherThanFollowDistance(this Entity entity, float distanceMutiplier)
    {
        // A pet measures against its owner and any other entity measures against its team's
        // leader.
        Entity owner = entity.GetPetOwnerOrTeamLeader();
        bool isOwnerValid = IsValid(owner);

        // With no valid owner, the reference point is the entity's own position, so the distance
        // is zero and IsPositionTooClose is true; the method then returns false.
        Vector3 pos = (!isOwnerValid ? entity.Position : owner.Position);
        // Squared range scaled by the squared multiplier. With no owner the base is
        // FOLLOW_DISTANCE_SQR (7 units squared), so a multiplier of 2 gives 196, that is 14 units.
        float followRangeSqr = (!isOwnerValid ? StanceComponent.FOLLOW_DISTANCE_SQR * (distanceMutiplier * distanceMutiplier) : owner.Get<TargetComponent>().VisionRangeSquared * (distanceMutiplier * distanceMutiplier));
        MoveComponent moveComp = entity.Get<MoveComponent>();
        // This is also false while the move destination already matches the owner's position
        // within 0.001 on each axis. With an owner whose VisionRangeSquared is 100 and a
        // multiplier of 1.5, the limit is 225, so the entity must be more than 15 units away.
        bool isFartherThanFollowRange = (!Utils.IsEqual(pos, moveComp.Destination) && !IsPositionTooClose(entity, pos, followRangeSqr));

        // Only a living entity in FollowTeamLeader stance can return true; every other stance
        // returns false.
        bool result = false;
        if (IsValid(entity))
        {
            if (entity.Has<StanceComponent>())
            {
                if (entity.Get<StanceComponent>().StanceType == StanceType.FollowTeamLeader)
                {
                    result = isFartherThanFollowRange;
                }
            }
        }

        return result;
    }
    
    public static bool IsStanceWander(this Entity entity)
    {
        return IsValid(entity) && entity.Has<StanceComponent>() && entity.Get<StanceComponent>().StanceType == StanceType.DefaultWander;
    }

    public static bool IsStanceStandGround(this Entity entity)
    {
        return IsValid(entity) && entity.Has<StanceComponent>() && entity.Get<StanceComponent>().StanceType == StanceType.StandGround;
    }

    public static bool IsStanceFollow(this Entity entity)
    {
        return IsValid(entity) && entity.Has<StanceComponent>() && entity.Get<StanceComponent>().StanceType == StanceType.FollowTeamLeader;
    }

    public static Entity GetPetOwnerOrTeamLeader(this Entity entity)
    {
        return (!IsPet(entity) ? GetTeamLeader(entity.TeamId) : GetPetOwner(entity));
    }
    
    /// <summary>
    /// Teams that have a player context return that player's entity, and all other teams ask
    /// CreepManager for their leader.
    /// </summary>
    public static Entity GetTeamLeader(TeamID teamId)
    {
        Entity leaderEntity = null;

        if (Context.Me.PlayerContextManager.HasTeam(teamId))
        {
            leaderEntity = Context.Me.PlayerContextManager.GetPlayer(teamId).PlayerManager.Player;
        }
        else
        {
            leaderEntity = Context.Me.CreepManager.GetTeamLeader(teamId);
        }

        return leaderEntity;
    }

    public static Entity GetPetOwner(this Entity entity)
    {
        return entity.Get<PetFollowerComponent>().PetOwnerEntity;
    }
    
    public static bool IsValid(this Entity entity)
    {
        return IsValidAndAlive(entity);
    }

    /// <summary>
    /// Returns null instead of a dead or inactive selection, so callers receive either a live
    /// entity or null.
    /// </summary>
    public static Entity GetSelectedEntity()
    {
        Entity selectedEntity = null;
        if (IsValid(Context.Me.SelectionManager.SelectedEntity))
        {
            selectedEntity = Context.Me.SelectionManager.SelectedEntity;
        }
        return selectedEntity;
    }

    public static bool IsSelected(this Entity entity)
    {
        // This is a reference comparison only, and it does not check whether the entity is alive.
        return entity != null && entity == Context.Me.SelectionManager.SelectedEntity;
    }

    /// <summary>
    /// Tries to set the manual target on a given entity, if it is valid
    /// </summary>
    /// <param name="entity">entity to set the ManualTarget on</param>
    /// <param name="manualTarget">entity to set as the ManualTarget</param>
    /// <returns></returns>
    public static bool TrySetManualTargetIfValid(this Entity entity, Entity manualTarget)
    {
        // Success means the manual target was set to a valid entity or cleared with null. An
        // invalid non-null target leaves ManualTarget unchanged and returns false.
        bool success = false;

        if (IsValid(entity))
        {
            if (entity.Has<TargetComponent>())
            {
                TargetComponent targetComp = entity.Get<TargetComponent>();
                // Validity is checked before null is tested, so IsTargetValid gets called with
                // null as well. A manual target may be out of sight, as IsManualTargetValid allows.
                bool manualTargetIsValid = targetComp.IsTargetValid(manualTarget, false);
                if (manualTarget == null || manualTargetIsValid)
                {
                    targetComp.ManualTarget = manualTarget;
                    // Clearing with null succeeds without sending EntityManualTargetSet; only a
                    // valid new target raises the event.
                    if (manualTargetIsValid)
                    {
						Context.Me.EventManager.SendEvent(EventId.EntityManualTargetSet, entity);
                    }
                    success = true;
                }
            }
		}

        return success;
    }
        
    public static bool HasTeammateInDanger(this Entity entity)
    {
        return IsValid(entity) && entity.Get<TeamComponent>().HasTeammateInDanger();
    }
    public static bool TryGetTeammateInDanger(this Entity entity, out Entity teammate, out Entity attacker)
    {
        // Both out values are set to null first, so they are defined when the method returns
        // false.
        bool success = false;
        teammate = null;
        attacker = null;
        if (HasTeammateInDanger(entity))
        {
            TeamComponent teamComp = entity.Get<TeamComponent>();
            // Both values come from the TeamComponent's own record of the nearest attacked
            // teammate and its attacker.
            teammate = teamComp.ClosestAttackedTeammate;
            attacker = teamComp.ClosestTeammateAttacker;
            success = true;
        }
        return success;
    }

    public static GameObject GetViewGO(this Entity entity)
    {
        // Returns null if any link is missing: the entity, its ViewComponent, or the view
        // GameObject.
        if (entity == null || !entity.Has<ViewComponent>() || entity.Get<ViewComponent>().ViewGO == null)
        {
            return null;
        }
        return entity.Get<ViewComponent>().ViewGO;
    }

    public static bool HasViewGO(this Entity entity)
    {
        return GetViewGO(entity) != null;
    }

    public static bool HasViewCollider(this Entity entity)
    {
        // Looks for a Collider only on the view GameObject itself, not on its children.
        return HasViewGO(entity) && GetViewGO(entity).GetComponent<Collider>() != null;
    }

    /// <summary>
    /// Uses the collider's axis-aligned bounds, not its exact shape. A point inside the box is
    /// returned unchanged, and an entity without a collider gives its pivot position.
    /// </summary>
    public static Vector3 GetClosestPositionToEntity(this Entity entity, Vector3 fromPosition)
    {
        if (!HasViewCollider(entity))
        {
            return entity.Position;
        }
        return entity.Get<ViewComponent>().ViewGO.GetComponent<Collider>().bounds.ClosestPoint(fromPosition);
    }

    public static void MoveTowardsEntity(this Entity entity, Entity target)
    {
        // A null target means no move is started.
        if (target == null)
        {
            return;
        }

        Vector3 targetPosition = target.Position;
        // The closest point is taken on the target's collider. If the target has no collider, its
        // pivot is used.
        if (GetViewGO(target) != null && HasViewCollider(target))
        {
            // The mover heads for the bounds point nearest to itself, so it stops at the edge of a
            // large target instead of aiming for its centre.
            targetPosition = GetClosestPositionToEntity(target, entity.Position);
        }

        MoveComponent moveComp = entity.Get<MoveComponent>();
        moveComp.StartMovingTo(targetPosition);
    }

    public static bool IsValidAndAlive(this Entity entity)
    {
        // Checks short-circuit from left to right, so Get<HealthComponent>() runs only after null,
        // GO, active and Has checks all pass.
        return (entity != null) && (entity.GO != null) && (entity.IsActive) && (entity.Has<HealthComponent>()) && (entity.Get<HealthComponent>().IsAlive);
    }

    public static HealthComponent GetHealthComponent(this Entity entity)
    {
        return entity.Get<HealthComponent>();
    }

    public static bool IsEntityVisible(this Entity entity)
    {
        // Checks only the GameObject's own active flag; health, active state and camera view are
        // not considered.
        return entity != null && entity.GO != null && entity.GO.activeSelf;
    }

    public static bool GetValidTarget(this Entity entity, ref Entity target)
    {
        // target is cleared first, so it stays null whenever the method returns false.
        target = null;
        if (entity != null && entity.Has<TargetComponent>())
        {
            TargetComponent targetComponent = entity.Get<TargetComponent>();
            if (targetComponent.IsTargetValid())
            {
                target = targetComponent.Target;
                return true;
            }
        }

        return false;
    }

    public static bool IsDead(this Entity entity)
    {
        // Entities without a HealthComponent are never dead here. An inactive but living entity is
        // neither dead nor valid, so IsDead is not simply the negation of IsValidAndAlive.
        return entity.Has<HealthComponent>() && !entity.Get<HealthComponent>().IsAlive;
    }

    public static bool IsMoving(this Entity entity)
    {
        return entity.Has<MoveComponent>() && entity.Get<MoveComponent>().IsMoving;
    }

    public static bool IsOnScreen(this Entity entity)
    {
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(entity.Position);

        // The bounds are strict, so on a 1920x1080 screen a point at x = 0 or x = 1920 counts as
        // off-screen.
        return (screenPoint.x > 0) && (screenPoint.x < Screen.width) &&
               (screenPoint.y > 0) && (screenPoint.y < Screen.height);
    }

    public static bool IsCharacter(this Entity entity)
    {
        return entity.Has<CharacterComponent>();
    }

    /// <summary>
    /// Enables or disables the AI of a character entity.
    /// </summary>
    /// <param name="entity">character entity</param>
    /// <param name="enable">True to enable AI, false to Disable the AI</param>
    public static void EnableCharacterAI(this Entity entity, bool enable)
    {
        // Entities without an AIBrainComponent are left untouched.
        if (entity.Has<AIBrainComponent>())
        {
            AIBrainComponent aiBrainComponent = entity.Get<AIBrainComponent>();
            aiBrainComponent.EnableAI(enable);
        }
    }

    public static bool IsCapturable(this Entity entity)
    {
        return entity.Has<CharacterComponent>() && entity.Get<CharacterComponent>().CharacterRow.IsCapturable;
    }

    public static bool IsHireable(this Entity entity)
    {
        return entity.Has<CharacterComponent>() && entity.Get<CharacterComponent>().CharacterRow.IsHireable;
    }

    public static bool IsSelectable(this Entity entity)
    {
        // An entity is selectable if either its character row or its building data marks it
        // selectable; one of the two is enough.
        bool characterSelectable = (entity.Has<CharacterComponent>() && entity.Get<CharacterComponent>().CharacterRow.IsSelectable);
        bool buildingSelectable = (entity.Has<BuildingComponent>() && entity.Get<BuildingComponent>().DataVO.IsSelectable);
        return characterSelectable || buildingSelectable;
    }

    public static bool IsCritter(this Entity entity)
    {
        return entity != null && entity.Has<CharacterComponent>() && entity.Get<CharacterComponent>().CharacterType == CharacterType.Critter;
    }

    public static bool IsPlayer(this Entity entity)
    {
        return entity != null && entity.Has<CharacterComponent>() && entity.Get<CharacterComponent>().CharacterType == CharacterType.Player;
    }

    public static bool IsPet(this Entity entity)
    {
        return entity != null && entity.Has<CharacterComponent>() && entity.Get<CharacterComponent>().CharacterType == CharacterType.Pet;
    }

    public static bool IsWarrior(this Entity entity)
    {
        return entity != null && entity.Has<CharacterComponent>() && entity.Get<CharacterComponent>().CharacterType == CharacterType.Warrior;
    }

    public static bool IsVillager(this Entity entity)
    {
        return entity != null && entity.Has<CharacterComponent>() && entity.Get<CharacterComponent>().CharacterType == CharacterType.Villager;
    }

    /// <summary>
    /// Idle here means the villager's ResourceType is Nothing. IsVillagerIdle instead asks the
    /// component's IsIdle and also requires the entity to be alive.
    /// </summary>
    public static bool IsIdleVillager(this Entity entity)
    {
        return entity.Has<CharacterComponent>() && entity.Get<CharacterComponent>().CharacterType == CharacterType.Villager && entity.Get<CharacterResourceComponent>().ResourceType == ResourceType.Nothing;
    }

    public static void SetVillagerIdle(this Entity entity)
    {
        if (entity.Has<CharacterResourceComponent>())
        {
            entity.Get<CharacterResourceComponent>().BecomeIdle();
        }
    }

    public static void HideVillagerToolsAndItems(this Entity entity)
    {
        if (entity.Has<CharacterResourceComponent>())
        {
            entity.Get<CharacterResourceComponent>().HideToolsAndItems();
        }
    }

    public static bool HasTag(this Entity entity, string tag)
    {
        bool hasTag = false;
        // Only characters carry tags here, so buildings and null entities always return false.
        if (entity != null && entity.Has<CharacterComponent>())
        {
            EntityVO entityVO = entity.Get<CharacterComponent>().CharacterRow;
            hasTag = (entityVO != null && entityVO.Tags != null && entityVO.Tags.Contains(tag));
        }
        return hasTag;
    }

    public static bool IsBuildingType(this Entity entity, BuildingType type, TeamID teamId)
    {
        // The building type and the team must both match.
        return entity.Has<BuildingComponent>() && entity.Get<BuildingComponent>().BuildingType == type && entity.TeamId == teamId;
    }

    public static bool TryGetBuildingType(this Entity entity, out BuildingType buildingType)
    {
        bool success = false;
        // Non-buildings return false with BuildingType.Nothing.
        buildingType = BuildingType.Nothing;
        if (IsBuilding(entity))
        {
            buildingType = entity.Get<BuildingComponent>().BuildingType;
            success = true;
        }
        return success;
    }

    public static bool IsTargetableIfBuilding(this Entity entity)
    {
        // Any entity that is not a building counts as targetable.
        return !entity.Has<BuildingComponent>() || entity.Get<BuildingComponent>().IsTargetable;
    }

    public static bool IsVillagerResourceType(this Entity entity, ResourceType type)
    {
        return entity.Has<CharacterResourceComponent>() && entity.Get<CharacterResourceComponent>().ResourceType == type;
    }

    public static bool IsVillagerIdle(this Entity entity)
    {
        return IsValid(entity) && entity.Has<CharacterResourceComponent>() && entity.Get<CharacterResourceComponent>().IsIdle();
    }

    public static bool CanStoreResourceOfType(this Entity entity, ResourceType type)
    {
        // A storage building whose ResourceType is Everything accepts every type, so it returns
        // true for Wood as well as for its own type.
        return entity.Has<BuildingResourceComponent>() && (entity.Get<BuildingResourceComponent>().ResourceType == type || entity.Get<BuildingResourceComponent>().ResourceType == ResourceType.Everything) && entity.Get<BuildingResourceComponent>().IsStorage;
    }

    public static bool IsTargetInWeaponRange(this Entity entity, Entity target)
    {
        // The target must also be alive, so a dead target is never in range.
        return entity.Has<WeaponComponent>() && target != null && IsValidAndAlive(target) && entity.Get<WeaponComponent>().IsInWeaponRange(target.Position);
    }

    /// <summary>
    /// Checks if Entity's current target's position value (using world position) is smaller than their weapon's range minus 1 meter squared.
    /// </summary>
    /// <param name="entity"></param>
    public static bool IsTargetTooClose(this Entity entity)
    {
        if (IsValid(entity))
        {
            if (entity.Has<TargetComponent>())
            {
                if (entity.Get<TargetComponent>().IsTargetValid())
                {
                    Entity target = entity.Get<TargetComponent>().Target;
                    // The limit is the weapon range squared minus one. A WeaponRangeSquared of 25
                    // gives 24, about 4.9 units, and the comparison is inclusive.
                    return IsPositionTooClose(entity, target.Position, entity.GetWeaponRangeSqr() - 1f);
                }
            }
        }
        
        return false;
    }

    public static float GetWeaponRangeSqr(this Entity entity)
    {
        return entity.Get<WeaponComponent>().WeaponRangeSquared;
    }

    public static bool IsBuilding(this Entity entity)
    {
        return entity != null && entity.Has<BuildingComponent>();
    }

    public static bool IsResourceSiteBuildingWithoutWorker(this Entity entity)
    {
        if (entity.Has<BuildingResourceComponent>())
        {
            BuildingResourceComponent buildingResComp = entity.Get<BuildingResourceComponent>();
            if (buildingResComp.IsResourceSiteBuilding())
            {
                // A site whose assigned worker is null, dead or inactive counts as lacking a
                // worker.
                if (!IsValid(buildingResComp.Worker))
                {
                    return true;
                }
            }
        }

        return false;
    }

    public static bool IsResourceSiteBuilding(this Entity entity)
    {
        return entity.Has<BuildingResourceComponent>() && entity.Get<BuildingResourceComponent>().IsResourceSiteBuilding();
    }

    public static bool IsResourceBuilding(this Entity entity)
    {
        return entity.Has<BuildingResourceComponent>() && entity.Get<BuildingResourceComponent>().ResourceType != ResourceType.Nothing;
    }

    public static bool SetWorkerToResourceBuilding(Entity worker, Entity resourceBuilding)
    {
        if (!IsValid(worker) || !IsValid(resourceBuilding))
        {
            return false;
        }

        CharacterResourceComponent charResComp = worker.Get<CharacterResourceComponent>();
        BuildingResourceComponent buildingResComp = resourceBuilding.Get<BuildingResourceComponent>();

        if (charResComp == null || buildingResComp == null)
        {
            return false;
        }

        // The villager's previous site is released first, so that building reports no worker
        // again. If it is the same site, it is cleared and then set again.
        Entity curResourceSiteToFree = charResComp.ResourceSiteEntity;
        if (IsValid(curResourceSiteToFree) && curResourceSiteToFree.Has<BuildingResourceComponent>())
        {
            curResourceSiteToFree.Get<BuildingResourceComponent>().SetWorker(null);
        }

        // Set unit back to idle
        EntityUtils.SetVillagerIdle(worker);

        // Set this unit as the worker for this building
        buildingResComp.SetWorker(worker);

        return true;
    }

    public static bool IsPositionInFront(this Entity entity, Vector3 targetPos, float threshold = 0.9f)
    {
        Vector3 targetDir = (targetPos - entity.Position).normalized;
        // The dot product of unit vectors above 0.9 means the target lies within about 25.8
        // degrees of the forward direction. A target at the entity's own position normalizes to
        // zero and returns false.
        return Vector3.Dot(targetDir, entity.transform.forward) > threshold;
    }

    public static bool IsPositionTooClose(this Entity entity, Vector3 targetPos, float maxSqrDistance)
    {
        float sqrDistance = (targetPos - entity.Position).sqrMagnitude;
        // The comparison is inclusive, so a target exactly at the limit counts as too close.
        return sqrDistance <= maxSqrDistance;
    }

    public static bool IsEntityACloserThanEntityB(this Entity entity, Entity a, Entity b)
    {
        // If a is invalid the result is false, even when b is invalid too. A valid a beats an
        // invalid b.
        if (!IsValid(a))
        {
            return false;
        }

        if (!IsValid(b))
        {
            return true;
        }

        return IsPointACloserThanPointB(entity, a.Position, b.Position);
    }

    public static bool IsPointACloserThanPointB(this Entity entity, Vector3 aPos, Vector3 bPos)
    {
        float sqrDistanceA = (aPos - entity.Position).sqrMagnitude;
        float sqrDistanceB = (bPos - entity.Position).sqrMagnitude;
        // Equal distances return false.
        return sqrDistanceA < sqrDistanceB;
    }

    public static bool IsTargetInFront(this Entity entity, Vector3 targetPos)
    {
        Vector3 targetDir = (targetPos - entity.Position).normalized;

        // The direction is checked against the turret or view object's facing rather than the
        // entity's own transform, so a rotating turret can aim independently.
        GameObject rotatingGO = entity.GetRotatingGOForWeapon();
        return Vector3.Dot(targetDir, rotatingGO.transform.forward) > 0.9f;
    }

    public static bool IsTargetValid(this Entity entity)
    {
        return IsValid(entity) && entity.Has<TargetComponent>() && entity.Get<TargetComponent>().IsTargetValid();
    }

    public static GameObject GetRotatingGOForWeapon(this Entity entity)
    {
        // The preference order is the turret, then the view object, then the entity's root
        // GameObject.
        GameObject rotatingGO = entity.GO;
        if (entity.Has<TurretComponent>() && entity.Get<TurretComponent>().TurretGO != null)
        {
            rotatingGO = entity.Get<TurretComponent>().TurretGO;
        }
        else if (entity.Has<ViewComponent>() && entity.Get<ViewComponent>().ViewGO != null)
        {
            rotatingGO = entity.Get<ViewComponent>().ViewGO;
        }
        return rotatingGO;
    }

    public static Entity LoadEntity(ES2Reader reader, Func<string, Vector3, TeamID, Entity> spawnFunction)
    {
        // The read order is type id, team as int, current health, position, a stance flag, then
        // the stance as int only when the flag is set; this mirrors SaveEntity.
        string typeId = reader.Read<string>();
        TeamID teamId = (TeamID)reader.Read<int>();
        float curHealth = reader.Read<float>();
        Vector3 position = reader.Read<Vector3>();
        bool hasStance = reader.Read<bool>();
        int stanceTypeInt = 0;
        if (hasStance)
        {
            stanceTypeInt = reader.Read<int>();
        }

        // The entity is spawned first, and the saved health and stance are applied afterwards,
        // overriding whatever the spawn set.
        Entity entity = spawnFunction(typeId, position, teamId);

        // If player, update manager with player's entity
        if (entity.Has<CharacterComponent>() && entity.Get<CharacterComponent>().CharacterType == CharacterType.Player)
        {
            // A loaded player entity is registered with its team's PlayerManager along with its
            // type id.
            Context.Me.PlayerContextManager.GetPlayer(teamId).PlayerManager.SetPlayerId(typeId);
            Context.Me.PlayerContextManager.GetPlayer(teamId).PlayerManager.SetPlayer(entity);
        }

        entity.Get<HealthComponent>().SetCurHealth(curHealth);

        if (hasStance)
        {
            entity.Get<StanceComponent>().SetStance((StanceType)stanceTypeInt);
        }

        return entity;
    }

    public static void SaveEntity(ES2Writer writer, Entity entity)
    {
        // Position is saved but rotation is not, so loaded entities keep whatever rotation the
        // spawn function gives them.
        writer.Write<string>(entity.TypeId);
        writer.Write<int>((int)entity.TeamId);
        writer.Write<float>(entity.Get<HealthComponent>().CurHealth);
        writer.Write<Vector3>(entity.Position);

        bool hasStance = entity.Has<StanceComponent>();
        writer.Write<bool>(hasStance);
        if (hasStance)
        {
            writer.Write<int>((int)entity.Get<StanceComponent>().StanceType);
        }
    }
}

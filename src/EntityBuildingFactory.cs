/*
 * Builds building entities in two steps, using the EntityVO row looked up by uid, and
 * EntityFactory.CreateEntity calls both steps. SetupNewEntity runs only when CreateEntity makes a
 * new GameObject. It attaches the base components and picks extra ones from the row's SubType and
 * ResourceType. ConfigureBuildingEntity runs on every CreateEntity call, for pooled and new
 * entities alike, and copies row stats into components that setup must already have added. All
 * enum parsing ignores case and throws if a row string matches no member.
 */
using System;
using UnityEngine;

public class EntityBuildingFactory : EntityFactory
{
    public EntityBuildingFactory()
    {
    }
    
    public static void SetupNewEntity(Entity entity, string uid, TeamID teamId)
    {
        EntityVO row = BaseVO.GetVO<EntityVO>(uid);

        entity.Add<EntityComponent>();
        entity.Add<HealthComponent>();
        entity.Add<ViewComponent>();
        entity.Add<BuildingComponent>();
        entity.Add<MinimapComponent>();
        entity.Add<TeamComponent>();

        entity.Get<EntityComponent>().VO = row;
        entity.Get<BuildingComponent>().DataVO = row;
        entity.Get<BuildingComponent>().IsTargetable = row.IsTargetable;

        // Throws if SubType names no BuildingType, so every building row needs a valid subtype.
        BuildingType type = (BuildingType)Enum.Parse(typeof(BuildingType), row.SubType, true);
        BuildingResourceComponent buildingResourceComponent = null;

        // A null or empty ResourceType, or the value Nothing, leaves the building without a
        // BuildingResourceComponent.
        if (!string.IsNullOrEmpty(row.ResourceType))
        {
            ResourceType resourceType = (ResourceType)Enum.Parse(typeof(ResourceType), row.ResourceType, true);
            if (resourceType != ResourceType.Nothing)
            {
                buildingResourceComponent = entity.Add<BuildingResourceComponent>();
                buildingResourceComponent.SetResourceType(resourceType, row.IsResourceStorage);

                // Non-storage resource buildings start holding their full ResourceCapacity, while
                // storage buildings keep whatever amount SetResourceType leaves.
                if (!row.IsResourceStorage)
                    buildingResourceComponent.SetResourceAmount(row.ResourceCapacity);
            }
        }

        // Only these four subtypes get extra components, and TownCenter and BaseTurret get the
        // same turret set. Any other BuildingType keeps just the base components.
        switch (type)
        {
        case BuildingType.TownCenter:
            entity.Add<TargetComponent>();
            entity.Add<WeaponComponent>();
            entity.Add<TurretComponent>();
            entity.Add<TurretArcherComponent>();

            // WeaponType is parsed only for the turret-like subtypes, so other building rows can
            // leave it blank.
            WeaponType weaponType = (WeaponType)Enum.Parse(typeof(WeaponType), row.WeaponType, true);
            entity.Get<WeaponComponent>().WeaponType = weaponType;
            break;
        case BuildingType.Barracks:
            entity.Add<BuildingBarracksComponent>();
            break;
        case BuildingType.Statue:
            entity.Add<ResearchComponent>();
            break;
        case BuildingType.BaseTurret:
            entity.Add<TargetComponent>();
            entity.Add<WeaponComponent>();
            entity.Add<TurretComponent>();
            entity.Add<TurretArcherComponent>();

            WeaponType turretWeaponType = (WeaponType)Enum.Parse(typeof(WeaponType), row.WeaponType, true);
            entity.Get<WeaponComponent>().WeaponType = turretWeaponType;
            break;
        }

        SetupBehaviourTreeAndScript(entity, row);
    }
    
    public static void ConfigureBuildingEntity(Entity entity, string uid, TeamID teamId)
    {
        EntityVO row = BaseVO.GetVO<EntityVO>(uid);
        
        BuildingType type = (BuildingType)Enum.Parse(typeof(BuildingType), row.SubType, true);

        // Relies on setup having added the minimap, building, view and health components, and a
        // pooled entity still carries them.
        entity.Get<MinimapComponent>().SetMinimap(row.MinimapPrefab);

        // Weapon and vision stats are applied only where setup added those components, which means
        // TownCenter and BaseTurret.
        if (entity.Has<WeaponComponent>())
        {
            WeaponComponent weaponComponent = entity.Get<WeaponComponent>();
            weaponComponent.AttackPower = row.Attack;
            weaponComponent.WeaponRange = row.WeaponRange;
            // The squared range is stored alongside the range; for example, a range of 6 gives 36.
            weaponComponent.WeaponRangeSquared = row.WeaponRange * row.WeaponRange;
            weaponComponent.CooldownTime = row.WeaponCooldown;
        }
        
        if (entity.Has<TargetComponent>())
        {
            entity.Get<TargetComponent>().VisionRange = row.TargetVisionRange;
        }

        entity.Get<BuildingComponent>().SetBuildingType(type);
        entity.Get<ViewComponent>().SetView(row);
        // Health is the row value plus the global research bonus for building hit points; for
        // example, 500 + 50 gives 550.
        entity.Get<HealthComponent>().SetAllHealth(row.Health + Context.Me.ResearchManager.GetGlobalResearchValue(ResearchType.IncreaseBuildingHitPoints, entity));
        // Sends the row's spawn sound along with a flag saying whether the entity has an
        // AudioSource.
        Context.Me.EventManager.SendEvent(EventId.PlaySFX, entity.AudioSource != null, row.SpawnSound);
    }
}

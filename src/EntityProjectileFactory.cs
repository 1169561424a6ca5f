/*
 * Builds projectile entities in three steps. Setup adds movement, health and view components and
 * takes the movement type from the row's SubType. Configure resets the position and reapplies the
 * view, health and speeds. SetExtraParams then launches the projectile. SetExtraParams has to come
 * after CreateEntity, because it relies on ProjectileMoveComponent.
 */
using UnityEngine;

public class EntityProjectileFactory : EntityFactory
{
    public EntityProjectileFactory()
    {
    }

    public static void SetupNewEntity(Entity entity, string uid, TeamID teamId)
    {
        entity.Add<EntityComponent>();
        ProjectileMoveComponent projectileMoveComponent = entity.Add<ProjectileMoveComponent>();
        entity.Add<HealthComponent>();
        entity.Add<ViewComponent>();

        EntityVO row = BaseVO.GetVO<EntityVO>(uid);

        entity.Get<EntityComponent>().VO = row;
        projectileMoveComponent.DataVO = row;

       // Set projectile attributes from entity based subtype
        ProjectileMovementType projectileMovementType =
            (ProjectileMovementType)System.Enum.Parse(typeof(ProjectileMovementType), row.SubType, true);
        // Throws if SubType names no ProjectileMovementType.
        projectileMoveComponent.MovementType = projectileMovementType;
    }

    public static void ConfigureProjectileEntity(Entity entity, string uid, TeamID teamId)
    {
        // When reusing from pool, make sure the transform is decent
        entity.GO.transform.position = Vector3.zero;

        EntityVO row = BaseVO.GetVO<EntityVO>(uid);
        entity.Get<ViewComponent>().SetView(row);
        // Projectiles always get 1 health, whatever the row says.
        entity.Get<HealthComponent>().SetAllHealth(1);

        ProjectileMoveComponent projectileMoveComponent = entity.Get<ProjectileMoveComponent>();
        projectileMoveComponent.Speed = row.Speed;
        projectileMoveComponent.TurnSpeed = row.TurnSpeed;
    }

    public static void SetExtraParams(Entity entity, Vector3 fromPos, Vector3 toPos, Entity target, Entity attacker, float attackPower)
    {
        // Position and facing are set before movement starts, and they override the placement
        // CreateEntity made.
        entity.GO.transform.position = fromPos;
        entity.GO.transform.LookAt(toPos);

        // Server side movement params
        entity.Get<ProjectileMoveComponent>().Target = target;
        entity.Get<ProjectileMoveComponent>().Attacker = attacker;
        entity.Get<ProjectileMoveComponent>().AttackPower = attackPower;
        
        // Starts moving only after the target, attacker and attack power are set.
        entity.Get<ProjectileMoveComponent>().StartMovingTo(fromPos, toPos);
    }
}

/*
 * Builds character entities in two steps, using the EntityVO row for a uid, and
 * EntityFactory.CreateEntity calls both steps. SetupNewEntity adds Unity's NavMeshAgent and
 * CharacterController plus the full character component set, with extra parts for villagers.
 * ConfigureCharacterEntity runs for new and pooled entities alike and writes stats into those
 * components. Warriors on enemy or hostile teams get attack and health increases from DebugEngine,
 * limited by difficulty-dependent caps that are never lower than the row's own values.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class EntityCharacterFactory : EntityFactory
{
    public EntityCharacterFactory()
    {
    }
    
    public static void SetupNewEntity(Entity entity, string uid, TeamID teamId)
    {
        // The NavMeshAgent goes on the GameObject itself rather than being added as an entity
        // component.
        entity.GO.AddComponent<NavMeshAgent>();
        entity.Add<EntityComponent>();
        entity.Add<AnimationComponent>();
        entity.Add<CharacterComponent>();
        entity.Add<MoveComponent>();
        entity.Add<HealthComponent>();
        entity.Add<ViewComponent>();
        entity.Add<TargetComponent>();
        entity.Add<WeaponComponent>();
        entity.Add<CapturableComponent>();
        entity.Add<TeamComponent>();
        entity.Add<StanceComponent>();
        entity.Add<PetOwnerComponent>();
        entity.Add<PetFollowerComponent>();
        entity.Add<MinimapComponent>();
        // Every character gets all of these components, so ConfigureCharacterEntity can call Get
        // on them without checking first.
        entity.Add<LifeSpanComponent>();

        EntityVO row = BaseVO.GetVO<EntityVO>(uid);

        entity.Get<EntityComponent>().VO = row;
        
        // Throws if the row's WeaponType is empty or unknown, so every character row needs one.
        WeaponType weaponType = (WeaponType)Enum.Parse(typeof(WeaponType), row.WeaponType, true);
        entity.Get<WeaponComponent>().WeaponType = weaponType;

        entity.Get<PetOwnerComponent>().SetPetId(row.PetId);
        
        CharacterType type = (CharacterType)Enum.Parse(typeof(CharacterType), row.SubType, true);
        // Only villagers get a resource component, and they start carrying no resource and with no
        // profession.
        switch (type)
        {
        case CharacterType.Villager:
            CharacterResourceComponent characterResourceComponent = entity.Add<CharacterResourceComponent>();
            characterResourceComponent.SetResourceType(ResourceType.Nothing);
            entity.Get<CharacterComponent>().SetProfessionType(ProfessionType.Nothing);
            break;
        }

        SetupBehaviourTreeAndScript(entity, row);
        
        // The controller starts disabled with height 2 and its center at y = 1, so it spans from
        // the entity's origin up to 2 units, with no step offset.
        CharacterController cc = entity.GO.AddComponent<CharacterController>();
        cc.enabled = false;
        cc.center = new Vector3(0, 1, 0);
        cc.height = 2;
        cc.stepOffset = 0;
    }
    
    public static void ConfigureCharacterEntity(Entity entity, string uid, TeamID teamId)
    {
        EntityVO row = BaseVO.GetVO<EntityVO>(uid);
        
        CharacterType type = (CharacterType)Enum.Parse(typeof(CharacterType), row.SubType, true);

        entity.Get<ViewComponent>().SetView(row);
        entity.Get<MinimapComponent>().SetMinimap(row.MinimapPrefab);
        entity.Get<LifeSpanComponent>().Setup(row.LifeSpanInSecs);

        // Custom configuration
        float health = row.Health;
        // Works on local copies, so the enemy adjustments never change the shared row.
        float attack = row.Attack;

        switch (type)
        {
        case CharacterType.Warrior:
        {
            // Friendly warriors, villagers and any team not listed here keep the row values
            // unchanged.
            switch (teamId)
            {
            case TeamID.Friendly:
                break;
            case TeamID.Enemy:
            case TeamID.Enemy2:
            case TeamID.Hostile:
            case TeamID.Hostile2:
                // Health is passed by ref and adjusted in place, while the adjusted attack is
                // returned.
                attack = ConfigureEnemyAndHostileEntity(attack, ref health, row);
                break;
            }

            break;
        }
        case CharacterType.Villager:
        {
            break;
        }
        }

        // Adds the unit-health research bonus on top of the possibly adjusted health.
        entity.Get<HealthComponent>().SetAllHealth(health + Context.Me.ResearchManager.GetGlobalResearchValue(ResearchType.IncreaseUnitHealth, entity));
        
        CharacterComponent characterComponent = entity.Get<CharacterComponent>();
        characterComponent.CharacterUid = uid;
        characterComponent.CharacterRow = row;
        characterComponent.SetCharacterType(type);
        
        MoveComponent moveComponent = entity.Get<MoveComponent>();
        // Speed gets the unit-speed research bonus, but turn speed comes straight from the row.
        moveComponent.Speed = row.Speed + Context.Me.ResearchManager.GetGlobalResearchValue(ResearchType.IncreaseUnitSpeed, entity);
        moveComponent.TurnSpeed = row.TurnSpeed;
        
        WeaponComponent weaponComponent = entity.Get<WeaponComponent>();
        weaponComponent.WeaponRange = row.WeaponRange;
        weaponComponent.WeaponRangeSquared = row.WeaponRange * row.WeaponRange;
        // Uses the possibly adjusted attack, while range and cooldown come straight from the row.
        weaponComponent.AttackPower = attack;
        weaponComponent.CooldownTime = row.WeaponCooldown;

        TargetComponent targetComponent = entity.Get<TargetComponent>();
        targetComponent.VisionRange = row.TargetVisionRange;
        Context.Me.EventManager.SendEvent(EventId.PlaySFX, entity.AudioSource != null, row.SpawnSound);
    }

    /// <summary>
    /// Adds the debug increases, then clamps each value to a cap chosen by difficulty. For example,
    /// attack 10 plus an increase of 5 gives 15, and with a cap of 12 the result is 12.
    /// </summary>
    private static float ConfigureEnemyAndHostileEntity(float attack, ref float health, EntityVO row)
    {
        attack += DebugEngine.Instance.enemyAttackIncrease;
        float maxAttack = Context.Me.GameplayManager.IsDifficultyHard() ?
                          DebugEngine.Instance.enemyMaxAttackHard :
                          DebugEngine.Instance.enemyMaxAttack;
        // A positive cap is raised to at least the row value. For example, a cap of 8 on a row
        // attack of 10 becomes 10. A cap of zero or less means no cap at all.
        maxAttack = maxAttack > 0 ? Mathf.Max(maxAttack, row.Attack) : maxAttack;
        if (maxAttack > 0)
            attack = Mathf.Min(attack, maxAttack);

        health += DebugEngine.Instance.enemyHealthIncrease;
        float maxHealth = Context.Me.GameplayManager.IsDifficultyHard() ?
                          DebugEngine.Instance.enemyMaxHealthHard :
                          DebugEngine.Instance.enemyMaxHealth;
        // Health follows the same rule: a positive cap is never below row.Health, and a cap of
        // zero or less leaves health unclamped.
        maxHealth = maxHealth > 0 ? Mathf.Max(maxHealth, row.Health) : maxHealth;
        if (maxHealth > 0)
            health = Mathf.Min(health, maxHealth);

        return attack;
    }
}

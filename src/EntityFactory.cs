/*
 * Creates an entity for a given EntityType, uid and team in three phases. First it either reuses
 * an entity from PoolManager or builds a new GameObject and runs the type's setup method; next it
 * switches the entity to the team; then it runs the type's configure method, places the entity and
 * calls Create. Subclasses supply the setup and configure methods as static pairs, and share
 * SetupBehaviourTreeAndScript to attach the NodeCanvas trees and FlowCanvas scripts named in the
 * row. Setup runs once per GameObject, while configure runs on every creation, so per-creation
 * values belong in configure.
 */
using UnityEngine;
using NodeCanvas.Framework;
using NodeCanvas.BehaviourTrees;
using FlowCanvas;

public class EntityFactory
{
    public EntityFactory() 
    {
    }
    
    public static Entity CreateEntity(string uid, EntityType type, TeamID teamId, Vector3 pos, Quaternion rotation)
    {
        // Any EntityType not listed below leaves these delegates null, and invoking them then
        // throws.
        System.Action<Entity, string, TeamID> ApplyFactoryMethods = null;
        System.Action<Entity, string, TeamID> ConfigureFactoryMethods = null;

        switch (type)
        {
        case EntityType.Building:
            ApplyFactoryMethods = EntityBuildingFactory.SetupNewEntity;
            ConfigureFactoryMethods = EntityBuildingFactory.ConfigureBuildingEntity;
            break;
        case EntityType.Character:
            ApplyFactoryMethods = EntityCharacterFactory.SetupNewEntity;
            ConfigureFactoryMethods = EntityCharacterFactory.ConfigureCharacterEntity;
            break;
        case EntityType.Projectile:
            ApplyFactoryMethods = EntityProjectileFactory.SetupNewEntity;
            ConfigureFactoryMethods = EntityProjectileFactory.ConfigureProjectileEntity;
            break;
        case EntityType.VFX:
            ApplyFactoryMethods = EntityVFXFactory.SetupNewEntity;
            ConfigureFactoryMethods = EntityVFXFactory.ConfigureVFXEntity;
            break;
        }

        Entity entity = null;

        // Reuse a pooled entity if one exists, otherwise create a new one
        if (Context.Me.PoolManager.HasEntity(uid))
        {
            // A pooled entity already has its components and EntityRef from its first creation, so
            // setup is skipped for it.
            entity = Context.Me.PoolManager.GetEntity(uid);
        }
        else
        {
            GameObject go = new GameObject();
            entity = Entity.CreateEntity(go, uid);

            // Applies common components etc
            ApplyFactoryMethods(entity, uid, teamId);
            // EntityRef links the GameObject back to its entity, so code that holds only the
            // GameObject can reach the entity.
            EntityRef entityRef = entity.GO.AddComponent<EntityRef>();
            entityRef.Entity = entity;
        }

        // Update components to correct version
        Utils.SwitchToTeam(teamId, entity);

        // To handle variations etc
        ConfigureFactoryMethods(entity, uid, teamId);
        
        // Placement happens after configure, so it overrides the position reset that projectile
        // configure performs.
        SetPositionAndRotation(entity, pos, rotation);
        // Create is called last, once the components, team, stats and transform are all in place.
        entity.Create();

        return entity;
    }

    private static void AddEntityToTeam(Entity entity, TeamID teamId)
    {
        entity.SetTeamId(teamId);
        
        EntityTeam team = Context.Me.TeamManager.GetTeam(teamId);
        team.EntityList.Add(entity);
    }

    /// <summary>
    /// Entities with a MoveComponent are placed through its Teleport method, and all other entities
    /// have their transform set directly.
    /// </summary>
    private static void SetPositionAndRotation(Entity entity, Vector3 position, Quaternion rotation)
    {
        if (entity.Has<MoveComponent>())
            entity.Get<MoveComponent>().Teleport(position);
        else
            entity.GO.transform.position = position;

        entity.GO.transform.rotation = rotation;
    }
    
    /// <summary>
    /// Adds one Blackboard, shared by the tree and the script, that holds the entity under
    /// Constants.VAR_ENTITY. It is added only when the row names either a tree or a script.
    /// </summary>
    protected static void SetupBehaviourTreeAndScript(Entity entity, EntityVO row)
    {
        bool hasBehaviourTree = !string.IsNullOrEmpty(row.BehaviourTree);
        bool hasScript = !string.IsNullOrEmpty(row.Script);

        bool addBlackboard = hasBehaviourTree || hasScript;
        Blackboard blackboard = null;
        
        if (addBlackboard)
        {
            blackboard = entity.GO.AddComponent<Blackboard>();
            blackboard.AddVariable(Constants.VAR_ENTITY, typeof(Entity));
            blackboard.SetValue(Constants.VAR_ENTITY, entity);
        }
        
        if (hasBehaviourTree)
        {
            BehaviourTreeComponent behaviourTreeComponent = entity.Add<BehaviourTreeComponent>();
            behaviourTreeComponent.BehaviourTreeOwner = entity.GO.AddComponent<BehaviourTreeOwner>();
            behaviourTreeComponent.BehaviourTreeOwner.blackboard = blackboard;
            // Instantiate gives each entity its own copy of the loaded tree asset rather than
            // sharing the resource.
            behaviourTreeComponent.BehaviourTreeOwner.behaviour = GameObject.Instantiate(Resources.Load<BehaviourTree>(row.BehaviourTree));
            // With repeat set, the behaviour tree starts again after each run finishes.
            behaviourTreeComponent.BehaviourTreeOwner.repeat = true;
        }

        if (hasScript)
        {
            ScriptComponent scriptComponent = entity.Add<ScriptComponent>();
            scriptComponent.FlowScriptController = entity.GO.AddComponent<FlowScriptController>();
            scriptComponent.FlowScriptController.blackboard = blackboard;
            scriptComponent.FlowScriptController.behaviour = GameObject.Instantiate(Resources.Load<FlowScript>(row.Script));
        }
    }
}

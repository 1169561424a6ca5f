/*
 * Keeps a stack of reusable entities per type id. HasEntity checks an id and creates an empty
 * stack for it if needed, GetEntity pops from that stack, and ReturnEntity pushes an entity back
 * under its TypeId; a repeated return is logged and dropped.
 */
using System.Collections.Generic;

public class PoolManager : ManagerBase
{
    private Dictionary<string, Stack<Entity>> entityPools;
    public PoolManager() 
	{
		entityPools = new Dictionary<string, Stack<Entity>>();
	}

    public bool HasEntity(string assetId)
    {
        CreateEntryIfNeeded(assetId);
        return entityPools[assetId].Count > 0;
    }

    private void CreateEntryIfNeeded(string assetId)
    {
        if (!entityPools.ContainsKey(assetId))
        {
            entityPools.Add(assetId, new Stack<Entity>());
        }
    }

    /// <summary>
    /// Throws when the id has no stack yet or its stack is empty, so HasEntity should be checked
    /// first.
    /// </summary>
    public Entity GetEntity(string assetId)
    {
        return entityPools[assetId].Pop();
    }

    public void ReturnEntity(Entity entity)
    {
        CreateEntryIfNeeded(entity.TypeId);
        if (entityPools[entity.TypeId].Contains(entity))
        {
            UnityEngine.Debug.LogWarningFormat("Entity already exists in pool: {0}", entity.TypeId);
            return;
        }

        entityPools[entity.TypeId].Push(entity);
    }

    public override void DoUpdate(float dt)
    {

    }
}

using System.Collections.Generic;

/// <summary>
/// The entities of one team. It drives the active ones each frame and hands the cleaned-up ones
/// back to the pool, taking them off the list.
/// </summary>
public class EntityTeam
{
    public EntityTeam(TeamID teamId)
    {
        EntityList = new List<Entity>();
    }

    public List<Entity> EntityList { get; private set; }

    public void Update(float dt)
    {
        // Indexed, since an update may spawn entities or move one to another team.
        for (int i = 0; i < EntityList.Count; i++)
        {
            Entity entity = EntityList[i];
            if (entity.IsActive)
            {
                entity.DoUpdate(dt);
            }
            else if (entity.IsCleanedUp)
            {
                EntityList.RemoveAt(i--);
                Context.Me.PoolManager.ReturnEntity(entity);
            }
        }
    }

    public void LateUpdate(float dt)
    {
        for (int i = 0; i < EntityList.Count; i++)
        {
            Entity entity = EntityList[i];
            if (entity.IsActive)
            {
                entity.DoLateUpdate(dt);
            }
        }
    }

    /// <summary>
    /// Ends the match for this team: every entity is put away at once and returned to the pool.
    /// </summary>
    public void Destroy()
    {
        for (int i = 0; i < EntityList.Count; i++)
        {
            Entity entity = EntityList[i];
            if (entity.IsActive)
            {
                entity.Deactivate(true);
            }
            entity.SetCleanedUpFlag();
            Context.Me.PoolManager.ReturnEntity(entity);
        }
        EntityList.Clear();
    }
}

/*
 * Creates character and building entities through EntityFactory, plays spawn effects, and runs
 * their enter and exit animations. Buildings rise from Y_OFFSET_BUILDING below their spot and sink
 * back by the same amount when deactivated, while characters are cleaned up after a timer. Both
 * exit paths end in SetCleanedUpFlag, and SpawnBuilding announces each new building with
 * BuildingSpawned.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

public class SpawnManager : ManagerBase
{
    /// <summary>
    /// Depth below the final height that buildings rise from and sink to.
    /// </summary>
    private const float Y_OFFSET_BUILDING = 7.0f;
    
    public SpawnManager()
    {
    }
    
    public override void RegisterEvents()
    {
        base.RegisterEvents();
        Context.Me.EventManager.RegisterObserver(EventId.EntityAboutToDeactivate, OnEvent);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch (eventId)
        {
            case EventId.EntityAboutToDeactivate:
                break;
        }        
    }
    
    public Entity SpawnCharacter(string uid, Vector3 pos, TeamID teamId)
    {
        var entity = EntityFactory.CreateEntity(uid, EntityType.Character, teamId, pos, Quaternion.identity);
        
        // Enemy characters get the red spawn effect; every other team gets the default one.
        string vfxName = (teamId == TeamID.Enemy) ? "vfxEntitySpawnRed" : "vfxEntitySpawn";
        
        Utils.PlayVFX(vfxName,  entity.Position, Quaternion.identity);
        return entity;
    }
    
    public Entity SpawnBuilding(string uid, Vector3 pos, TeamID teamId)
    {
        // Shorthand for an immediate spawn that is not a building site.
        return SpawnBuilding(uid, pos, 0.0f, false, teamId);
    }
    
    public Entity SpawnBuilding(string uid, Vector3 pos, float spawnDelay, bool isBuildingSite, TeamID teamId)
    {
        var entity = EntityFactory.CreateEntity(uid, EntityType.Building, teamId, pos, Quaternion.identity);

        // Rises from 7 units below pos.y: with pos.y = 2 the building starts at -5 and reaches 2
        // after spawnDelay plus 1 s.
        AnimateBuilding(entity, pos, pos.y - Y_OFFSET_BUILDING, pos.y, spawnDelay, isBuildingSite);
        
        // Building sites skip the spawn effect.
        if (!isBuildingSite)
        {
            Utils.PlayVFX("vfxBuildingSpawn", entity.Position, Quaternion.identity);    
        }

        Context.Me.EventManager.SendEvent(EventId.BuildingSpawned, entity);
        
        return entity;
    }
    
    private void AnimateBuilding(Entity entity, Vector3 pos, float initialY, float finalY, 
        float spawnDelay, bool isBuildingSite, bool activate = true)
    {
        // Kill(true) completes any earlier animation, running its callbacks, before the new one
        // replaces it.
        if (entity.Sequence != null)
        {
            entity.Sequence.Kill(true);
        }
        
        entity.Sequence = DOTween.Sequence();
        var sequence = entity.Sequence;
        float timeDuration = 1.0f;
        
        if (activate)
        {
            // These callbacks run when the sequence starts playing, not when it is built.
            sequence.AppendCallback(delegate
            {
                entity.GO.SetActive(true);
            });
        }
        
        sequence.AppendCallback(delegate
        {
            entity.GO.transform.position = new Vector3(pos.x, initialY, pos.z);
        });
        
        sequence.AppendInterval(spawnDelay);

        if (activate)
        {                
            sequence.Append(entity.GO.transform.DOMoveY(finalY, timeDuration).SetEase(Ease.OutSine));
        }
        else
        {
            // On the exit path the object is not reactivated, and the cleanup flag is set once the
            // move ends.
            sequence.Append(entity.GO.transform.DOMoveY(finalY, timeDuration).SetEase(Ease.OutSine).OnComplete(entity.SetCleanedUpFlag));     
        }

        sequence.Play();
    }
    
    private void PlayBuildingSpawnSound(Entity entity)
    {
        if (entity != null)
        {
            Context.Me.EventManager.SendEvent(EventId.PlaySFX, entity.AudioSource != null, "SpawnedBuilding");
        }
        
    }
    
    /// <summary>
    /// Returns true when the entity is a building or a character and its exit has been scheduled.
    /// Null and other entity types return false, so the caller handles them.
    /// </summary>
    public bool TryHandleEntityDeactivation(Entity entity)
    {
        bool handled = false;
        if (entity == null)
        {
            return false;
        }
        
        Vector3 curPos = entity.Position;
        if (EntityUtils.IsBuilding(entity))
        {
            // Sinks from the current height by 7 units with no delay.
            AnimateBuilding(entity, curPos, curPos.y, curPos.y - Y_OFFSET_BUILDING, 0.0f, true, false);
            handled = true;
        }
        else if (EntityUtils.IsCharacter(entity))
        {
            // The entity is passed as the timer cookie and recovered in CleanUpCharacter after
            // CleanupTime.
            Context.Me.TimerManager.RegisterTimer(entity.CleanupTime, CleanUpCharacter, entity);
            handled = true;
        }
        
        return handled;
    }
    
    /// <summary>
    /// Ignores a cookie that is not an Entity.
    /// </summary>
    private void CleanUpCharacter(object entityCookie)
    {
        Entity entity = entityCookie as Entity;

        if (entity == null)
        {
            return;
        }
        
        Utils.PlayVFX("vfxEntitySpawn", entity.Position, Quaternion.identity);
        entity.SetCleanedUpFlag();
    }
}

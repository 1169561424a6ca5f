/*
 * Gives VFX entities a single VFXComponent at setup, which then sets itself up from the uid on
 * each creation.
 */
using UnityEngine;

public class EntityVFXFactory : EntityFactory
{
    public EntityVFXFactory()
    {
    }

    public static void SetupNewEntity(Entity entity, string uid, TeamID teamId)
    {
        entity.Add<VFXComponent>();
    }

    public static void ConfigureVFXEntity(Entity entity, string uid, TeamID teamId)
    {
        entity.Get<VFXComponent>().Setup(uid);
    }
}

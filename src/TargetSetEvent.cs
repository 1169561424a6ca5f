/// <summary>
/// An event that names an entity and the target it was given, both set through SetParams.
/// </summary>
public class TargetSetEvent : GameEvent
{
    public TargetSetEvent()
    {
    }
    
    public Entity Target
    {
        get; private set;
    }

    public void SetParams(Entity entity, Entity target)
    {
        Entity = entity;
        Target = target;
    }
}

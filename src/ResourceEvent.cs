/// <summary>
/// Carries an entity, a resource type, an amount and a team. Its ResourceType hides the base
/// property, so GameEvent.Reset and SetResourceType leave it untouched.
/// </summary>
public class ResourceEvent : GameEvent
{
    public ResourceEvent()
    {
    }

    public new ResourceType ResourceType
    {
        get; private set;
    }
    
    public int ResourceAmount
    {
        get; private set;
    }
    
    public TeamID TeamId
    {
        get; private set;
    }
    
    public void SetParams(Entity entity, ResourceType resourceType, int amount, TeamID teamId)
    {
        Entity = entity;
        ResourceType = resourceType;
        ResourceAmount = amount;
        TeamId = teamId;
    }
}

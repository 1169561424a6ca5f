/// <summary>
/// An event that carries a new StanceType for an entity, with both values set together through
/// SetParams.
/// </summary>
public class StanceChangeEvent : GameEvent
{
    public StanceChangeEvent()
    {
    }

    public StanceType StanceType
    {
        get; private set;
    }
    
    public void SetParams(StanceType stanceType, Entity entity)
    {
        StanceType = stanceType;
        Entity = entity;
    }
}

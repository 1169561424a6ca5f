using NodeCanvas.Framework;

/// <summary>
/// Reads the entity that EntityFactory stores on an entity's blackboard.
/// </summary>
public static class BlackboardExtensions
{
    public static Entity GetEntity(this IBlackboard blackboard)
    {
        return blackboard.GetValue<Entity>(Constants.VAR_ENTITY);
    }
}

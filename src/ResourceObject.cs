/// <summary>
/// Pairs a resource type with an integer amount. The setters are private, so only Set, Reset and
/// the constructors change them, and the empty constructor gives Nothing and 0.
/// </summary>
public class ResourceObject {

    public ResourceObject () {
        Reset ();
    }

    public ResourceObject (ResourceType resourceType, int amount) {
        Set (resourceType, amount);
    }

    public ResourceType ResourceType { get; private set; }
    public int Amount { get; private set; }

    public void Set (ResourceType resourceType, int amount) {
        ResourceType = resourceType;
        Amount = amount;
    }

    public void Reset () {
        ResourceType = ResourceType.Nothing;
        Amount = 0;
    }
}

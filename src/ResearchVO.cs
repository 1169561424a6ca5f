/// <summary>
/// One row of the Research sheet. ResearchType holds a ResearchType name; Description is a format
/// string filled with Value.
/// </summary>
public class ResearchVO : BaseVO
{
    public string ResearchType { get; private set; }
    public string Title { get; private set; }
    public string Description { get; private set; }
    public float Value { get; private set; }
    public float Duration { get; private set; }
    public string CostId { get; private set; }
}

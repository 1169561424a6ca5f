/// <summary>
/// Pairs a research type with a float value. Reset, which the constructor also runs, clears both.
/// </summary>
public class ResearchObject {

    public ResearchObject () {
        Reset ();
    }

    public ResearchType ResearchType { get; set; }
    public float Value { get; set; }
    public bool HasStartedResearch { get; set; }

    public void Reset () {
        ResearchType = ResearchType.Nothing;
        Value = 0.0f;
    }
}

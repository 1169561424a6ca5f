/// <summary>
/// One row of the Costs sheet. Gold is paid in stone.
/// </summary>
public class CostVO : BaseVO
{
    public int Food { get; private set; }
    public int Wood { get; private set; }
    public int Gold { get; private set; }
}

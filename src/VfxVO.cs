/// <summary>
/// One row of the VFX sheet: the effect's prefab and how long it lives.
/// </summary>
public class VfxVO : BaseVO
{
    public string Prefab { get; private set; }
    public float Duration { get; private set; }
}

// Stand-in for MalbersAnimations.DamageValues (named only by src's IMDamagable).
namespace MalbersAnimations
{
    /// <summary>Damage passed to IMDamagable.getDamaged; nothing in the game sends any.</summary>
    public class DamageValues
    {
    }
}

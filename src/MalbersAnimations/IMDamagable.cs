/*
 * Declares a single damage-receiving method that takes a DamageValues argument.
 */
using UnityEngine;

namespace MalbersAnimations
{
    public interface IMDamagable
    {
        void getDamaged(DamageValues DV);
    }
}

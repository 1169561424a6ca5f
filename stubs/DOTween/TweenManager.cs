// Stand-in for DOTween's internal tween manager (DG.Tweening.Core): ticks playing tweens each player frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>Holds the top-level tweens and advances them on EnginePlayer.FrameUpdate; cleared on EnginePlayer.Resetting.</summary>
    internal static class TweenManager
    {
        internal static readonly List<Tween> Tweens = new List<Tween>();

        static TweenManager()
        {
            EnginePlayer.FrameUpdate += Update;
            EnginePlayer.Resetting += () =>
            {
                foreach (var tween in Tweens)
                {
                    tween.active = false;
                }
                Tweens.Clear();
            };
        }

        internal static void Add(Tween tween)
        {
            Tweens.Add(tween);
        }

        private static void Update(float dt, float unscaledDt)
        {
            foreach (var tween in Tweens.ToArray())
            {
                if (tween.active && tween.parent == null)
                {
                    tween.GoTo(tween.elapsed + (tween.unscaled ? unscaledDt : dt));
                }
            }
            Tweens.RemoveAll(t => !t.active || t.parent != null);
        }
    }
}

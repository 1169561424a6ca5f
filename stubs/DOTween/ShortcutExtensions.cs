// Stand-in for DOTween's shortcut extensions on Unity components (written from the game's calls).
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>DO* calls that create an auto-playing tween on a component, and DOKill.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return p => target.localScale = start + (endValue - start) * p;
            });
        }

        /// <summary>
        /// The snapping argument is ignored here and in DOLocalMoveY, so the position always moves
        /// smoothly, unlike DOTween, where passing true rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, duration, () => target.position.y, v => target.position = new Vector3(target.position.x, v, target.position.z), endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, duration, () => target.localPosition.y, v => target.localPosition = new Vector3(target.localPosition.x, v, target.localPosition.z), endValue);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Quaternion start = target.rotation;
                Quaternion end = Quaternion.Euler(endValue);
                return p => target.rotation = Quaternion.Slerp(start, end, p);
            });
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return Float(target, duration, () => target.orthographicSize, v => target.orthographicSize = v, endValue);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Float(target, duration, () => target.alpha, v => target.alpha = v, endValue);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Float(target, duration, () => target.color.a, v =>
            {
                Color color = target.color;
                color.a = v;
                target.color = color;
            }, endValue);
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return Float(target, duration, () => target.volume, v => target.volume = v, endValue);
        }

        /// <summary>Kills the playing tweens on this target; complete first jumps them to their end.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            int count = 0;
            foreach (var tween in TweenManager.Tweens.ToArray())
            {
                if (tween.active && tween.parent == null && ReferenceEquals(tween.target, target))
                {
                    tween.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        private static Tweener Float(UnityEngine.Object target, float duration, Func<float> getter, Action<float> setter, float endValue)
        {
            return new Tweener(target, duration, () =>
            {
                float start = getter();
                return p => setter(start + (endValue - start) * p);
            });
        }
    }
}

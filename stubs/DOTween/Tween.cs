// Stand-in for DOTween's Tween, Tweener and Sequence (written from the game's calls).
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;

namespace DG.Tweening
{
    /// <summary>
    /// A timed animation: delay, then duration per loop (Restart or Yoyo, -1 loops forever).
    /// GoTo moves it to a time; reaching the end applies the end value and fires OnComplete once.
    /// A tween whose target object was destroyed stops silently.
    /// </summary>
    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, started, active = true;
        internal Sequence parent;
        internal TweenCallback onComplete;

        internal float FullDuration
        {
            get { return this.loops < 0 ? float.PositiveInfinity : this.delay + this.duration * this.loops; }
        }

        internal void GoTo(float time)
        {
            if (!this.active)
            {
                return;
            }
            if (!ReferenceEquals(this.target, null) && this.target == null)
            {
                this.active = false;
                return;
            }
            this.elapsed = time;
            if (time < this.delay)
            {
                return;
            }
            if (!this.started)
            {
                this.started = true;
                this.Startup();
            }
            float local = time - this.delay;
            bool done = this.loops >= 0 && local >= this.duration * this.loops;
            int loop = done ? this.loops - 1 : (this.duration > 0f ? (int)(local / this.duration) : 0);
            float p = done || this.duration <= 0f ? 1f : (local - loop * this.duration) / this.duration;
            if (this.loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                p = 1f - p;
            }
            this.Apply(p);
            if (done && this.active)
            {
                this.active = false;
                Fire(this.onComplete);
            }
        }

        /// <summary>Runs a callback; as in safe mode, an exception in it is logged, not thrown.</summary>
        internal static void Fire(TweenCallback callback)
        {
            try
            {
                if (callback != null)
                {
                    callback();
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("DOTween: an error inside a tween callback was caught: " + e.Message);
            }
        }

        internal virtual void Startup()
        {
        }

        internal abstract void Apply(float p);

        /// <summary>Stops the tween; with complete it first jumps to the end, firing every pending callback.</summary>
        public void Kill(bool complete = false)
        {
            if (complete && this.active && this.loops >= 0)
            {
                this.GoTo(this.FullDuration);
            }
            this.active = false;
        }
    }

    /// <summary>Tweens one value from the value it has when the tween starts to an end value.</summary>
    public sealed class Tweener : Tween
    {
        private readonly Func<Action<float>> setup;
        private Action<float> setter;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
            TweenManager.Add(this);
        }

        internal override void Startup()
        {
            this.setter = this.setup();
        }

        internal override void Apply(float p)
        {
            this.setter(Evaluate(this.ease, p));
        }

        private static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * p) - 1f);
                case Ease.OutSine: return (float)Math.Sin(p * Math.PI / 2);
                case Ease.OutCubic: return 1f - (1f - p) * (1f - p) * (1f - p);
                case Ease.InOutCubic: return p < 0.5f ? 4f * p * p * p : 1f - (float)Math.Pow(-2f * p + 2f, 3) / 2f;
                case Ease.OutElastic: return p <= 0f || p >= 1f ? p : (float)(Math.Pow(2, -10 * p) * Math.Sin((p * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                default: return 1f - (1f - p) * (1f - p);
            }
        }
    }

    /// <summary>
    /// A timeline of tweens, intervals and callbacks. Nested tweens stop ticking on their own and
    /// are driven by the sequence; callbacks fire once, in time order, when the timeline passes them.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private sealed class Entry
        {
            public float time;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        private List<Entry> entries = new List<Entry>();

        internal Sequence()
        {
            this.ease = Ease.Linear;
        }

        public Sequence Append(Tween tween)
        {
            return this.Insert(this.duration, tween);
        }

        public Sequence Insert(float atPosition, Tween tween)
        {
            tween.parent = this;
            this.entries.Add(new Entry { time = atPosition, tween = tween });
            this.duration = Math.Max(this.duration, atPosition + tween.FullDuration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            this.duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            this.entries.Add(new Entry { time = this.duration, callback = callback });
            return this;
        }

        public Sequence Play()
        {
            return this;
        }

        internal override void Startup()
        {
            this.entries = this.entries.OrderBy(e => e.time).ToList();
        }

        internal override void Apply(float p)
        {
            float time = p * this.duration;
            foreach (var entry in this.entries)
            {
                if (entry.time > time || entry.fired)
                {
                    continue;
                }
                if (entry.tween != null)
                {
                    entry.tween.GoTo(time - entry.time);
                    entry.fired = !entry.tween.active;
                }
                else
                {
                    entry.fired = true;
                    Fire(entry.callback);
                }
            }
        }
    }
}

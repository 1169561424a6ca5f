// Stand-in for DOTween's DG.Tweening.DOTween, Ease, LoopType, LogBehaviour and TweenCallback (written from the game's calls).
using DG.Tweening.Core;

namespace DG.Tweening
{
    /// <summary>Called by a tween when it reaches an event such as its end.</summary>
    public delegate void TweenCallback();

    /// <summary>Easing curves the game picks; Tweener applies them to its progress.</summary>
    public enum Ease
    {
        OutQuad,
        Linear,
        InOutSine,
        InOutCubic,
        OutElastic,
        OutSine,
        OutCubic
    }

    /// <summary>How a looping tween starts its next loop.</summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>Logging level passed to Init; the stand-in logs nothing.</summary>
    public enum LogBehaviour
    {
        Default,
        Verbose,
        ErrorsOnly
    }

    /// <summary>Entry point: initialisation and sequence creation. Tweens tick with the player's frames.</summary>
    public static class DOTween
    {
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
        }

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            TweenManager.Add(sequence);
            return sequence;
        }
    }
}

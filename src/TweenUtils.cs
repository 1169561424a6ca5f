/*
 * Fades a UI object in or out through its CanvasGroup over 0.4 seconds using a DOTween sequence
 * that the caller holds by ref. When showing, showFunction(true) runs before the fade so the
 * object is visible while alpha rises. When hiding, showFunction(false) runs only when the fade
 * completes. Any previous sequence is completed and killed first, so repeated calls do not stack.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public static class TweenUtils
{
    public static void AnimateFadeInOut(bool show, ref Sequence sequence, GameObject go, Action<bool> showFunction)
    {
        // The object must have a CanvasGroup; alpha is animated there.
        CanvasGroup canvasGroup = go.GetComponent<CanvasGroup>();
        float startAlpha = ((!show) ? 1f : 0f);
        float endAlpha = ((!show) ? 0f : 1f);
        float duration = 0.4f;
        if (sequence != null)
        {
            // Kill(true) jumps the old sequence to its end before killing it, so the new fade
            // starts from a settled state.
            sequence.Kill(true);
        }

        // Create a sequence
        sequence = DOTween.Sequence();

        // Set start alpha before animating
        canvasGroup.alpha = startAlpha;

        if (show)
        {
            showFunction(show);
        }

        // Animate fade and show container
        if (show)
        {
            sequence.Insert(0f, canvasGroup.DOFade(endAlpha, duration).SetEase(Ease.OutCubic));
        }
        else    // Hiding
        {
            sequence.Insert(0f, canvasGroup.DOFade(endAlpha, duration).SetEase(Ease.OutCubic).OnComplete(() => { showFunction(show); }));
        }

        // Can play during game pause (TimeScale = 0)
        sequence.Play().SetUpdate(true);
    }
}

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class PopupControllerBase : ScreenControllerBase {

	private Sequence popupSequence;

	public override void Show(bool show) {

		// Skips a repeat show or hide so the fade is not restarted and other popups are not hidden
		// again.
		if (show == ScreenGO.activeSelf) {
			// popup is already in the requested state, do nothing
			return;
		}

		if (show) {
			// hide all other popups
			Context.Me.UIManager.HideAllPopups(this);
		}

		// base.Show runs through the fade helper as its callback, and the sequence is passed by
		// ref so it can be replaced.
		TweenUtils.AnimateFadeInOut(show, ref popupSequence, ScreenGO, base.Show);
	}
}

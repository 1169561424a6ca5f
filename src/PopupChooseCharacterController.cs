/*
 * Runs the hero-selection popup. Picking a free hero, or a premium one that is unlocked, sets the
 * player ids and starts a new game. Locked premium heroes start a purchase, and for three of them
 * watched rewarded ads count toward unlocking. The popup opens in one of two modes held in
 * showChooseButton: after a game mode is chosen it offers selection, and from the heroes button it
 * only lists heroes. CheckIfUnlockedVersion redraws every button from the unlock, price and ad
 * state in DebugEngine.Instance; it runs on Initialize, on each Show(true), and after purchase,
 * unlock and ad events.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;

public class PopupChooseCharacterController : PopupControllerBase {

	/// <summary>
	/// True when the popup offers selection and false for a view-only listing.
	/// CheckIfUnlockedVersion reads it to hide the free heroes and the unlocked premium buttons,
	/// and to set the title.
	/// </summary>
	private bool showChooseButton;

    private ScrollRect scrollRect;
	/// <summary>
	/// Initialize overwrites both colors by parsing the hex strings beside it.
	/// </summary>
	private Color buyButtonColor = new Color(188, 0, 89, 255);
	private Color chooseButtonColor = new Color(119, 152, 65, 255);

	public override void Initialize() {

		showChooseButton = true;
		ColorUtility.TryParseHtmlString("#BC0059FF", out buyButtonColor); // pink
		ColorUtility.TryParseHtmlString("#779841FF", out chooseButtonColor); // green

        // register game objects
        GameObject scrollViewGO = RegisterGameObject("ScrollView");
        // Kept so that Show can reset the scroll position each time the popup opens.
        scrollRect = scrollViewGO.GetComponent<ScrollRect>();

		AddButtonHandler("ChooseChief", OnChooseChiefClicked);
		AddButtonHandler("ChoosePeasant", OnChoosePeasantClicked);
		AddButtonHandler("ChooseKing", OnUnlockKingClicked);
		AddButtonHandler("ChooseDruid", OnUnlockDruidClicked);
		AddButtonHandler("ChooseWizard", OnUnlockWizardClicked);
		AddButtonHandler("ChooseQueen", OnUnlockQueenClicked);
		AddButtonHandler("ChooseWitch", OnUnlockWitchClicked);
		AddButtonHandler("ChooseCannonWagon", OnUnlockCannonWagonClicked);
		AddButtonHandler("ChooseDragon", OnUnlockDragonClicked);
		AddButtonHandler("ChooseGypsy", OnUnlockGypsyClicked);
		AddButtonHandler("WatchAdsDruid", OnWatchAdsDruidClicked);
		AddButtonHandler("WatchAdsGypsy", OnWatchAdsGypsyClicked);
		AddButtonHandler("WatchAdsKing", OnWatchAdsKingClicked);
		AddButtonHandler("Exit", ClosePopup);

		RegisterGameObject("RemoveAdsTextWizard");
		RegisterGameObject("RemoveAdsTextQueen");
		RegisterGameObject("RemoveAdsTextWitch");
		RegisterGameObject("RemoveAdsTextCannonWagon");
		RegisterGameObject("RemoveAdsTextDragon");

        RegisterTextBox("PopupText");

		// Runs after all buttons and objects are registered, because it looks them up by name.
		CheckIfUnlockedVersion();
	}
		
	private void OnChooseChiefClicked() {
		SetPlayerIdAndSendEvent("charPlayer");
	}

	private void OnChoosePeasantClicked() {
		SetPlayerIdAndSendEvent("charPlayerPeasantWarrior");
	}

	private void SetPlayerIdAndSendEvent(string playerId) {

		// With multiple villages the enemy also gets a hero: on hard one of two bosses, otherwise
		// the knight boss. Random.Range with ints excludes the upper bound, so Range(0, 2) returns
		// 0 or 1 and Range(0, 1) always returns 0.
		if (Context.Me.GameplayManager.GameModeObject.HasMultipleVillages()) {
			List<string> characterVariations;

			if (Context.Me.GameplayManager.IsDifficultyHard()) {
				characterVariations = new List<string>() {"charPlayerGreyWizard", "charPlayerDarkQueen"};
			}
			else {
				characterVariations = new List<string>() {"charPlayerKnightBoss"};
			}

			int randomPick = UnityEngine.Random.Range(0,characterVariations.Count);

			// The enemy id is set before the main player's id and before the start event, so both
			// ids are in place when the new game begins.
			Context.Me.PlayerContextManager.GetPlayer(TeamID.Enemy).PlayerManager.SetPlayerId(characterVariations[randomPick]);
		}

		// The chosen hero becomes the main player's id, and UIStartNewGameClicked then starts the
		// game.
		Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager.SetPlayerId(playerId);
		Context.Me.EventManager.SendEvent(EventId.UIStartNewGameClicked);
	}

	private void OnUnlockKingClicked() {
		TrySelectPremiumCharacter("charPlayerKing", "Player_King");
	}

	private void OnUnlockDruidClicked() {
		TrySelectPremiumCharacter("charPlayerDruid", "Player_Druid");
	}

	private void OnUnlockGypsyClicked() {
		TrySelectPremiumCharacter("charPlayerGypsy", "Player_Gypsy_10");
	}

	private void OnUnlockWizardClicked() {
		TrySelectPremiumCharacter("charWizard", "Player_Wizard");
	}

	private void OnUnlockQueenClicked() {
		TrySelectPremiumCharacter("charPlayerQueen", "Player_Queen");
	}

	private void OnUnlockWitchClicked() {
		TrySelectPremiumCharacter("charPlayerWitch", "Player_Witch_22");
	}

	private void OnUnlockCannonWagonClicked() {
		TrySelectPremiumCharacter("charCannonVehicle", "Player_Cannon_Wagon_444");
	}

	private void OnUnlockDragonClicked() {
		TrySelectPremiumCharacter("charPlayerDragonUnka", "Player_Dragon_343");
	}

	private void OnWatchAdsDruidClicked() {
		Analytics.CustomEvent("Character-WatchAd-Druid");
		DebugEngine.Instance.ShowRewardedAd(AdCallbackDruid);
	}

	private void OnWatchAdsGypsyClicked() {
		Analytics.CustomEvent("Character-WatchAd-Gypsy");
		DebugEngine.Instance.ShowRewardedAd(AdCallbackGypsy);
	}

	private void OnWatchAdsKingClicked() {
		Analytics.CustomEvent("Character-WatchAd-King");
		DebugEngine.Instance.ShowRewardedAd(AdCallbackKing);
	}

	void AdCallbackDruid(ShowResult result) {

		// Skipped or failed ads do not count toward the unlock.
		if (result != ShowResult.Finished) {
			return;
		}

		CheckIfWatchingAdUnlockedCharacter("Player_Druid");
	}

	void AdCallbackGypsy(ShowResult result) {

		if (result != ShowResult.Finished) {
			return;
		}

		CheckIfWatchingAdUnlockedCharacter("Player_Gypsy_10");
	}

	void AdCallbackKing(ShowResult result) {

		if (result != ShowResult.Finished) {
			return;
		}

		CheckIfWatchingAdUnlockedCharacter("Player_King");
	}

	/// <summary>
	/// Shared by the three ad callbacks. The analytics event name embeds the IAP type, e.g.
	/// Character-WatchAd-Finished-Player_Druid.
	/// </summary>
	private void CheckIfWatchingAdUnlockedCharacter(string iapType) {

		Analytics.CustomEvent(string.Format("Character-WatchAd-Finished-{0}", iapType));

		// The count grows on every finished ad, even when the hero is already unlocked.
		DebugEngine.Instance.IncrementNumAdsWatchedForUnlockingIAP(iapType);

		// Unlocks once the watched count reaches what DebugEngine requires; CheckIfUnlockedVersion
		// then turns the buy button into a choose button.
		if (!DebugEngine.Instance.IsIAPNonConsumableUnlocked(iapType) && DebugEngine.Instance.HasWatchedEnoughAdsToUnlockIAP(iapType)) {
			Debug.LogErrorFormat("Watched enough ads: unlocking {0}", iapType);
			DebugEngine.Instance.UnlockIAPNonConsumable(iapType);
		}

		CheckIfUnlockedVersion();
	}

	private void RefreshWatchDruidAdButton() {
		RefreshWatchAdButton("Player_Druid", "WatchAdsDruid");
	}

	private void RefreshWatchGypsyAdButton() {
		RefreshWatchAdButton("Player_Gypsy_10", "WatchAdsGypsy");
	}

	private void RefreshWatchKingAdButton() {
		RefreshWatchAdButton("Player_King", "WatchAdsKing");
	}

	private void RefreshWatchAdButton(string iapType, string buttonName) {

		int numAdsWatched = DebugEngine.Instance.GetNumAdsWatchedForUnlockingIAP(iapType);
		int numAdsRequired = DebugEngine.Instance.GetMaxAdsToWatchToUnlockIAP(iapType);

		// For example, 2 of 5 ads watched reads "watch ad: 2/5".
		string buttonText = string.Format("watch ad: {0}/{1}", numAdsWatched, numAdsRequired);

		SetButtonText(buttonName, buttonText, false);
	}

	private void TrySelectPremiumCharacter(string charId, string iapType) {
		
		// A locked hero only starts the purchase. The purchase or unlock event later refreshes the
		// button, and the player has to press it again to select the hero.
		if (!DebugEngine.Instance.IsIAPNonConsumableUnlocked(iapType)) {
			DebugEngine.Instance.PurchaseIAPNonConsumable(iapType);
		}
		else {
			SetPlayerIdAndSendEvent(charId);
		}

	}

	public override void RegisterEvents() {
		ObserveEvent(EventId.UIGameModeChosen);
		ObserveEvent(EventId.UIHeroesButtonClicked);
		ObserveEvent(EventId.AppFreeVersionUnlocked);
		ObserveEvent(EventId.IAPTypeUnlocked);
		ObserveEvent(EventId.IAPPurchaseSuccess);
		ObserveEvent(EventId.RemoteSettingsUpdated);
	}

	public override void OnEvent(EventId eventId, GameEvent args) {
		switch (eventId) {
			case EventId.UIGameModeChosen:
				// Set before Show(true) because Show calls CheckIfUnlockedVersion, which reads
				// this flag.
				showChooseButton = true;
				Show(true);
				break;

			case EventId.AppFreeVersionUnlocked:
				CheckIfUnlockedVersion();
				break;

			case EventId.IAPPurchaseSuccess:
				CheckIfUnlockedVersion();
				break;

			case EventId.IAPTypeUnlocked:
				CheckIfUnlockedVersion();
				break;

			case EventId.GameStarted:
				ClosePopup();
				break;

			case EventId.RemoteSettingsUpdated:
				RefreshAdsText();
				break;

			case EventId.UIHeroesButtonClicked:
				showChooseButton = false;
				Show(true);
				break;
		}
	}

	private void CheckIfUnlockedVersion() {
		
		// Free heroes are shown only in selection mode.
		GetButtonGO("ChooseChief").SetActive(showChooseButton);
		GetButtonGO("ChoosePeasant").SetActive(showChooseButton);

		RefreshPremiumCharButton("ChooseKing", "Player_King");
		RefreshPremiumCharButton("ChooseDruid", "Player_Druid");
		RefreshPremiumCharButton("ChooseGypsy", "Player_Gypsy_10");
		RefreshPremiumCharButton("ChooseWizard", "Player_Wizard");
		RefreshPremiumCharButton("ChooseQueen", "Player_Queen");
		RefreshPremiumCharButton("ChooseWitch", "Player_Witch_22");
		RefreshPremiumCharButton("ChooseCannonWagon", "Player_Cannon_Wagon_444");
		RefreshPremiumCharButton("ChooseDragon", "Player_Dragon_343");

		// Each watch-ad button shows only while the remote ads flag is on and its hero is still
		// locked.
		ShowButton("WatchAdsDruid",  DebugEngine.Instance.showCharacterAdsButton && !DebugEngine.Instance.IsIAPNonConsumableUnlocked("Player_Druid"));
		ShowButton("WatchAdsGypsy",  DebugEngine.Instance.showCharacterAdsButton && !DebugEngine.Instance.IsIAPNonConsumableUnlocked("Player_Gypsy_10"));
		ShowButton("WatchAdsKing",  DebugEngine.Instance.showCharacterAdsButton && !DebugEngine.Instance.IsIAPNonConsumableUnlocked("Player_King"));

		RefreshAdsText();

		SetText("PopupText", showChooseButton ? "choose hero:" : "heroes:");
	}

	private void RefreshAdsText() {

		// Every remove-ads label uses the same test: free version, ads enabled and ad removal not
		// bought. This method also refreshes the watch-ad counters, so a remote settings update
		// redraws both.
		ShowGameObject("RemoveAdsTextWizard", DebugEngine.Instance.IsFreeVersion && DebugEngine.Instance.isAdsEnabled && !DebugEngine.Instance.HasRemovedAd());
		ShowGameObject("RemoveAdsTextQueen", DebugEngine.Instance.IsFreeVersion && DebugEngine.Instance.isAdsEnabled && !DebugEngine.Instance.HasRemovedAd());
		ShowGameObject("RemoveAdsTextWitch", DebugEngine.Instance.IsFreeVersion && DebugEngine.Instance.isAdsEnabled && !DebugEngine.Instance.HasRemovedAd());
		ShowGameObject("RemoveAdsTextCannonWagon", DebugEngine.Instance.IsFreeVersion && DebugEngine.Instance.isAdsEnabled && !DebugEngine.Instance.HasRemovedAd());
		ShowGameObject("RemoveAdsTextDragon", DebugEngine.Instance.IsFreeVersion && DebugEngine.Instance.isAdsEnabled && !DebugEngine.Instance.HasRemovedAd());

		RefreshAdButtons();
	}

	private void RefreshAdButtons() {
		RefreshWatchDruidAdButton();
		RefreshWatchGypsyAdButton();
		RefreshWatchKingAdButton();
	}

	private void RefreshPremiumCharButton(string buttonName, string iapType) {

		var obj = GetButtonGO(buttonName);
		bool unlocked = DebugEngine.Instance.IsIAPNonConsumableUnlocked(iapType);

		// Locked buttons show the price in the buy color and keep their current active state; only
		// unlocked ones are hidden outside selection mode.
		if (!unlocked) {
			SetButtonText(buttonName, string.Format("get {0}", DebugEngine.Instance.GetPriceNonConsumable(iapType)), false);
			obj.GetComponent<Image>().color = buyButtonColor;
		}
		else {
			SetButtonText(buttonName, "choose", false);
			obj.SetActive(showChooseButton);
			obj.GetComponent<Image>().color = chooseButtonColor;
		}
	}

	private void ClosePopup() {
		// The closed event is sent before the hide animation starts.
		Context.Me.EventManager.SendEvent(EventId.UIMainMenuPopupClosed);
		Show(false);
	}

	public override void Show(bool show) {
		if (show) {
			// Refreshed before base.Show so the popup appears with current prices and unlocks. A
			// horizontal normalized position of 1 scrolls the list to its right end. The null
			// check covers a missing ScrollRect or a Show before Initialize.
			CheckIfUnlockedVersion();
			if (scrollRect != null) {
				scrollRect.horizontalNormalizedPosition = 1.0f;
			}
		}
		base.Show (show);
	}
}

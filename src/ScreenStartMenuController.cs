/*
 * Runs the main menu. The buttons are wired in Initialize. Most actions hide the buttons and send
 * a UI event that other code answers by opening its own screen, and UIMainMenuPopupClosed brings
 * the buttons back. Start asks for confirmation through a fading overwrite popup when a save
 * exists, and otherwise requests the new game popup directly. Button visibility combines the last
 * ShowButtons value with save, platform, ad and remote-setting checks. Editor and debug builds get
 * a text panel showing the last ten debug lines.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;


public class ScreenStartMenuController : ScreenControllerBase
{
	/// <summary>
	/// Passed by ref to TweenUtils.AnimateFadeInOut so the helper can keep the popup's running fade
	/// in this field between calls.
	/// </summary>
	private Sequence overwritePopupSequence;

	private GameObject overwritePopupGo;
	/// <summary>
	/// Last value given to ShowButtons; RefreshAdsButton requires it, so the remove-ads button only
	/// appears while the other menu buttons are shown.
	/// </summary>
	private bool lastShowSet;
	/// <summary>
	/// Rolling buffer behind the "DebugText" box, capped at ten lines by ShowDebugText.
	/// </summary>
	private List<string> debugTextList = new List<string>();
	bool hasShownSupportPopupAutomatically = false;

	public ScreenStartMenuController() : base()
	{
	}

	public override void Initialize()
	{
		overwritePopupSequence = null;
		lastShowSet = false;
		AddButtonHandler("ContinueGame", OnContinueGameClicked);
		AddButtonHandler("Start", OnStartClicked);
		AddButtonHandler("Options", OnOptionsClicked);
		AddButtonHandler("LeaderBoard", OnLeaderboardClicked);
		AddButtonHandler("RateGame", OnRateGameClicked);
		AddButtonHandler("QuitGame", OnQuitGameClicked);
		AddButtonHandler("Achievements", OnAchievementsClicked);
		AddButtonHandler("TwitterButton", OnTwitterButton);
		AddButtonHandler("YesNewGame", OnYesNewGameClicked);
		AddButtonHandler("CancelOverwriteGamePopupButton", OnCancelOverwriteGamePopupClicked);
		AddButtonHandler("SupportButton", OnSupportButtonClicked);
		AddButtonHandler("HeroesButton", OnHeroesButtonClicked);
		AddButtonHandler("ShowTipsButton", OnShowTipsButtonClicked);
		AddButtonHandler("RemoveAdsButton", OnRemoveAdsButtonClicked);
        
		// The box must be registered before ShowDebugText calls SetText on it; passing null adds
		// nothing and just redraws the empty buffer.
		RegisterTextBox("DebugText");
		ShowDebugText(null);
		overwritePopupGo = RegisterGameObject("OverwriteGamePopup");
		// Hides the popup at once, with no fade, before any animation has run.
		ShowOverwritePopup(false);
		ShowButtons(true);
		RefreshGameCenterButtonsVisibility();
		CheckIfUnlockedVersion();
	}

    void OnShowTipsButtonClicked()
    {
        ClosePopups();
        ShowButtons(false);
        Context.Me.EventManager.SendEvent(EventId.UITipsStrategiesButtonClicked);
    }

	void OnRemoveAdsButtonClicked()
	{
		ClosePopups();
		ShowButtons(false);
		Context.Me.EventManager.SendEvent(EventId.UIRemoveAdsButtonClicked);
	}

	void OnTwitterButton()
	{
		string link = "https://twitter.com/example_studio";
		// On the iPhone player, an app URL scheme is opened instead of the web address.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			link = "twitter:///user?screen_name=example_studio";
		}
		Application.OpenURL(link);
	}

    void OnHeroesButtonClicked()
    {
        ClosePopups();
        ShowButtons(false);
        Context.Me.EventManager.SendEvent(EventId.UIHeroesButtonClicked);
    }

	void RefreshGameCenterButtonsVisibility()
	{
		// Sets these buttons from platform and settings alone, without the show flag that
		// ShowButtons also applies.
		ShowButton("Achievements", ShouldShowGameCenterAchievementButton());
		ShowButton("LeaderBoard", ShouldShowGameCenterLeaderboardButton());
	}

	void OnUnlockFullVersionIAPClicked()
	{
		if (!DebugEngine.Instance.IsUnlockedVersion())
		{
			DebugEngine.Instance.PurchaseFullVersion();
			SetUnlockFullVersionIAPButtonState("unlocking...", false);
		}
	}

	void SetUnlockFullVersionIAPButtonState(string text, bool enabled)
	{
	}

    void OnSupportButtonClicked()
    {
       ClosePopups();
       ShowButtons(false);
       Context.Me.EventManager.SendEvent(EventId.UISupportButtonClicked);
    }

    public override void Show(bool show)
    {
        base.Show(show);

        if (show)
        {
            // The unlock button is refreshed each time the menu is shown, so it reflects purchases
            // made while the menu was hidden.
            bool isUnlocked = DebugEngine.Instance.IsUnlockedVersion();
            SetUnlockFullVersionIAPButtonState(GetUnlockButtonText(), !isUnlocked);
        }
    }

    IEnumerator ShowSupportPopupAutomatically()
    {
        yield return new WaitForSeconds(1f);
        if (!hasShownSupportPopupAutomatically)
        {
            hasShownSupportPopupAutomatically = true;
            OnSupportButtonClicked();
        }
        yield return null;
    }

	void OnQuitGameClicked()
	{
	}

	void OnRateGameClicked()
	{
		Engine.Instance.ManageriOS.OpenRatingPage();
	}

	void OnAchievementsClicked()
	{
		Engine.Instance.ManageriOS.ShowAchievements();
	}

	void OnLeaderboardClicked()
	{
		Engine.Instance.ManageriOS.ShowLeaderBoard();
	}

	void OnYesNewGameClicked()
	{
		AnimateOverwritePopup(false);
		ShowNewGamePopup();
	}

	void ShowNewGamePopup()
	{
		ClosePopups();
		ShowButtons(false);
		Context.Me.EventManager.SendEvent(EventId.UINewGamePopupRequested);
	}

	void OnCancelOverwriteGamePopupClicked()
	{
		AnimateOverwritePopup(false);
	}

    public override void RegisterEvents()
    {
        ObserveEvent(EventId.AllManagersInitialized);
        ObserveEvent(EventId.UIMainMenuPopupClosed);
        ObserveEvent(EventId.RemoteSettingsUpdated);
        ObserveEvent(EventId.AppFreeVersionUnlocked);
        ObserveEvent(EventId.IAPTypeUnlocked);
        ObserveEvent(EventId.IAPPurchaseInProgress);
        ObserveEvent(EventId.IAPPurchaseSuccess);
        ObserveEvent(EventId.ShowDebugText);
    }

    void ShowDebugText(string text)
    {
        if (Application.isEditor || Engine.Instance.ManageriOS.IsATestflightBuild() || Debug.isDebugBuild)
        {
            // Null or empty text is not added but still triggers a redraw.
            if (!String.IsNullOrEmpty(text))
            {
                debugTextList.Add(text);
            }
            // Only one line is added per call, so dropping one oldest entry keeps the list at ten;
            // an 11th line pushes out the first.
            if (debugTextList.Count > 10)
            {
                debugTextList.RemoveAt(0);
            }
            StringBuilder builder = new StringBuilder();
                foreach (string s in debugTextList)
                {
                    builder.AppendLine(s);
                }
            SetText("DebugText", builder.ToString());
        }
    }

	public override void OnEvent(EventId eventId, GameEvent args)
	{
		switch (eventId)
		{
			// Every purchase-related event takes the same path and re-reads the unlock state.
			case EventId.IAPTypeUnlocked:
			case EventId.AppFreeVersionUnlocked:
			case EventId.IAPPurchaseInProgress:
			case EventId.IAPPurchaseSuccess:
				CheckIfUnlockedVersion();
                break;
			case EventId.AllManagersInitialized:
				bool doesFileExist = Context.Me.SaveGameManager.DoesSaveFileExist();
				// Shown only from save existence, because ContinueGame is hidden until the
				// managers are ready to answer.
				ShowButton("ContinueGame", doesFileExist);
				break;
			case EventId.UIMainMenuPopupClosed:
				ShowButtons(true);
				break;
			case EventId.ShowDebugText:
				ShowDebugText(args.StringValue);
				break;
            case EventId.RemoteSettingsUpdated:
				RefreshAdsButton();
				RefreshGameCenterButtonsVisibility();
                break;
        }
	}

	void CheckIfIAPNonConsumableUnlocked()
	{
	}

	void CheckIfUnlockedVersion()
	{
		bool isUnlocked = DebugEngine.Instance.IsUnlockedVersion();
		SetUnlockFullVersionIAPButtonState(GetUnlockButtonText(), !isUnlocked);
	}

	string GetUnlockButtonText()
	{
		return String.Format("unlock {0}", DebugEngine.Instance.GetUnlockIAPPriceString());
	}

    void RefreshAdsButton()
    {
		bool showAds = DebugEngine.Instance.isAdsEnabled;
		// All five must hold. In a free version on mobile, with ads enabled and not removed, the
		// button still stays hidden while the menu buttons are hidden.
		ShowButton("RemoveAdsButton", DebugEngine.Instance.IsFreeVersion && Utils.IsMobilePlatform() && !DebugEngine.Instance.HasRemovedAd() && lastShowSet && showAds);
    }

	void OnContinueGameClicked()
	{
		Context.Me.EventManager.SendEvent(EventId.UIResumeGameClicked);
	}

	void OnOptionsClicked()
	{
		ClosePopups();
		ShowButtons(false);
		Context.Me.EventManager.SendEvent(EventId.UIMainMenuOptionsClicked);
	}

	void ShowButtons(bool show)
	{
		// Set before RefreshAdsButton below, which reads it.
		lastShowSet = show;
		bool doesFileExist = Context.Me.SaveGameManager.DoesSaveFileExist();
		ShowButton("ContinueGame", show && doesFileExist);
		ShowButton("Start", show);
		ShowButton("Options", show);
		ShowButton("RateGame", show);
        ShowButton("SupportButton", show);
        ShowButton("HeroesButton", show);
        ShowButton("ShowTipsButton", show);
		ShowButton("TwitterButton", show);
		RefreshAdsButton();
		// Depends only on the platform, not on show.
		ShowButton("QuitGame", Utils.IsNonMobilePlatform());
		ShowButton("Achievements", show && ShouldShowGameCenterAchievementButton());
		ShowButton("LeaderBoard", show && ShouldShowGameCenterLeaderboardButton());
	}

	bool ShouldShowGameCenterAchievementButton()
	{
		// Android is excluded first, whatever the remote flag or build type.
		if (Application.platform == RuntimePlatform.Android)
		{
			return false;
		}
		return (DebugEngine.Instance.showAchievementsButton || Engine.Instance.ManageriOS.IsATestflightBuild()) && Utils.IsMobilePlatform();
	}

	bool ShouldShowGameCenterLeaderboardButton()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			return false;
		}
		return (DebugEngine.Instance.showLeaderboardButton || Engine.Instance.ManageriOS.IsATestflightBuild()) && Utils.IsMobilePlatform();
	}

	void ClosePopups()
	{
		// Only requests a fade-out when the popup is active, so a hidden popup is not animated.
		if (overwritePopupGo.activeSelf)
		{
			AnimateOverwritePopup(false);
		}
	}

	void OnStartClicked()
	{
		bool doesFileExist = Context.Me.SaveGameManager.DoesSaveFileExist();
		// An existing save needs confirmation before it is overwritten; without one, the new game
		// request goes out directly.
		if (doesFileExist)
		{
			AnimateOverwritePopup(true);
		}
		else
		{
			ShowNewGamePopup();
		}
	}

	private void AnimateOverwritePopup(bool show)
	{
		if (show)
		{
			// An already open popup gets a hide request before the new show.
			ClosePopups();
		}
		// The helper calls back with the flag it wants applied, and ShowOverwritePopup turns the
		// object on or off to match.
		TweenUtils.AnimateFadeInOut(show, ref overwritePopupSequence, overwritePopupGo, (showFlag) => ShowOverwritePopup(showFlag));
	}

	private void ShowOverwritePopup(bool show)
	{
		overwritePopupGo.SetActive(show);
	}
}

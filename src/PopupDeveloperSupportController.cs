/*
 * Drives a developer-support popup whose buttons start consumable purchases, play a rewarded ad,
 * open the rating page or open external support pages, each paired with an analytics custom event.
 * Initialize binds the buttons and two text boxes, then Refresh fills in prices, the ad button's
 * visibility and the title from DebugEngine settings. The popup opens on a support-button event,
 * and Show(true) runs Refresh again so prices and remote settings are current each time it
 * appears. A purchase or a finished ad swaps the title to a thank-you line, and a game start or
 * the Exit button closes the popup after announcing the closure.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class PopupDeveloperSupportController : PopupControllerBase 
{
	public PopupDeveloperSupportController()
    {
    }

	public override void Initialize ()
	{
        AddButtonHandler("Support1", OnSupportButton1Clicked);
        AddButtonHandler("Support2", OnSupportButton2Clicked);
        AddButtonHandler("Patreon", OnPatreonClicked);
        AddButtonHandler("KoFi", OnKoFiClicked);
        AddButtonHandler("Website", OnWebsiteClicked);
        AddButtonHandler("WatchAd", OnWatchAdClicked);
        AddButtonHandler("RateGame", OnRateGameClicked);
        AddButtonHandler("Exit", ClosePopup);
        RegisterTextBox("TitleText");
        RegisterTextBox("Description");

        // Refresh runs here so the buttons carry prices and the title is set even before the first
        // Show.
        Refresh();
	}

    void OnRateGameClicked()
    {
        Engine.Instance.ManageriOS.OpenRatingPage();
        Analytics.CustomEvent("Support-RateGame");
    }

    void OnWatchAdClicked()
    {
        Analytics.CustomEvent("Support-WatchAd");
        DebugEngine.Instance.ShowRewardedAd(AdCallback);
    }

    private void AdCallback(ShowResult result)
    {
        // Skipped and failed ads return here, so only a fully watched ad records the finished
        // event and thanks the player.
        if (result != ShowResult.Finished)
        {
            return;
        }

        Analytics.CustomEvent("Support-WatchAd-Finished");
        SetText("TitleText", "thank you! :)");
    }

    void OnPatreonClicked()
    {
        Application.OpenURL("https://links.example/patreon");
        Analytics.CustomEvent("Support-Patreon");
    }

    void OnKoFiClicked()
    {
        Application.OpenURL("https://links.example/kofi");
        Analytics.CustomEvent("Support-KoFi");
    }

    void OnWebsiteClicked()
    {
        Application.OpenURL("http://www.studio.example");
        Analytics.CustomEvent("Support-Website");
    }

    void Refresh()
    {
        // Slots 1 and 2 match the indices the two support handlers pass to PurchaseConsumable, so
        // each button shows the price of what it buys.
        SetButtonText("Support1", DebugEngine.Instance.GetConsumablePriceString(1), true);
        SetButtonText("Support2", DebugEngine.Instance.GetConsumablePriceString(2), true);

        // The ad button follows a DebugEngine flag that is read again on each
        // RemoteSettingsUpdated event, because that event also calls Refresh.
        ShowButton("WatchAd", DebugEngine.Instance.isAdsOnDeveloperPopupEnabled);

        // This resets the title, so a thank-you line set after a purchase or an ad lasts only
        // until the next Refresh.
        SetText("TitleText", DebugEngine.Instance.developerPopupTitle);
    }

    void OnSupportButton1Clicked()
    {
        Analytics.CustomEvent("Support-Consumable1");
        DebugEngine.Instance.PurchaseConsumable(1);
    }

    void OnSupportButton2Clicked()
    {
        Analytics.CustomEvent("Support-Consumable2");
        DebugEngine.Instance.PurchaseConsumable(2);
    }

    void OnSupportButton3Clicked()
    {
        Analytics.CustomEvent("Support-Consumable3");
        DebugEngine.Instance.PurchaseConsumable(3);
    }

    void OnSupportButton4Clicked()
    {
        Analytics.CustomEvent("Support-Consumable4");
        DebugEngine.Instance.PurchaseConsumable(4);
    }

	public override void RegisterEvents ()
	{
        ObserveEvent(EventId.UISupportButtonClicked);
        ObserveEvent(EventId.GameStarted);
        ObserveEvent(EventId.IAPConsumablePurchased);
        ObserveEvent(EventId.RemoteSettingsUpdated);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch(eventId)
        {
            case EventId.UISupportButtonClicked:
            {
                Show(true);
            }
            break;

            case EventId.IAPConsumablePurchased:
            {
                // The thank-you text is set whether or not the popup is visible, and the Refresh
                // inside the next Show(true) overwrites it.
                SetText("TitleText", "thank you! :)");
            }
            break;

            case EventId.GameStarted:
            {
                ClosePopup();
            }
            break;

            case EventId.RemoteSettingsUpdated:
            {
                Refresh();
            }
            break;
        }
    }

    public override void Show(bool show)
    {
        if (show == true)
        {
            Refresh();
        }
        base.Show(show);
    }

    void ClosePopup()
    {
        // The closed event is sent before hiding; both the Exit button and a GameStarted event
        // close the popup through this method.
        Context.Me.EventManager.SendEvent(EventId.UIMainMenuPopupClosed);
        Show(false);
    }
}

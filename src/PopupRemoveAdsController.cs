/*
 * Runs the premium-character popup. Each choose button starts a non-consumable purchase for its
 * store type unless that type is already owned, and logs an analytics event when the purchase call
 * returns true. CheckIfUnlockedVersion walks five button and store-type pairs: unowned ones show
 * "get" plus the price, and owned ones are hidden while the popup text thanks the buyer. It runs
 * on Initialize, on each opening, and on the unlock, purchase-success and type-unlocked events.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class PopupRemoveAdsController : PopupControllerBase
{
    /// <summary>
    /// Set true by Initialize and false when the popup is opened through the remove-ads button.
    /// </summary>
    bool showChooseButton;

    public PopupRemoveAdsController()
    {
    }

    public override void Initialize()
    {
        showChooseButton = true;

        AddButtonHandler("ChooseWizard", OnUnlockWizardClicked);
        AddButtonHandler("ChooseQueen", OnUnlockQueenClicked);
        AddButtonHandler("ChooseWitch", OnUnlockWitchClicked);
        AddButtonHandler("ChooseCannonWagon", OnUnlockCannonWagonClicked);
        AddButtonHandler("ChooseDragon", OnUnlockDragonClicked);

        AddButtonHandler("Exit", ClosePopup);

        RegisterTextBox("PopupText");

        CheckIfUnlockedVersion();
    }
    
    void OnUnlockWitchClicked()
    {
        // Each handler passes a character id and the store type that is used for the ownership
        // check and the purchase.
        TrySelectPremiumCharacter("charPlayerWitch", "Player_Witch_22");
    }

    void OnUnlockCannonWagonClicked()
    {
        TrySelectPremiumCharacter("charCannonVehicle", "Player_Cannon_Wagon_444");
    }

    void OnUnlockDragonClicked()
    {
        TrySelectPremiumCharacter("charPlayerDragonUnka", "Player_Dragon_343");
    }

    void OnUnlockWizardClicked()
    {
        TrySelectPremiumCharacter("charWizard", "Player_Wizard");
    }

    void OnUnlockQueenClicked()
    {
        TrySelectPremiumCharacter("charPlayerQueen", "Player_Queen");
    }

    /// <summary>
    /// Does nothing for an already-owned type, so pressing a button for an owned character starts
    /// no purchase.
    /// </summary>
    void TrySelectPremiumCharacter(string charId, string iapType)
    {
        // purchase character if not already unlocked
        if (!DebugEngine.Instance.IsIAPNonConsumableUnlocked(iapType)) {
            // The boolean result decides whether the analytics event is sent. The event name
            // embeds the type, for example "removeAdsPopup-purchase-Player_Queen".
            bool ads = DebugEngine.Instance.PurchaseIAPNonConsumable(iapType);

            if (ads) {
                Analytics.CustomEvent(string.Format("removeAdsPopup-purchase-{0}", iapType));
            }
        }
    }

    public override void RegisterEvents()
    {
        ObserveEvent(EventId.UIRemoveAdsButtonClicked);
        ObserveEvent(EventId.GameStarted);
        ObserveEvent(EventId.AppFreeVersionUnlocked);
        ObserveEvent(EventId.IAPTypeUnlocked);
        ObserveEvent(EventId.IAPPurchaseSuccess);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch (eventId) {
            case EventId.GameStarted:
                ClosePopup();
                break;

            case EventId.UIRemoveAdsButtonClicked:
                // Cleared before Show, which refreshes every button.
                showChooseButton = false;
                Show(true);
                break;

            case EventId.AppFreeVersionUnlocked:
            case EventId.IAPPurchaseSuccess:
            case EventId.IAPTypeUnlocked:
                CheckIfUnlockedVersion();
                break;
        }
    }

    void CheckIfUnlockedVersion()
    {
        RefreshPremiumCharButton("ChooseWizard", "Player_Wizard");
        RefreshPremiumCharButton("ChooseQueen", "Player_Queen");
        RefreshPremiumCharButton("ChooseWitch", "Player_Witch_22");
        RefreshPremiumCharButton("ChooseCannonWagon", "Player_Cannon_Wagon_444");
        RefreshPremiumCharButton("ChooseDragon", "Player_Dragon_343");
    }

    /// <summary>
    /// Owned: the label becomes "choose", the button is deactivated and the shared popup text is
    /// replaced with the thanks message, so one owned character is enough to set that text.
    /// Unowned: the label becomes "get " plus the store price.
    /// </summary>
    void RefreshPremiumCharButton(string buttonName, string iapType)
    {
        bool isUnlocked = DebugEngine.Instance.IsIAPNonConsumableUnlocked(iapType);
        if (!isUnlocked) {
            SetButtonText(buttonName, string.Format("get {0}", DebugEngine.Instance.GetPriceNonConsumable(iapType)), false);
        }
        else {
            SetButtonText(buttonName, "choose", false);
            GetButtonGO(buttonName).SetActive(false);
            SetText("PopupText", string.Format("ads removed. thank you!"));
        }
    }

    void ClosePopup()
    {
        Context.Me.EventManager.SendEvent(EventId.UIMainMenuPopupClosed);
        Show(false);
    }
    
    /// <summary>
    /// Refreshes the buttons before base.Show, so prices and owned states are current when the
    /// popup appears.
    /// </summary>
    public override void Show(bool show)
    {
        if (show) {
            CheckIfUnlockedVersion();
        }

        base.Show(show);
    }

}

/*
 * Runs the store popup, which opens on the store button; closing announces that the main-menu
 * popup closed and then hides it. Unlock, purchase-success and type-unlocked events, Initialize,
 * and each opening all route through CheckIfUnlockedVersion.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class PopupStoreController : PopupControllerBase
{
    public PopupStoreController()
    {
    }

    public override void Initialize()
    {
        AddButtonHandler("UnlockArcherIAP", OnUnlockArcherIAPClicked);
        AddButtonHandler("CloseGetFullVersionPopup", ClosePopup);

        CheckIfUnlockedVersion();
    }

    void OnUnlockArcherIAPClicked()
    {
    }

    /// <summary>
    /// Subscribes to the store button and to the three unlock and purchase events.
    /// </summary>
    public override void RegisterEvents()
    {
        ObserveEvent(EventId.UIStoreButtonClicked);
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

            case EventId.UIStoreButtonClicked:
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
    }

    /// <summary>
    /// Sends the close event before hiding.
    /// </summary>
    void ClosePopup()
    {
        Context.Me.EventManager.SendEvent(EventId.UIMainMenuPopupClosed);
        Show(false);
    }
    
    /// <summary>
    /// Runs the unlock check before base.Show, so the popup opens with current state.
    /// </summary>
    public override void Show(bool show)
    {
        if (show) {
            CheckIfUnlockedVersion();
        }

        base.Show(show);
    }

}

/*
 * Runs the in-game pause popup, which opens on UIPauseClicked and closes on the Close or Resume
 * button or on GameOver; it can also send the player home or start the full-version purchase. Once
 * a game has started, UIPausePopupToggled acts as a toggle: it closes the popup if it is visible
 * and otherwise raises UIPauseClicked, which this class also observes in order to open itself.
 * Every hide passes through the Show override, which announces UIPausePopupCloseClicked, so
 * listeners hear about each close whatever caused it. Unlock and purchase events re-check the
 * unlock button.
 */
using UnityEngine;

public class PopupGamePauseController : PopupControllerBase 
{
	public PopupGamePauseController()
    {
    }

	public override void Initialize ()
	{
        base.Initialize();

		AddButtonHandler("Close", OnCloseClicked);
        AddButtonHandler("Home", OnHomeClicked);
        AddButtonHandler("Resume", OnResumeClicked);
        AddButtonHandler("RateGame", OnRateGameClicked);
        AddButtonHandler("UnlockGame", OnUnlockClicked);

        // Checking at setup gives the unlock button the right visibility and price text before the
        // popup is first shown.
        CheckIfUnlocked();
    }

    void OnUnlockClicked()
    {
        // This guard prevents a second purchase once the game is unlocked. The "unlocking..."
        // label stays until an unlock or purchase-success event calls CheckIfUnlocked, which
        // rewrites the text.
        if (!DebugEngine.Instance.IsUnlockedVersion())
        {
            DebugEngine.Instance.PurchaseFullVersion();
            SetButtonText("UnlockGame", "unlocking...", false);
        }
    }

    void OnInfoClicked()
    {
        Context.Me.EventManager.SendEvent(EventId.UIInfoClicked);
    }

    void CheckIfUnlocked()
    {
        GameObject unlockButton = GetButtonGO("UnlockGame");
        // The button hides once the full version is unlocked, but its price text is rewritten
        // either way.
        unlockButton.SetActive(!DebugEngine.Instance.IsUnlockedVersion());

        string buttonText = string.Format("unlock {0}", DebugEngine.Instance.GetUnlockIAPPriceString());
        SetButtonText("UnlockGame", buttonText, false);
    }

    void OnRateGameClicked()
    {
        Engine.Instance.ManageriOS.OpenRatingPage();
    }

    void OnResumeClicked()
    {
        OnCloseClicked();
    }

    void OnHomeClicked()
    {
        // Hiding first means the close event goes out before the home event.
        Show(false);
        Context.Me.EventManager.SendEvent(EventId.UIPauseHomeButtonClicked);
    }

    public override void RegisterEvents()
    {
        ObserveEvent(EventId.GameOver);
        ObserveEvent(EventId.UIPauseClicked);
        ObserveEvent(EventId.UIPausePopupToggled);
        ObserveEvent(EventId.AppFreeVersionUnlocked);
        ObserveEvent(EventId.IAPPurchaseSuccess);
    }

    void OnAutoSpawnMinionsClicked()
    {
        Context.Me.EventManager.SendEvent(EventId.UIDebugAutoSpawnMinionsClicked);
        RefreshDebugStates();
    }

    void OnFollowCameraClicked()
    {
        Context.Me.EventManager.SendEvent(EventId.UIDebugFollowPlayerClicked);
    }

    void OnFullCoinsClicked()
    {
        Context.Me.EventManager.SendEvent(EventId.UIDebugFullResourcesClicked);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        base.OnEvent(eventId, args);

        switch (eventId)
        {
            case EventId.UIPausePopupToggled:
                {
                    // Before the game has started, the toggle does nothing.
                    if (Context.Me.GameplayManager.HasGameStarted())
                    {
                        if (this.IsVisible == true)
                            OnResumeClicked();
                        else
                            Context.Me.EventManager.SendEvent(EventId.UIPauseClicked);
                    }
                }
                break;

            case EventId.AppFreeVersionUnlocked:
            case EventId.IAPPurchaseSuccess:
                {
                    CheckIfUnlocked();
                }
                break;

            case EventId.UIPauseClicked:
                {
                    Show(true);
                }
                break;

            case EventId.GameOver:
                {
                    Show(false);
                }
                break;
        }
    }

    public override void Show(bool show)
    {
        // The base hide runs before the close event is announced, so listeners see the popup
        // already hidden.
        base.Show(show);

        if (!show)
        {
            Context.Me.EventManager.SendEvent(EventId.UIPausePopupCloseClicked);
        }
    }

    void OnCloseClicked()
    {
        Show(false);
    }

    private void RefreshDebugStates()
    {
    }
}

/*
 * Turns pause-button and revivable-game-ended events into GamePaused true, and popup-close and
 * revive-UI-closed events into GamePaused false, so listeners follow a single pause flag.
 */
using UnityEngine;

public class PauseManager : ManagerBase
{
    public override void RegisterEvents()
    {
        Context.Me.EventManager.RegisterObserver(EventId.UIPauseClicked, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.UIPausePopupCloseClicked, OnEvent);
        ObserveEvent(EventId.UIInfoClicked);
        ObserveEvent(EventId.RevivableGameEnded);
        ObserveEvent(EventId.UIReviveGameUIClosed);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch (eventId)
        {
            case EventId.UIPauseClicked:
            case EventId.RevivableGameEnded:
                PauseGame(true);
                break;
            case EventId.UIPausePopupCloseClicked:
            case EventId.UIReviveGameUIClosed:
                PauseGame(false);
                break;
        }
    }

    /// <summary>
    /// This manager keeps no pause state itself; every request only goes out as a GamePaused event.
    /// </summary>
    private void PauseGame(bool pause)
    {
        Context.Me.EventManager.SendEvent(EventId.GamePaused, pause);
    }
}

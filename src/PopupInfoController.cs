/*
 * Opens an info popup on UIInfoClicked and, when its Close button is pressed, announces
 * UIInfoPopupClosed and then hides.
 */
using UnityEngine;

public class PopupInfoController : PopupControllerBase 
{
    public PopupInfoController()
    {
    }

    public override void Initialize()
    {
        AddButtonHandler("Close", ClosePopup);
    }

    public override void RegisterEvents()
    {
        ObserveEvent(EventId.UIInfoClicked);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        if (eventId == EventId.UIInfoClicked)
        {
            Show(true);
        }
    }

    private void ClosePopup()
    {
       // The closed event is sent before the hide.
       Context.Me.EventManager.SendEvent(EventId.UIInfoPopupClosed);
       Show(false);
    }
}

/*
 * Sets up a scrollable tips popup and controls when it opens and closes. On Initialize it numbers
 * the tip entries under OverwriteLayout, fills four kill-reward cost rows from their cost keys,
 * and wires the Exit button to close the popup. It opens on UITipsStrategiesButtonClicked and
 * closes on GameStarted or Exit, and every opening scrolls it back to the top.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupTipsStrategiesController : PopupControllerBase
{
    /// <summary>
    /// Set in Initialize; until then Show skips the scroll reset because of its null check.
    /// </summary>
    private ScrollRect      scrollRect;
    /// <summary>
    /// Running tip number shared across SetNumbers calls; Initialize sets it back to 0 so numbering
    /// always starts at 1.
    /// </summary>
    private int             counter;

    //-------------------------------------------------------------
    public PopupTipsStrategiesController()
    {
    }

    public override void Initialize()
    {
        counter = 0;
        GameObject scrollView = RegisterGameObject("ScrollView");
        scrollRect            = scrollView.GetComponent<ScrollRect>();

        // -----start: Overwrite Tower Damage-----
        GameObject overwriteLayoutGO = RegisterGameObject("OverwriteLayout");
        // SetNumbers runs once per visited child. A child with no NumText object takes no number,
        // so for children A (has NumText), B (none) and C (has NumText) the labels read "1)" and
        // "2)".
        Utils.IterateThroughGameObjectChildren(overwriteLayoutGO, SetNumbers);
        // -----end: Overwrite Tower Damage-----

        // -----start: Kill Costs-----
        GameObject costsGO    = RegisterGameObject("TipKillCosts");
        GameObject costGroups = Utils.FindGameObject(costsGO, "CostGroups");

        // Each row is found by name under CostGroups and passed to UIUtils.ShowCosts with the
        // reward key for that kill.
        UIUtils.ShowCosts(Utils.FindGameObject(costGroups, "PirateCaptainItem"), "costRewardPirateCaptainDied");
        UIUtils.ShowCosts(Utils.FindGameObject(costGroups, "PirateCrewItem")   , "costRewardPirateCreepDied");

        UIUtils.ShowCosts(Utils.FindGameObject(costGroups, "BarbarianChiefItem"), "costRewardBarbarianChiefDied");
        UIUtils.ShowCosts(Utils.FindGameObject(costGroups, "BarbarianMinionItem"), "costRewardBarbarianCreepDied");
        // -----end: Kill Costs-----

        AddButtonHandler("Exit", ClosePopup);

    }

    //-------------------------------------------------------------
    private void SetNumbers(GameObject child)
    {
        if (child != null)
        {
            GameObject numTextGO = Utils.FindGameObject(child, "NumText");
            if (numTextGO != null)
            {
                counter++;
                Text textElem = numTextGO.GetComponent<Text>();
                textElem.text = string.Format("{0})", counter);
            }
        }
    }

    //-------------------------------------------------------------
    public override void RegisterEvents()
    {
        ObserveEvent(EventId.UITipsStrategiesButtonClicked);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch (eventId)
        {
            case EventId.GameStarted:
                // Closing goes through ClosePopup, so UIMainMenuPopupClosed is sent here too, even
                // when the popup is already hidden.
                ClosePopup(); // make sure it's closed
                break;

            case EventId.UITipsStrategiesButtonClicked:
                Show(true);
                break;
        }
    }


    //----------------------------------------------------------
    private void ClosePopup()
    {
        // The closed notice is sent before the screen is hidden.
        Context.Me.EventManager.SendEvent(EventId.UIMainMenuPopupClosed);
        Show(false);
    }

    //---------------------------------------------------------------------------
    public override void Show(bool show)
    {
        base.Show(show);

        if(show && scrollRect != null)
        {
            // starts from the top always
            scrollRect.verticalNormalizedPosition = 1;
        }
    }
}

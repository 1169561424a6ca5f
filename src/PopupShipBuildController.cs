/*
 * Runs the final-ship resource popup. Each of its three buttons sends an event adding 5 units of
 * one resource to the ship, then rewrites that resource's "current/required" label from the final
 * ship manager. All three labels are filled when a game starts. The popup opens on a ship tap or
 * the progress button and closes on a ground tap or once the ship is built.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupShipBuildController : PopupControllerBase
{
    public PopupShipBuildController()
    {
    }

    public override void Initialize()
    {
        AddButtonHandler("ShipFood", OnAddFood);
        AddButtonHandler("ShipWood", OnAddWood);
        AddButtonHandler("ShipStone", OnAddStone);

        RegisterTextBox("ShipFoodText");
        RegisterTextBox("ShipWoodText");
        RegisterTextBox("ShipStoneText");

        AddButtonHandler("Exit", ClosePopup);
    }

    /// <summary>
    /// Fills all three labels from the manager at game start.
    /// </summary>
    void OnGameStarted()
    {
        SetResourceText(ResourceType.Food);
        SetResourceText(ResourceType.Wood);
        SetResourceText(ResourceType.Stone);
    }

    public override void RegisterEvents()
    {
        ObserveEvent(EventId.GameStarted);
        ObserveEvent(EventId.GroundTapped);
        ObserveEvent(EventId.FinalShipTapped);
        ObserveEvent(EventId.UIFinalShipProgressClicked);
        ObserveEvent(EventId.FinalShipBuilt);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch (eventId) {
            case EventId.FinalShipBuilt:
            case EventId.GroundTapped:
                ClosePopup();
                break;

            case EventId.GameStarted:
                OnGameStarted();
                break;

            case EventId.FinalShipTapped:
            case EventId.UIFinalShipProgressClicked:
                Show(true);
                break;
        }
    }

    void ClosePopup()
    {
        Show(false);
    }

    /// <summary>
    /// Formats current over required, for example 12 of 40 wood gives "12/40".
    /// </summary>
    void SetResourceText(ResourceType type)
    {
        int amt = Context.Me.FinalShipManager.GetCurResource(type);
        int amtRequired = Context.Me.FinalShipManager.GetCostResource(type);
        SetText(GetResourceTextbox(type), string.Format("{0}/{1}",amt, amtRequired));
    }

    /// <summary>
    /// Maps a resource type to its registered textbox name; any other type returns an empty string.
    /// </summary>
    string GetResourceTextbox(ResourceType resourceType)
    {
        string textBoxName = string.Empty;
        switch (resourceType) {
            case ResourceType.Food:
                textBoxName = "ShipFoodText";
                break;

            case ResourceType.Wood:
                textBoxName = "ShipWoodText";
                break;

            case ResourceType.Stone:
                textBoxName = "ShipStoneText";
                break;
        }

        return textBoxName;
    }

    void OnAddStone()
    {
        // The label is rewritten right after sending, reading the manager's count, so it includes
        // the 5 added units once the event has been handled.
        Context.Me.EventManager.SendEvent(EventId.AddResourceToFinalShip, 5, ResourceType.Stone);
        SetResourceText(ResourceType.Stone);
    }

    void OnAddWood()
    {
        Context.Me.EventManager.SendEvent(EventId.AddResourceToFinalShip, 5, ResourceType.Wood);
        SetResourceText(ResourceType.Wood);
    }

    void OnAddFood()
    {
        Context.Me.EventManager.SendEvent(EventId.AddResourceToFinalShip, 5, ResourceType.Food);
        SetResourceText(ResourceType.Food);
    }
}

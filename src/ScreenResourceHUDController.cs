/*
 * Keeps three resource counters on screen in step with the game. Each ResourceAmountChanged event
 * picks a text box from the resource type. It writes "limitless" when the current game mode has
 * unlimited resources, and otherwise the amount and the main player's maximum, such as "40/100".
 */
using UnityEngine;

public class ScreenResourceHUDController : ScreenControllerBase
{
	const string STRING_INFINITE = "limitless";

	public ScreenResourceHUDController() : base()
	{
	}

    public override void Initialize()
    {
        // These names must be registered here, because OnEvent reads textBoxDictionary by the same
        // keys.
        RegisterTextBox("GoldValue");
        RegisterTextBox("FoodValue");
        RegisterTextBox("WoodValue");
        Show(true);
    }

    public override void RegisterEvents()
    {
        ObserveEvent(EventId.ResourceAmountChanged);
    }

    public override void OnEvent(EventId eventid, GameEvent args)
    {
        switch (eventid)
        {
            case EventId.ResourceAmountChanged:
                string textBoxName = GetResourceTextbox(args.ResourceType);
				string textDescription = string.Empty;
				// if this game mode doesn't need limited resources, show string instead of numbers
				if (Context.Me.GameplayManager.GameModeObject != null && !Context.Me.GameplayManager.GameModeObject.HasLimitedResources())
				{
					textDescription = STRING_INFINITE;
				}
				else
				{
					// IntValue is the new amount from the event; the maximum is read from the main
					// player's resource manager at the moment the text is built.
					textDescription = string.Format("{0}/{1}", args.IntValue, Context.Me.PlayerContextManager.GetMainPlayer().ResourceManager.GetResourceMax(args.ResourceType));
				}
                textBoxDictionary[textBoxName].text = textDescription;
                break;
        }
    }

    private string GetResourceTextbox(ResourceType resourceType)
    {
        string textBoxName = string.Empty;
        switch (resourceType)
        {
            // Stone totals are written into the box registered as "GoldValue".
            case ResourceType.Stone:
                textBoxName = "GoldValue";
                break;
            case ResourceType.Food:
                textBoxName = "FoodValue";
                break;
            case ResourceType.Wood:
                textBoxName = "WoodValue";
                break;
        }
        return textBoxName;
    }
}

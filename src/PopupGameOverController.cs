/*
 * Shows the end-of-match popup when a GameOver event arrives: it picks a title from the game mode
 * and fills seven stat boxes from StatsManager's current values. OnEvent sets the rating button's
 * visibility from the days played, shows the popup, and then writes the title and the stats. It
 * also hides the villager row in modes that cannot train villagers. FillStats sends one analytics
 * event with the win flag and most of the same counts. Exit only raises UIGameExitClicked, and
 * leaving the screen is left to whatever handles that event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class PopupGameOverController : PopupControllerBase 
{
	public PopupGameOverController()
    {
    }

	public override void Initialize ()
	{
        base.Initialize();

        AddButtonHandler("Exit", OnGameExitClicked);
        AddButtonHandler("RateGame", OnRateGameClicked);
        // The rating button starts hidden, and only a GameOver after enough days reveals it.
        ShowButton("RateGame", false);

        RegisterTextBox("TitleText");
        RegisterTextBox("DaysSurvivedText");
        RegisterTextBox("VillagersTrainedText");
        RegisterTextBox("WarriorsTrainedText");
        RegisterTextBox("EnemiesDefeatedText");
        RegisterTextBox("GameOverFoodText");
        RegisterTextBox("GameOverWoodText");
        RegisterTextBox("GameOverStoneText");

        RegisterGameObject("VillagersTrainedContainer");
    }

    public override void RegisterEvents()
    {
        ObserveEvent(EventId.GameOver);
    }

    void OnRateGameClicked()
    {
        Engine.Instance.ManageriOS.OpenRatingPage();
    }

    /// <summary>
    /// Winnable modes get Victory or Defeat from the flag, modes that show a score get the stored
    /// high score, and every other mode gets Game Over. The winnable check comes first, so a mode
    /// that is both winnable and scored shows Victory or Defeat.
    /// </summary>
    private string GetTitleText(bool friendlyTeamWon)
    {
        string titleText = string.Empty;

        if (Context.Me.GameplayManager.GameModeObject.IsWinnableGameMode())
        {
            titleText = friendlyTeamWon ? "Victory!" : "Defeat";
        }
        else if (Context.Me.GameplayManager.GameModeObject.ShouldShowScore())
        {
            // The stored QuickSurvivalHighScore is shown, not a value carried by the event; for
            // example, a stored 1250 gives "Score: 1250".
            titleText = String.Format("Score: {0}", DebugEngine.Instance.QuickSurvivalHighScore);
        }
        else
        {
            titleText = "Game Over";
        }

        return titleText;
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        base.OnEvent(eventId, args);

        if (eventId == EventId.GameOver)
        {
            // Only matches reaching the configured day count show the rating button and the rating
            // box prompt; a shorter match hides the button again.
            ShowButton("RateGame", false);
            // For example, with the threshold at 10, a match ending on day 10 shows the button and
            // the rating prompt, while one ending on day 9 leaves the button hidden from the line
            // above.
            if (Context.Me.GameplayManager.Days >= DebugEngine.Instance.daysAfterRateGameButtonShown)
            {
                ShowButton("RateGame", true);
                PaperPlaneTools.RateBox.Instance.Show();
            }

            Show(true);

            // BoolValue on the GameOver event carries whether the friendly team won, and it feeds
            // both the title and the analytics victory flag.
            bool friendlyTeamWon = args.BoolValue;
            // The title is written directly through textBoxDictionary rather than SetText, relying
            // on Initialize having registered TitleText.
            textBoxDictionary["TitleText"].text = GetTitleText(friendlyTeamWon);

            FillStats(friendlyTeamWon);
            ShowGameObject("VillagersTrainedContainer", Context.Me.GameplayManager.GameModeObject.CanTrainVillagers());
        }
    }

    void FillStats(bool friendlyTeamWon)
    {
        // Each stat is read once into a local variable so the same value goes to its text box and
        // to the analytics attributes below.
        int daysSurvived = Context.Me.StatsManager.GetCurrentStat(StatsManager.STAT_DAYS_SURVIVED);
        SetText("DaysSurvivedText", daysSurvived.ToString());

        int villagersTrained = Context.Me.StatsManager.GetCurrentStat(StatsManager.STAT_VILLAGERS_TRAINED);
        SetText("VillagersTrainedText", villagersTrained.ToString());

        int warriorsTrained = Context.Me.StatsManager.GetCurrentStat(StatsManager.STAT_WARRIORS_TRAINED);
        SetText("WarriorsTrainedText", warriorsTrained.ToString());

        int enemiesDefeated = Context.Me.StatsManager.GetCurrentStat(StatsManager.STAT_ENEMIES_DEFEATED);
        SetText("EnemiesDefeatedText", enemiesDefeated.ToString());

        int foodCollected = Context.Me.StatsManager.GetCurrentStat(StatsManager.STAT_RES_FOOD_COLLECTED);
        SetText("GameOverFoodText", foodCollected.ToString());

        int woodHarvested = Context.Me.StatsManager.GetCurrentStat(StatsManager.STAT_RES_WOOD_COLLECTED);
        SetText("GameOverWoodText", woodHarvested.ToString());

        int stoneMined = Context.Me.StatsManager.GetCurrentStat(StatsManager.STAT_RES_STONE_COLLECTED);
        SetText("GameOverStoneText", stoneMined.ToString());

        // Analytics
        string eventName = "gameOverPopup";
        // Days survived is displayed but is not part of these analytics attributes.
        Dictionary<string, object> attributes = new Dictionary<string, object>
        {
            { "victory", friendlyTeamWon },
            { "numVillagersTrained", villagersTrained },
            { "numWarriorsTrained", warriorsTrained },
            { "numEnemiesDefeated", enemiesDefeated },
            { "resFoodCollected", foodCollected },
            { "resWoodCollected", woodHarvested },
            { "resStoneCollected", stoneMined }
        };
        Analytics.CustomEvent(eventName, attributes);
    }    

    void OnGameExitClicked()
    {
        // Only the event is sent; this popup does not hide itself here.
        Context.Me.EventManager.SendEvent(EventId.UIGameExitClicked);
    }
}

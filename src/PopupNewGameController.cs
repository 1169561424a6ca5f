/*
 * Runs the new-game menu, where each mode button leads to one shared helper. That helper closes
 * the popup, reads the difficulty from the toggle group, stores the difficulty and then the mode
 * on the gameplay manager, and broadcasts that a mode was chosen. Initialize wires the buttons,
 * caches the scroll view and toggle group, and fills the mode descriptions from engine settings; a
 * remote-settings update fills them again. Each time the popup opens it scrolls back to its start
 * and re-reads the stored high score and days survived, hiding each label while its value is zero.
 * Three modes appear only inside the editor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupNewGameController : PopupControllerBase
{

    UnityEngine.UI.ScrollRect scrollRect;
    ToggleGroup difficultyToggleGroup;

    /// <summary>
    /// Days-to-win value last written into the fixed-days texts. Initialize sets it to -1, which
    /// forces the first refresh to write them.
    /// </summary>
    int lastDaysLeftSet;

    public PopupNewGameController()
    {

    }

    public override void Initialize()
    {
        GameObject scroll = RegisterGameObject("ScrollView");
        scrollRect = scroll.GetComponent<ScrollRect>();

        lastDaysLeftSet = -1;

        AddButtonHandler("QuickSurvival", OnQuickSurvivalClicked);
        AddButtonHandler("FixedDays", OnFixedDaysClicked);
        AddButtonHandler("VillageVsVillage", OnVillageVsVillageClicked);
        AddButtonHandler("SameDevice1v1", OnSameDevice1v1Clicked);
        AddButtonHandler("Infinite", OnInfiniteClicked);
        AddButtonHandler("NoResource", OnNoResourceClicked);        
        AddButtonHandler("Peaceful", OnPeacefulClicked);
        AddButtonHandler("Campaign", OnCampaignClicked);
        AddButtonHandler("Adventure", OnAdventureClicked);
        AddButtonHandler("BuildShip", OnBuildShipClicked);
        AddButtonHandler("TowerRush", OnTowerRushClicked);

        // The two score labels are registered against their mode buttons' objects, so the refresh
        // methods below can show, hide and set them by name.
        RegisterTextBox("QuickSurvivalHighScoreText", GetButtonGO("QuickSurvival"));
        RegisterTextBox("InfiniteModeMaxDaysText", GetButtonGO("Infinite"));
      

        GameObject difficultyLayout = Utils.FindGameObject(ScreenGO, "DifficultyLayout");
        difficultyToggleGroup = difficultyLayout.GetComponent<ToggleGroup>();

        AddButtonHandler("Exit", OnExitClicked);

        // Runs after the buttons are registered, because it looks up child texts under the
        // FixedDays and TowerRush button objects.
        RefreshDescriptions();

        // The 1v1, campaign and adventure buttons are visible only when running inside the Unity
        // editor; in a player build they stay hidden.
        ShowButton("SameDevice1v1", Application.isEditor);
        ShowButton("Campaign", Application.isEditor);
        ShowButton("Adventure", Application.isEditor);

    }
	
	    /// <summary>
	    /// Hides the label while the score is zero or below. For example, a score of 0 hides it,
	    /// and 120 shows "high score: 120".
	    /// </summary>
	    void RefreshQuickSurvivalHighScore()
    {
        bool showTextBox = DebugEngine.Instance.QuickSurvivalHighScore > 0;
        ShowTextbox("QuickSurvivalHighScoreText", showTextBox);

        if (showTextBox) {
            SetText("QuickSurvivalHighScoreText", string.Format("high score: {0}", DebugEngine.Instance.QuickSurvivalHighScore));
        }
    }

    /// <summary>
    /// Same show-or-hide rule as the high score: for example, 0 days hides the label, and 7 shows
    /// "days survived: 7".
    /// </summary>
    void RefreshInfiniteModeMaxDays()
    {
        bool showTextBox = DebugEngine.Instance.InfiniteModeDaysSurvived > 0;
        ShowTextbox("InfiniteModeMaxDaysText", showTextBox);

        if (showTextBox) {
            SetText("InfiniteModeMaxDaysText", string.Format("days survived: {0}", DebugEngine.Instance.InfiniteModeDaysSurvived));
        }
    }

    /// <summary>
    /// Subscribes to the request to open this popup and to remote-settings changes; the latter
    /// keeps the day and tower counts in the mode descriptions current.
    /// </summary>
    public override void RegisterEvents()
    {
        ObserveEvent(EventId.UINewGamePopupRequested);
        ObserveEvent(EventId.RemoteSettingsUpdated);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch (eventId) {
            case EventId.GameStarted:
                ClosePopup();
                break;

            case EventId.UINewGamePopupRequested:
                Show(true);
                break;

            case EventId.RemoteSettingsUpdated:
                RefreshDescriptions();
                break;
        }
    }

    /// <summary>
    /// Rewrites the two fixed-days texts only when the stored count is unset (zero or below) or
    /// differs from the engine value. For example, stored 10 and engine 15 writes 15 into both
    /// texts; stored 15 and engine 15 skips them. The tower-rush description is rewritten on every
    /// call.
    /// </summary>
    void RefreshDescriptions()
    {
        if (lastDaysLeftSet <= 0 || lastDaysLeftSet != DebugEngine.Instance.GetDaysLeftToWin()) {

            lastDaysLeftSet = DebugEngine.Instance.GetDaysLeftToWin();

            SetButtonText("FixedDays", string.Format("survive {0} days", lastDaysLeftSet), false);

            // The description text is a child named FixedDaysDescription under the FixedDays
            // button, so the button must already be registered.
            Utils.FindGameObject(GetButtonGO("FixedDays"), "FixedDaysDescription").GetComponent<Text>().text = string.Format("survive {0} days and nights. enemies raid in the night.", lastDaysLeftSet);
        }

        Utils.FindGameObject(GetButtonGO("TowerRush"), "Description").GetComponent<Text>().text = string.Format("destroy all {0} enemy towers to win. enemies raid your village in the night.",DebugEngine.Instance.maxNumEnemyTowersTowerRushMode);
    }
   
    
    /// <summary>
    /// Starts at Normal and lets each switched-on active toggle overwrite it by object name:
    /// ToggleEasy gives Easy, ToggleHard gives Hard, and any other name gives Normal. If no toggle
    /// is on, Normal is returned.
    /// </summary>
    GameDifficulty GetSelectedDifficulty()
    {
        GameDifficulty difficulty = GameDifficulty.Normal;

        IEnumerable<Toggle> toggles = difficultyToggleGroup.ActiveToggles();
        foreach (Toggle toggle in toggles)
        {
            if (toggle != null && toggle.isOn) {
                switch (toggle.gameObject.name) {

                    case "ToggleEasy":
                        difficulty = GameDifficulty.Easy; 
                        break;

                    case "ToggleHard":
                        difficulty = GameDifficulty.Hard;
                        break;

                    default:
                        difficulty = GameDifficulty.Normal;  
                        break;
                }
            }
        }
       
        return difficulty;
    }

    /// <summary>
    /// The popup is hidden first. Difficulty and mode are both stored before UIGameModeChosen is
    /// sent, so both values are already in place when the event goes out.
    /// </summary>
    void SetGameDifficultyAndModeAndSendEvent(GameMode gameMode)
    {
        ClosePopup();

        Context.Me.GameplayManager.SetGameDifficulty(GetSelectedDifficulty());
        Context.Me.GameplayManager.SetGameMode(gameMode);

        Context.Me.EventManager.SendEvent(EventId.UIGameModeChosen);
    }

    /// <summary>
    /// The peaceful button maps to the Zen game mode.
    /// </summary>
    void OnPeacefulClicked()
    {
        SetGameDifficultyAndModeAndSendEvent(GameMode.Zen);
    }

    void OnInfiniteClicked()
    {
        SetGameDifficultyAndModeAndSendEvent(GameMode.Infinite);
    }

    void OnNoResourceClicked()
    {
        SetGameDifficultyAndModeAndSendEvent(GameMode.NoResource);
    }

    void OnBuildShipClicked()
    {
        SetGameDifficultyAndModeAndSendEvent(GameMode.BuildShip);
    }

    void OnQuickSurvivalClicked()
    {
        SetGameDifficultyAndModeAndSendEvent(GameMode.QuickSurvival);
    }

    void OnCampaignClicked()
    {
        SetGameDifficultyAndModeAndSendEvent(GameMode.Campaign);
    }

    void OnAdventureClicked()
    {
        SetGameDifficultyAndModeAndSendEvent(GameMode.Adventure);
    }

    void OnTowerRushClicked()
    {
        SetGameDifficultyAndModeAndSendEvent(GameMode.TowerRush);
    }

    /// <summary>
    /// The village-versus-village button picks the AI opponent variant of that mode.
    /// </summary>
    void OnVillageVsVillageClicked()
    {
        SetGameDifficultyAndModeAndSendEvent(GameMode.VillageVsVillageAI);
    }

    void OnSameDevice1v1Clicked()
    {
        SetGameDifficultyAndModeAndSendEvent(GameMode.SameDevice1v1);
    }

    void OnFixedDaysClicked()
    {
        SetGameDifficultyAndModeAndSendEvent(GameMode.FixedDays);
    }

    /// <summary>
    /// Announces that the main-menu popup closed before hiding this one.
    /// </summary>
    void OnExitClicked()
    {
        Context.Me.EventManager.SendEvent(EventId.UIMainMenuPopupClosed);
        ClosePopup();
    }

    void ClosePopup()
    {
        Show(false);
    }

    /// <summary>
    /// On opening, moves the scroll view to normalized (1, 1), its top-right end, and refreshes
    /// both score labels before base.Show, so the popup appears with current values. The null check
    /// covers a ScrollView object that has no ScrollRect.
    /// </summary>
    public override void Show(bool show)
    {
        if (show) {
            if (scrollRect != null) {
                scrollRect.normalizedPosition = new Vector2(1.0f, 1.0f);   
            }
            
            RefreshQuickSurvivalHighScore();
            RefreshInfiniteModeMaxDays();
        }

        base.Show(show);
    }

}

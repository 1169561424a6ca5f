using UnityEngine;

/// <summary>
/// Loads the UI canvas and owns one controller per screen and popup, each set up on the canvas
/// child named after its class without "Controller". It shows the start menu at launch and the
/// game screens with the build bar once a match starts.
/// </summary>
public class UIManager : ManagerBase
{
    private GameObject canvasGO;
    private ScreenStartMenuController startMenu;
    private PopupMainBuildController mainBuildPopup;

    /// <summary>
    /// Runs again when the game returns to the main menu: the canvas and controllers are kept and
    /// every screen is set up anew, before the controllers initialize.
    /// </summary>
    public override void Initialize()
    {
        if (canvasGO == null)
        {
            canvasGO = Utils.LoadUI("Canvas");

            startMenu = Add<ScreenStartMenuController>();
            Add<ScreenGameHUDController>();
            Add<ScreenResourceHUDController>();
            Add<ScreenHealthBarController>();
            Add<ScreenFlyTextController>();
            mainBuildPopup = Add<PopupMainBuildController>();
            Add<PopupBuildController>();
            Add<PopupChooseCharacterController>();
            Add<PopupDeveloperSupportController>();
            Add<PopupGameOverController>();
            Add<PopupGamePauseController>();
            Add<PopupInfoController>();
            Add<PopupNewGameController>();
            Add<PopupOptionsController>();
            Add<PopupRemoveAdsController>();
            Add<PopupShipBuildController>();
            Add<PopupStatueController>();
            Add<PopupStoreController>();
            Add<PopupTipsStrategiesController>();
        }

        for (int i = 0; i < children.Count; i++)
        {
            ScreenControllerBase screen = children[i] as ScreenControllerBase;
            screen.SetupScreen(canvasGO, canvasGO, screen.GetType().Name.Replace("Controller", ""), screen is PopupControllerBase, screen == startMenu);
        }

        base.Initialize();

        ShowGameScreens(false);
    }

    public override void RegisterEvents()
    {
        base.RegisterEvents();

        ObserveEvent(EventId.GameStarted);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch (eventId)
        {
            case EventId.GameStarted:
                ShowGameScreens(true);
                break;
        }
    }

    /// <summary>
    /// Switches between the start menu and the game screens; the build bar comes with a match.
    /// </summary>
    private void ShowGameScreens(bool show)
    {
        // The start menu's own Show does nothing, so its object is switched directly.
        startMenu.ScreenGO.SetActive(!show);

        for (int i = 0; i < children.Count; i++)
        {
            ScreenControllerBase screen = children[i] as ScreenControllerBase;
            if (!screen.IsPopup && screen != startMenu)
            {
                screen.Show(show);
            }
        }

        if (show)
        {
            // Showing it hides every other popup.
            mainBuildPopup.Show(true);
        }
    }

    /// <summary>
    /// Hides every visible popup but the one given. The build bar is part of the game screen and
    /// stays.
    /// </summary>
    public void HideAllPopups(PopupControllerBase except)
    {
        for (int i = 0; i < children.Count; i++)
        {
            PopupControllerBase popup = children[i] as PopupControllerBase;
            if (popup != null && popup != except && popup != mainBuildPopup && popup.IsVisible)
            {
                popup.Show(false);
            }
        }
    }
}

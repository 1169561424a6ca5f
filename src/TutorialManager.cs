/*
 * Drives a timed tutorial for classic game mode as a state machine over TutorialState. SwitchState
 * restarts a delay, and DoUpdate shows the current step's prompt once that delay has elapsed. A
 * matching game event in OnEvent then hides the prompt and moves to the next step, whose delay
 * starts in turn. Steps run Warrior, Building, Villager, MoveWarrior, the two toggle-view steps
 * and Ended. The final message closes itself by raising ToggleTutorialTipsOnOff, which this class
 * also observes in order to turn tips off and save that preference.
 */
using DG.Tweening;
using UnityEngine;

public class TutorialManager : ManagerBase, ISaveable
{
    const string TAP = "Tap";
    const string CLICK = "Click";

    /// <summary>
    /// tutorialTimer counts up to tutorialTime. Once it gets there, DoUpdate stops adding to it, so
    /// each prompt fires only once per state.
    /// </summary>
    float tutorialTimer;
    float tutorialTime = 5f;
    /// <summary>
    /// Set when a shrink of the site selector starts; only Initialize clears it.
    /// </summary>
    bool isHidingSiteSelector;

    TutorialState state;

    public bool IsTutorialTipsOn { get; private set; }
    private GameObject SelectedSiteGO { get; set; }

    enum TutorialState
    {
        Building,
        Villager,
        Warrior,
        MoveWarrior,
        ToggleView,
        ToggleViewBack,
        Ended,
        LastState,
    }

    public TutorialManager() { }

    public override void Initialize()
    {
        tutorialTimer = 0f;
        isHidingSiteSelector = false;
        // Starts at Warrior, so the Building step is reached from the Warrior step rather than at
        // startup.
        SwitchState(TutorialState.Warrior);

        var scContainer = SceneObjectContainer.Instance.Selectors;
        SelectedSiteGO = scContainer.FindGameObject("TutorialSiteSelector");
        if (SelectedSiteGO != null)
        {
            SelectedSiteGO.SetActive(false);
        }
        // Tips default to on before LoadPrefs runs, so a saved preference overrides the default
        // and a missing one leaves tips on.
        IsTutorialTipsOn = true;

        LoadPrefs();
    }

    private string ReplaceTap(string original)
    {
        // Fills the {0} placeholder: "{0} the Warrior button." becomes "Tap the Warrior button."
        // on mobile and "Click the Warrior button." elsewhere.
        return string.Format(original, (Utils.IsMobilePlatform()) ? (TAP) : (CLICK));
    }

    private void SwitchState(TutorialState nextState)
    {
        state = nextState;
        // Every state change restarts the delay, so the next prompt appears tutorialTime seconds
        // later, counted only while tips are on.
        tutorialTimer = 0f;

        // Show text for a bit after message
        switch (state)
        {
            case TutorialState.Building:
                {
                    tutorialTime = 2f;
                    break;
                }
            case TutorialState.Villager:
                {
                    tutorialTime = 2f;
                    break;
                }
            case TutorialState.MoveWarrior:
                {
                    tutorialTime = 2f;
                    break;
                }
            case TutorialState.ToggleView:
                {
                    // Because && binds tighter than ||, this skips to Ended when the button is
                    // hidden on non-mobile platforms, or when third-person controls or their
                    // tutorial are disabled. The nested SwitchState sets Ended with its 1 second
                    // delay, and the break then leaves this case without overwriting tutorialTime.
                    if (!DebugEngine.Instance.showToggleViewButtonOnNonMobilePlatform &&
                        Utils.IsNonMobilePlatform() ||
                        !DebugEngine.Instance.show3rdPersonControls ||
                        !DebugEngine.Instance.show3rdPersonControlsTutorial)
                    {
                        SwitchState(TutorialState.Ended);
                        break;
                    }
                    tutorialTime = 2f;
                    break;
                }
            case TutorialState.ToggleViewBack:
                {
                    // Runs the same skip test as ToggleView, checked again when this step begins.
                    if (!DebugEngine.Instance.showToggleViewButtonOnNonMobilePlatform &&
                        Utils.IsNonMobilePlatform() ||
                        !DebugEngine.Instance.show3rdPersonControls ||
                        !DebugEngine.Instance.show3rdPersonControlsTutorial)
                    {
                        SwitchState(TutorialState.Ended);
                        break;
                    }
                    tutorialTime = 4f;
                    break;
                }
            case TutorialState.Warrior:
                {
                    tutorialTime = 3f;
                    break;
                }
            case TutorialState.Ended:
                {
                    tutorialTime = 1f;
                    break;
                }
            case TutorialState.LastState:
                {
                    tutorialTime = 12f;
                    break;
                }
        }
    }

    public override void RegisterEvents()
    {
        ObserveEvent(EventId.BuildingEntitySelected);
        ObserveEvent(EventId.GroundTapped);
        ObserveEvent(EventId.GameViewToggled);
        ObserveEvent(EventId.EntityInitialized);
        ObserveEvent(EventId.BuildingCreated);
        ObserveEvent(EventId.ToggleTutorialTipsOnOff);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch (eventId)
        {
            case EventId.EntityInitialized:
                {
                    var entity = args.Entity;
                    // A new warrior or player closes the Warrior step even before its prompt has
                    // appeared, because the state check does not depend on the timer.
                    if ((entity.IsWarrior() || entity.IsPlayer()) && state == TutorialState.Warrior)
                    {
                        ShowWarriorTutorial(false);
                    }
                    else if (entity.IsVillager() && state == TutorialState.Villager)
                    {
                        ShowVillagerTutorial(false);
                    }
                    else if (entity.IsBuilding() && state == TutorialState.Building && GetNumBuildingsMade() > 2)
                    {
                        // The Building step closes only once more than two counted buildings
                        // exist. Example: a town center, two farms and one empty site count as 2,
                        // so the step stays; a third farm makes 3 and moves on to Villager.
                        ShowBuildingSiteTutorial(false);
                    }
                    break;
                }
            case EventId.GroundTapped:
                {
                    if (state == TutorialState.MoveWarrior)
                    {
                        ShowMoveWarriorTutorial(false);
                    }
                    break;
                }
            case EventId.GameViewToggled:
                {
                    if (state == TutorialState.ToggleView)
                    {
                        ShowToggleViewTutorial(false);
                    }
                    else if (state == TutorialState.ToggleViewBack)
                    {
                        ShowToggleViewBackTutorial(false);
                    }
                    break;
                }
            case EventId.BuildingEntitySelected:
                {
                    var entity = args.Entity;
                    // Selecting a friendly empty site only hides the pulsing selector. The
                    // Building step and its text stay until enough buildings exist.
                    if (entity.IsBuilding() && entity.IsBuildingType(BuildingType.EmptySite, TeamID.Friendly))
                    {
                        if (state == TutorialState.Building)
                        {
                            ShowSiteSelector(false);
                        }
                    }
                    break;
                }
            case EventId.ToggleTutorialTipsOnOff:
                {
                    IsTutorialTipsOn = !IsTutorialTipsOn;
                    // The flip is saved at once, whether it came from the player or from the final
                    // tutorial message.
                    SavePrefs();
                    break;
                }
        }
    }

    private int GetNumBuildingsMade()
    {
        var friendlyBaseEntities = Context.Me.TeamManager.GetTeam(TeamID.Friendly).EntityList;
        int count = 0;
        for (int i = 0; i < friendlyBaseEntities.Count; i++)
        {
            Entity entity = friendlyBaseEntities[i];
            // Empty sites and the town center are left out, so only other building types count.
            if (entity.IsBuilding() &&
                !entity.IsBuildingType(BuildingType.EmptySite, TeamID.Friendly) &&
                !entity.IsBuildingType(BuildingType.TownCenter, TeamID.Friendly))
            {
                count++;
            }
        }
        return count;
    }

    public void ShowBuildingSiteTutorial(bool show)
    {
        if (show)
        {
            // With more than two buildings already present, the state moves on to Villager, yet
            // this call still shows the site text and selector. The Villager prompt replaces the
            // text after its 2 second delay.
            if (GetNumBuildingsMade() > 2)
            {
                SwitchState(TutorialState.Villager);
            }
            Entity siteEntity = null;
            if (SelectedSiteGO != null && Context.Me.PlayerContextManager.GetMainPlayer().BuildingManager.TryGetClosestEmptySiteEntity(out siteEntity))
            {
                // Moves the pulsing highlight onto the closest empty site. If there is none, it stays
                // where it was.
                SelectedSiteGO.transform.position = siteEntity.Position;
            }
            Context.Me.EventManager.SendEvent(EventId.ShowTutorialText, true, ReplaceTap("{0} on a wooden stump and create a farm, tree or stone mine."));
        }
        else
        {
            Context.Me.EventManager.SendEvent(EventId.ShowTutorialText, false);
            SwitchState(TutorialState.Villager);
        }
        ShowSiteSelector(show);
    }

    public void ShowWarriorTutorial(bool show)
    {
        if (show)
        {
            var friendlyBaseEntities = Context.Me.TeamManager.GetTeam(TeamID.Friendly).EntityList;
            for (int i = 0; i < friendlyBaseEntities.Count; i++)
            {
                Entity entity = friendlyBaseEntities[i];
                // If a friendly warrior already exists, the step is skipped without showing any
                // text, and the Building delay starts.
                if (entity.IsWarrior())
                {
                    SwitchState(TutorialState.Building);
                    return;
                }
            }
            Context.Me.EventManager.SendEvent(EventId.ShowTutorialText, true, ReplaceTap("{0} the Warrior button."));
        }
        else
        {
            Context.Me.EventManager.SendEvent(EventId.ShowTutorialText, false);
            SwitchState(TutorialState.Building);
        }
    }

    public void ShowVillagerTutorial(bool show)
    {
        Context.Me.EventManager.SendEvent(EventId.TutorialVillagerStepShown, show);
        if (show)
        {
            Context.Me.EventManager.SendEvent(EventId.ShowTutorialText, true, ReplaceTap("{0} the 'Train Unit' button and train a Villager.\nVillager needs a farm, tree or stone mine to start working."));
        }
        else
        {
            Context.Me.EventManager.SendEvent(EventId.ShowTutorialText, false);
            SwitchState(TutorialState.MoveWarrior);
        }
    }

    public void ShowMoveWarriorTutorial(bool show)
    {
        if (show)
        {
            Context.Me.EventManager.SendEvent(EventId.ShowTutorialText, true, ReplaceTap("{0} anywhere on the ground to move selected unit.\nWarriors, deer and captured enemies can be selected and moved."));
        }
        else
        {
            Context.Me.EventManager.SendEvent(EventId.ShowTutorialText, false);
            SwitchState(TutorialState.ToggleView);
        }
    }

    public void ShowToggleViewTutorial(bool show)
    {
        // TutorialToggleViewShown is sent on both show and hide with the show flag as its value,
        // and ToggleViewBack sends the same event.
        Context.Me.EventManager.SendEvent(EventId.TutorialToggleViewShown, show);
        if (show)
        {
            Context.Me.EventManager.SendEvent(EventId.ShowTutorialText, true, ReplaceTap("{0} the camera icon on top right of the screen to toggle view."));
        }
        else
        {
            Context.Me.EventManager.SendEvent(EventId.ShowTutorialText, false);
            SwitchState(TutorialState.ToggleViewBack);
        }
    }

    public void ShowToggleViewBackTutorial(bool show)
    {
        Context.Me.EventManager.SendEvent(EventId.TutorialToggleViewShown, show);
        if (show)
        {
            Context.Me.EventManager.SendEvent(EventId.ShowTutorialText, true, ReplaceTap("Use the virtual joystick to move.\nDrag the right side of the screen to look around.\n{0} the camera icon again to go back to top down view."));
        }
        else
        {
            Context.Me.EventManager.SendEvent(EventId.ShowTutorialText, false);
            SwitchState(TutorialState.Ended);
        }
    }

    public void ShowTutorialEndedMessage(bool show)
    {
        if (show)
        {
            Context.Me.EventManager.SendEvent(EventId.ShowTutorialText, true, "Collect resources, kill/hire Pirates and Barbarians.\nDefend the Village Fire from enemies.");
            // Moving to LastState gives the closing message 12 seconds before DoUpdate calls this
            // method again with false.
            SwitchState(TutorialState.LastState);
            return;
        }
        Context.Me.EventManager.SendEvent(EventId.ShowTutorialText, false);

        // Raising ToggleTutorialTipsOnOff reaches this manager's own OnEvent, which flips tips
        // from on to off and saves that, so DoUpdate stops running the tutorial.
        Context.Me.EventManager.SendEvent(EventId.ToggleTutorialTipsOnOff);
    }

    public override void DoUpdate(float dt)
    {
        // if off, do nothing
        if (!IsTutorialTipsOn)
        {
            return;
        }

        // Only show tutorial when in classic game mode
        if (!Context.Me.GameplayManager.GameModeObject.IsGameModeClassicGameplay())
        {
            return;
        }

        // Time accumulates only while tips are on and the game is in classic mode, so turning tips
        // off pauses the current step's delay rather than resetting it.
        if (tutorialTimer < tutorialTime)
        {
            tutorialTimer += dt;
            if (tutorialTimer >= tutorialTime)
            {
                switch (state)
                {
                    case TutorialState.Warrior:
                        {
                            ShowWarriorTutorial(true);
                            break;
                        }
                    case TutorialState.Building:
                        {
                            ShowBuildingSiteTutorial(true);
                            break;
                        }
                    case TutorialState.Villager:
                        {
                            ShowVillagerTutorial(true);
                            break;
                        }
                    case TutorialState.MoveWarrior:
                        {
                            ShowMoveWarriorTutorial(true);
                            break;
                        }
                    case TutorialState.ToggleView:
                        {
                            ShowToggleViewTutorial(true);
                            break;
                        }
                    case TutorialState.ToggleViewBack:
                        {
                            ShowToggleViewBackTutorial(true);
                            break;
                        }
                    case TutorialState.Ended:
                        {
                            ShowTutorialEndedMessage(true);
                            break;
                        }
                    case TutorialState.LastState:
                        {
                            ShowTutorialEndedMessage(false);
                            break;
                        }
                }
            }
        }
    }

    void ShowSiteSelector(bool show)
    {
        if (SelectedSiteGO == null)
        {
            return;
        }

        if (show)
        {
            // DOKill first stops any running tween on the transform, so a pending shrink cannot
            // finish and deactivate the selector after it has been shown again.
            SelectedSiteGO.transform.DOKill();
            SelectedSiteGO.SetActive(true);
            SelectedSiteGO.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            // Pulses the scale between 0.8 and 1.0 over 2 seconds each way. It loops forever (-1)
            // and reverses on each loop until the next DOKill.
            SelectedSiteGO.transform.DOScale(1.0f, 2f).SetEase(Ease.OutElastic).SetLoops(-1, LoopType.Yoyo);
            return;
        }

        // get back to normal
        if (SelectedSiteGO.activeSelf && !isHidingSiteSelector)
        {
            // The shrink runs only if the selector is visible and no shrink has started since
            // Initialize cleared the flag. It takes 0.4 seconds from full scale and then
            // deactivates the object.
            isHidingSiteSelector = true;
            SelectedSiteGO.transform.Reset();
            SelectedSiteGO.transform.DOKill();
            SelectedSiteGO.transform.localScale = (Vector3.one);
            SelectedSiteGO.transform.DOScale(new Vector3(0.01f, 0.01f, 0.01f), 0.4f).SetEase(Ease.InOutCubic).OnComplete(() =>
            {
                SelectedSiteGO.SetActive(false);
            });
        }
    }

    public void LoadPrefs()
    {
        string saveTag = Utils.GetPrefTag("pref_tutorial_tips_on");
        if (ES2.Exists(saveTag))
        {
            IsTutorialTipsOn = ES2.Load<bool>(saveTag);
        }
    }

    public void SavePrefs()
    {
        string saveTag = Utils.GetPrefTag("pref_tutorial_tips_on");
        ES2.Save<bool>(IsTutorialTipsOn, saveTag);
    }

    #region ISaveable
    public void Load(ES2Reader reader)
    {
        // Only the state is restored; tutorialTimer and tutorialTime keep their current values.
        // The enum is stored as its int, so reordering TutorialState changes which step a saved
        // game resumes into.
        state = (TutorialState)reader.Read<int>();
    }

    public void Save(ES2Writer writer)
    {
        writer.Write<int>((int)state);
    }
    #endregion
}

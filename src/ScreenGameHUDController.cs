/*
 * Runs the in-game HUD: it turns button, toggle and input events into requests on
 * Context.Me.EventManager, and it updates HUD widgets in response to game events. Initialize must
 * run first. It registers every named widget with the base class dictionaries, caches the
 * thumbstick and stance toggle components, and hides the hire, trigger-zone and revive UI. After
 * that, RegisterEvents subscribes to game events, and OnEvent switches on each id to update the
 * score, goal, days, population, notifications, tutorial text, character portraits, hire button
 * and thumbstick. The event handlers share the cached hire target, the last trigger zone id and
 * the per-portrait disabled flags. DoUpdate refreshes the day/night fill of the progress bar every
 * frame.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Analytics;
using DG.Tweening;
using Prirelio;

/// <summary>
/// Works through the base class dictionaries (buttonDictionary, gameObjectDictionary,
/// textBoxDictionary, imageDictionary), which are filled only by the Register and AddButtonHandler
/// calls in Initialize, so a name that was not registered there cannot be looked up later.
/// </summary>
public class ScreenGameHUDController : ScreenControllerBase
{
    /// <summary>
    /// The PlayerViewToggle image alpha as read in Initialize, before any tween touches it; the
    /// tutorial flash handler restores it when flashing stops.
    /// </summary>
    private float toggleButtonAlpha;
    /// <summary>
    /// Alpha that a revived character portrait fades back to.
    /// </summary>
    private const float UNSELECTED_ALPHA = 0.5f;
    /// <summary>
    /// Duration in seconds of every portrait crossfade.
    /// </summary>
    private const float ALPHA_DURATION = 0.2f;
    #region INITIALIZE
    /// <summary>
    /// One flag per character portrait, sized to match ImageCharacter1 to ImageCharacter3; index 0
    /// maps to ImageCharacter1, and the index comes straight from the event IntValue.
    /// </summary>
    bool[] disabledCharacterButtons;
    /// <summary>
    /// Id of the trigger zone most recently passed to TriggerZoneTriggered; it is sent with
    /// TriggerZoneActionPerformed and reset to null after the click.
    /// </summary>
    string lastTriggerZoneTriggered;
    /// <summary>
    /// Entity the hire button currently targets. It is set on HireableTargetChanged and cleared
    /// when that entity is captured, hired or dies, or when the target stops being valid.
    /// </summary>
    Entity lastHireableEntity;
    Sequence divMainBuildSequence;
    /// <summary>
    /// The thumbstick objects are found by name under the screen in Initialize.
    /// </summary>
    public GameObject thumbstickInner;
    public GameObject thumbstickOuter;
    public GameObject thumbstickContainer;
    /// <summary>
    /// Stance toggles from SelectedUnitStanceLayout, each mapped to one StanceType by its own
    /// listener.
    /// </summary>
    Toggle toggleStanceAggressive;
    Toggle toggleStanceStandGround;
    Toggle toggleStanceFollow;
    /// <summary>
    /// Largest distance of the inner knob from the outer centre, as a fraction of Screen.height; on
    /// a 1080 px tall screen that is 162 px.
    /// </summary>
    const float INNER_CIRLCE_DIST = 0.15f;
    /// <summary>
    /// Cached RectTransforms that the thumbstick events move directly.
    /// </summary>
    RectTransform innerRect;
    RectTransform outerRect;
    /// <summary>
    /// Initialize sets this to -1, meaning no disabled character button has been clicked.
    /// </summary>
    int lastDisabledCharacterButtonClicked = -1;

    /// <summary>
    /// Resets the per-session state before registering widgets. Each AddButtonHandler call comes
    /// before the buttonDictionary lookup on the same name, because indexing a name that is not
    /// registered throws.
    /// </summary>
    public override void Initialize()
    {
        // Three flags, one per portrait, all false, so every character starts enabled.
        disabledCharacterButtons = new bool[3];
        lastTriggerZoneTriggered = null;
        lastDisabledCharacterButtonClicked = -1;
        lastHireableEntity = null;
        AddButtonHandler("Reset", OnResetClicked);
        AddButtonHandler("PauseButton", OnPauseClicked);
        AddButtonHandler("InfoButton", OnInfoClicked);

        AddButtonHandler("TriggerZoneButton", OnTriggerZoneButtonClicked);
        // The trigger-zone and hire buttons start hidden; TriggerZoneTriggered and
        // HireableTargetChanged turn them on.
        this.buttonDictionary["TriggerZoneButton"].gameObject.SetActive(false);
        AddButtonHandler("HireTargetButton", OnHireButtonClicked);
        this.buttonDictionary["HireTargetButton"].gameObject.SetActive(false);
        AddButtonHandler("PlayerViewToggle", OnViewToggleClicked);
        // Read before any fade is applied, so the value is the designed resting alpha.
        this.toggleButtonAlpha = GetButtonGO("PlayerViewToggle").GetComponent<Image>().color.a;


        // create onClick handlers for new layout
        GameObject goToggleStancesLayout = RegisterGameObject("SelectedUnitStanceLayout");
        GameObject goAggressiveToggle = Utils.FindGameObject(goToggleStancesLayout, "ToggleAggressive");
        GameObject goStandGroundToggle = Utils.FindGameObject(goToggleStancesLayout, "ToggleStandGround");
        GameObject goFollowToggle = Utils.FindGameObject(goToggleStancesLayout, "ToggleFollow");
        this.toggleStanceAggressive = goAggressiveToggle.GetComponent<Toggle>();
        this.toggleStanceStandGround = goStandGroundToggle.GetComponent<Toggle>();
        this.toggleStanceFollow = goFollowToggle.GetComponent<Toggle>();
        // Runtime listeners are cleared before adding, so running Initialize again does not stack
        // duplicate stance handlers.
        this.toggleStanceAggressive.onValueChanged.RemoveAllListeners();
        this.toggleStanceStandGround.onValueChanged.RemoveAllListeners();
        this.toggleStanceFollow.onValueChanged.RemoveAllListeners();
        this.toggleStanceAggressive.onValueChanged.AddListener(this.OnStanceAggressiveChanged);
        this.toggleStanceStandGround.onValueChanged.AddListener(this.OnStanceStandGroundChanged);
        this.toggleStanceFollow.onValueChanged.AddListener(this.OnStanceFollowChanged);
        AddButtonHandler("AttackButton", OnAttackButtonClicked);
        AddButtonHandler("SpecialAttackButton", OnSpecialAttackButtonClicked);

        RegisterTextBox("GameTimeSecs");
        RegisterGameObject("ScoreContainer");
        RegisterTextBox("ScoreText");
        RegisterGameObject("GoalContainer");
        RegisterTextBox("GoalText");
		RegisterTextBox("GoalTitle");
		
        // Registered both as a game object, so GameStarted can show or hide it per game mode, and
        // as a button.
        RegisterGameObject("ShipProgressBarButton");
        AddButtonHandler("ShipProgressBarButton", OnShipProgressButtonClicked);
        // This image doubles as the day/night bar: SetDayProgressPercent sets its fill every
        // frame, and DayStarted, NightStarted and GameStarted set its colour.
        RegisterImage("ShipProgressBar");
		// Despite its name, SetDaysSurvived writes its days label into this text box.
		RegisterTextBox("ShipProgressText");
        RegisterGameObject("PopulationContainer");
        RegisterTextBox("PopulationValue");
        RegisterTextBox("DaysLeft");
        RegisterTextBox ("NotificationText");
        RegisterTextBox("TutorialText");


        RegisterGameObject("MinimapSystem");
        RegisterImage("ImageCharacter1");
        RegisterImage("ImageCharacter2");
        RegisterImage("ImageCharacter3");
        // The slide-in popup is hidden as soon as it is registered.
        RegisterGameObject("ReviveCharacterSlideInPopup");
        ShowReviveCharacterSlideInPopup(false);
        
        // The revive popup stays hidden until RevivableGameEnded.
        RegisterGameObject("ReviveGamePopup");
        ShowGameObject("ReviveGamePopup",false);
        AddButtonHandler("ReviveGameButton", OnReviveYesButtonClicked);
        AddButtonHandler("CancelReviveButton", OnReviveNoButtonClicked);

        // thumbsticks
        this.thumbstickContainer = Utils.FindGameObject(ScreenGO, "ThumbstickContainer");
        this.thumbstickOuter = Utils.FindGameObject(this.thumbstickContainer, "Outer");
        this.thumbstickInner = Utils.FindGameObject(this.thumbstickContainer, "Inner");
        this.innerRect = thumbstickInner.GetComponent<RectTransform>();
        this.outerRect = thumbstickOuter.GetComponent<RectTransform>();

        // Shows the costWarriorSpecialAttack cost on the special attack button.
        UIUtils.ShowCosts(GetButtonGO("SpecialAttackButton"), "costWarriorSpecialAttack");

        RefreshDebugStates();
        // The screen is shown only after every widget and handler above is in place.
        Show(true);
    }

    /// <summary>
    /// Only a toggle turning on sends a request. The false callback from a toggle turning off is
    /// ignored, so one stance change yields one event.
    /// </summary>
    private void OnStanceAggressiveChanged(bool isSelected)
    {
        if (isSelected)
        {
            // The aggressive toggle maps to StanceType.DefaultWander.
            this.SendStanceChangedEvent(StanceType.DefaultWander);
        }
    }

    private void OnStanceStandGroundChanged(bool isSelected)
    {
        if (isSelected)
        {
            this.SendStanceChangedEvent(StanceType.StandGround);
        }
    }

    private void OnStanceFollowChanged(bool isSelected)
    {
        if (isSelected)
        {
            this.SendStanceChangedEvent(StanceType.FollowTeamLeader);
        }
    }

    /// <summary>
    /// Fills the StanceChangeEvent held by CookieManager with the stance and the selected entity,
    /// then sends StanceChangeRequested. Nothing is sent when the selection is not valid.
    /// </summary>
    private void SendStanceChangedEvent(StanceType stanceType)
    {
        Entity selectedEntity = Context.Me.SelectionManager.SelectedEntity;
        if (EntityUtils.IsValid(selectedEntity))
        {
            StanceChangeEvent stanceChangeEvent = Context.Me.CookieManager.StanceChangeEvent as StanceChangeEvent;
            stanceChangeEvent.SetParams(stanceType, selectedEntity);
            Context.Me.EventManager.SendEvent(EventId.StanceChangeRequested, stanceChangeEvent);
        }
    }

    /// <summary>
    /// Sends a hire request for the cached target. The target is checked again after the send,
    /// because this class clears it in its EntityHired, EntityCaptured and EntityDied handlers.
    /// </summary>
    private void OnHireButtonClicked()
    {
        if (this.lastHireableEntity != null && EntityUtils.IsValid(this.lastHireableEntity))
        {
            try
            {
                Context.Me.EventManager.SendEvent(EventId.EntityHireRequested, this.lastHireableEntity);
                if (this.lastHireableEntity != null && EntityUtils.IsValid(this.lastHireableEntity))
                {
                    if (this.lastHireableEntity.Has<CapturableComponent>())
                    {
                        CapturableComponent capturableComponent = this.lastHireableEntity.Get<CapturableComponent>();
                        if (capturableComponent != null)
                        {
                            // The button stays up while the target is still uncaptured and hides
                            // once IsCaptured is true.
                            ShowButton("HireTargetButton", !capturableComponent.IsCaptured);
                        }
                    }
                }

            }
            catch (System.Exception e)
            {
                // On an exception, the error message is logged and the button is hidden, while
                // lastHireableEntity keeps its value.
                Debug.LogErrorFormat("[OnHireButtonClicked] Exception: {0}", e.Message);
                ShowButton("HireTargetButton", false);
            }
        }
        else
        {
            // A stale or invalid target is dropped, and the button is hidden.
            this.lastHireableEntity = null;
            ShowButton("HireTargetButton", false);
        }
    }
    #endregion

    private void OnInfoClicked()
    {
        Context.Me.EventManager.SendEvent(EventId.UIInfoClicked);
    }

    private void OnShipProgressButtonClicked()
    {
        
    }
    #region EVENTS

    /// <summary>
    /// Subscribes to every event id that OnEvent reacts to for HUD updates and input.
    /// </summary>
    public override void RegisterEvents()
    {
        ObserveEvent(EventId.MovementThumbstickPressed);
        ObserveEvent(EventId.MovementThumbstickDragged);
        ObserveEvent(EventId.MovementThumbstickReleased);
        ObserveEvent(EventId.GameViewToggled);
        ObserveEvent(EventId.RemoteSettingsUpdated);
        ObserveEvent(EventId.ButtonUnityInputFire1Pressed);
        ObserveEvent(EventId.ButtonUnityInputFire2Pressed);
        ObserveEvent(EventId.GameTimeChanged);
        ObserveEvent(EventId.DaysSurvivedChanged);
        ObserveEvent(EventId.EnemyTeamScoreChanged);
        ObserveEvent(EventId.GameStarted);
        ObserveEvent(EventId.QuickSurvivalScoreUpdated);
        ObserveEvent(EventId.QuickSurvivalWaveStarted);
        ObserveEvent(EventId.GoalStatusUpdated);

        ObserveEvent(EventId.DayStarted);
        ObserveEvent(EventId.NightStarted);
        ObserveEvent(EventId.BuildingBuffGranted);
        ObserveEvent(EventId.ResearchCompleted);
        ObserveEvent(EventId.SelectedEntitySet);
        ObserveEvent(EventId.EntityStanceSet);
        ObserveEvent(EventId.PopulationValueChanged);
        ObserveEvent(EventId.PopulationLimitReached);

        ObserveEvent(EventId.ShowTutorialText);
        ObserveEvent(EventId.ShowNotificationText);
        ObserveEvent(EventId.NeedMoreResources);
        ObserveEvent(EventId.NextWaveSecondsChanged);

        ObserveEvent(EventId.PlayerCharacterDied);
        ObserveEvent(EventId.PlayerCharacterRevived);

        ObserveEvent(EventId.TriggerZoneEntered);
        ObserveEvent(EventId.TriggerZoneExited);

        ObserveEvent(EventId.BountyHunterHired);

        ObserveEvent(EventId.EntityCaptured);
        ObserveEvent(EventId.EntityHired);
        ObserveEvent(EventId.CrystalMineCaptured);

        ObserveEvent(EventId.FinalShipBuildPercent);
        ObserveEvent(EventId.DebugAutoSpawnMinionsSet);
        ObserveEvent(EventId.HireableTargetChanged);
        ObserveEvent(EventId.EntityDied);
        ObserveEvent(EventId.EntityDamaged);
        ObserveEvent(EventId.TutorialToggleViewShown);
        ObserveEvent(EventId.RevivableGameEnded);
    }

    /// <summary>
    /// Goes through gameObjectDictionary directly, so Initialize must register the popup before
    /// calling this.
    /// </summary>
    private void ShowReviveCharacterSlideInPopup (bool show)
    {
        this.gameObjectDictionary["ReviveCharacterSlideInPopup"].SetActive(show);
    }

    /// <summary>
    /// Records an analytics event whose name ends with the game mode string, then shows a rewarded
    /// ad whose result arrives in AdCallback.
    /// </summary>
    private void OnReviveYesButtonClicked()
    {
        Analytics.CustomEvent(string.Format("ReviveGame-Ad-Watched-{0}", Context.Me.GameplayManager.GetGameModeString()));
        DebugEngine.Instance.ShowRewardedAd(AdCallback);
    }

    private void OnReviveNoButtonClicked()
    {
        HandleReviveCancelled();
    }

    /// <summary>
    /// Hides the popup and sends its closed event before ending the game with false.
    /// </summary>
    private void HandleReviveCancelled()
    {
        HideRevivePopup();
        Context.Me.GameplayManager.EndGame(false);
    }

    /// <summary>
    /// Hides the revive popup and sends UIReviveGameUIClosed; both the revive path and the cancel
    /// path go through here.
    /// </summary>
    private void HideRevivePopup()
    {
        this.ShowGameObject("ReviveGamePopup", false);
        Context.Me.EventManager.SendEvent(EventId.UIReviveGameUIClosed);
    }

    /// <summary>
    /// Only ShowResult.Finished revives. Any other result, such as skipped or failed, is treated as
    /// a cancel and ends the game. On success, the game mode is revived and ReviveGameRequested is
    /// sent before the popup is hidden.
    /// </summary>
    private void AdCallback(UnityEngine.Advertisements.ShowResult result)
    {
        if (result == UnityEngine.Advertisements.ShowResult.Finished)
        {
            Analytics.CustomEvent(string.Format("ReviveGame-Ad-Finished-{0}", Context.Me.GameplayManager.GetGameModeString()));
            
            Context.Me.GameplayManager.GameModeObject.ReviveGame();
            Context.Me.EventManager.SendEvent(EventId.ReviveGameRequested);
            HideRevivePopup();
        }
        else
        {
            this.HandleReviveCancelled();
        }
    }

    /// <summary>
    /// Writes the label and the fill from the same percent. For example, 45 gives "ship: 45%" and a
    /// fill of 0.45, while 0 or a negative value gives a fill of 0.
    /// </summary>
    private void SetShipBuildProgress(int progressPercent)
    {
        SetText("ShipProgressText", string.Format("ship: {0}%", progressPercent));
        SetImageFillAmount("ShipProgressBar", progressPercent <= 0 ? 0f : progressPercent / 100f);
    }

    private void SetScore(int score)
    {
        SetText("ScoreText", score.ToString());
    }

    private void SetGoalText(string text)
    {
        SetText("GoalText", text);
    }

    /// <summary>
    /// Shows "days: 3/10" when the game mode has a finite number of days, using DebugEngine's
    /// days-left value as the total, and "days: 3" otherwise.
    /// </summary>
    private void SetDaysSurvived(int days)
    {
        int daysLeftToWin = DebugEngine.Instance.GetDaysLeftToWin();
        
        string daysText = string.Empty;
		if (Context.Me.GameplayManager.GameModeObject.HasFiniteDaysLeft ()) {
			daysText = string.Format ("days: {0}/{1}", days, daysLeftToWin);
		} else {
			daysText = string.Format ("days: {0}", days);
		}

        SetText("ShipProgressText", daysText);
        
    }
    
    /// <summary>
    /// The divisor falls back to 1 when the period length is 0 or less. For example, a 120 s period
    /// at 30 s elapsed gives 0.25, doubled to 0.5; at 60 s or later the clamp holds the fill at 1.
    /// </summary>
    private void SetDayProgressPercent()
    {
        float totalSecs = Context.Me.DayNightManager.GetTotalSecondsInCurrentPeriod();
        float elapsedSecs = Context.Me.DayNightManager.GetElapsedSecondsInCurrentPeriod();

        float normVal = (elapsedSecs / (totalSecs > 0 ? totalSecs : 1));
        // double since from dusk->dawn is half the day cycle
        normVal = normVal * 2;
        normVal = Mathf.Clamp01(normVal);
        SetImageFillAmount("ShipProgressBar", normVal);
    }

    /// <summary>
    /// Recomputes HUD controls from the current selection and the DebugEngine flags, then syncs the
    /// stance toggles to the selected entity.
    /// </summary>
    private void ShowSelectedEntityButtons()
    {
        // if unit selected, show applicable buttons
        bool isMobilePlatform = Utils.IsMobilePlatform();
        // True on mobile platforms; elsewhere, true only when
        // showToggleViewButtonOnNonMobilePlatform is set.
        bool showViewToggleButton = isMobilePlatform || (!isMobilePlatform && DebugEngine.Instance.showToggleViewButtonOnNonMobilePlatform);
        Entity selectedEntity = Context.Me.SelectionManager.SelectedEntity;
        bool isValidEntity = EntityUtils.IsValid(selectedEntity);
        ShowButton("PlayerViewToggle", isValidEntity && showViewToggleButton && DebugEngine.Instance.show3rdPersonControls);
        ShowButton("SpecialAttackButton", DebugEngine.Instance.showHealButton && isValidEntity);

        // stance options are shown only for selected units that are neither the player nor villagers
        ShowGameObject("SelectedUnitStanceLayout", DebugEngine.Instance.showStanceOptions && isValidEntity && !EntityUtils.IsPlayer(selectedEntity) && !EntityUtils.IsVillager(selectedEntity));

        SetStanceToggle();
    }

    /// <summary>
    /// Sets each toggle's isOn from the selected entity's StanceComponent. Assigning isOn from code
    /// invokes onValueChanged when the value changes, so this can reach the stance listeners above
    /// with the entity's current stance.
    /// </summary>
    private void SetStanceToggle()
    {
        Entity selected = Context.Me.SelectionManager.SelectedEntity;
        if (EntityUtils.IsValid(selected))
        {
            StanceComponent selectedStance = selected.Get<StanceComponent>();
            StanceType selectedStanceType = selectedStance.StanceType;
            // this will manipulate the radio group to deselect the opposite one
            this.toggleStanceAggressive.isOn = selectedStanceType == StanceType.DefaultWander;
            this.toggleStanceStandGround.isOn = selectedStanceType == StanceType.StandGround;
            this.toggleStanceFollow.isOn = selectedStanceType == StanceType.FollowTeamLeader;
        }
    }

    /// <summary>
    /// The base update runs first, then the day/night fill is refreshed every frame.
    /// </summary>
    public override void DoUpdate(float dt)
    {
        base.DoUpdate(dt);

        SetDayProgressPercent();
    }

    /// <summary>
    /// Dispatches each observed event to the HUD update for that id.
    /// </summary>
    public override void OnEvent(EventId eventid, GameEvent args)
    {
        switch (eventid)
        {
            // The minimap shows only in top-down view, and the attack button only in third-person
            // view. The special attack button moves to x -58 outside third person and to x -201 in
            // third person, at y 47.6.
            case EventId.GameViewToggled:
                {
                    ShowGameObject("MinimapSystem", Context.Me.GameplayManager.IsTopDownView());
                    this.buttonDictionary["AttackButton"].gameObject.SetActive(Context.Me.GameplayManager.IsThirdPersonView());
                    
                    bool isThirdPerson = Context.Me.GameplayManager.IsThirdPersonView();
                    float specialAttackButtonX = !isThirdPerson ? -58 : -201;
                    this.buttonDictionary["SpecialAttackButton"].GetComponent<RectTransform>().anchoredPosition = new Vector3(specialAttackButtonX, 47.6f, 0);

                    // showThumbstick stays false on every path, so the thumbstick container's
                    // active state follows third-person view alone.
                    bool showThumbstick = false;
                    if (Utils.IsEditorOrNonMobilePlatform())
                    {
                        // pc
                        showThumbstick = false;
                    }
                    thumbstickContainer.SetActive(Context.Me.GameplayManager.IsThirdPersonView() && !showThumbstick);
                    if (this.thumbstickContainer.gameObject.activeSelf)
                    {
                        // Each time the thumbstick is shown, the outer ring returns to (230, 215)
                        // and the inner knob returns to zero.
                        this.outerRect.anchoredPosition = new Vector2(230f, 215f);
                        this.innerRect.anchoredPosition = Vector2.zero;
                    }
                }
                break;
            case EventId.QuickSurvivalScoreUpdated:
                {
                    SetScore(args.IntValue);
                }
                break;
            case EventId.GoalStatusUpdated:
                {
                    SetGoalText(args.StringValue);
                }
                break;
            case EventId.QuickSurvivalWaveStarted:
                {
                    // IntValue is the wave number; FloatValue is truncated to an int for the enemy
                    // count.
                    ShowNotificationText(string.Format("Wave: {0}, Enemies: {1}", args.IntValue, (int)args.FloatValue), Color.red);
                }
                break;
            case EventId.DayStarted:
                {
                    SetImageColor("ShipProgressBar", DebugEngine.Instance.dayProgressBarColor);
                }
                break;
            case EventId.NightStarted:
                {
                    SetImageColor("ShipProgressBar", DebugEngine.Instance.nightProgressBarColor);

					// At night the wave label uses the day count as the wave number, and only if
					// the game mode spawns enemies at night.
					if (Context.Me.GameplayManager.GameModeObject.ShouldSpawnEnemiesAtNight ()) {
						ShowNotificationText (string.Format ("Wave: {0}, Enemies: {1}", Context.Me.GameplayManager.Days, Context.Me.EnemyWaveManager.WaveNumEnemies), Color.red);
					}
                }
                break;
            case EventId.BuildingBuffGranted:
                {
                    ShowNotificationText(args.StringValue);
                }
                break;
            // Buttons refresh only when the entity whose stance changed is the current, valid
            // selection.
            case EventId.EntityStanceSet:
                {
                    Entity selectedEntity = Context.Me.SelectionManager.SelectedEntity;
                    bool isValidEntity = EntityUtils.IsValid(selectedEntity);
                    if (args.Entity != null && args.Entity == selectedEntity)
                    {
                        if (isValidEntity)
                        {
                            ShowSelectedEntityButtons();
                        }
                    }
                }
                break;
            case EventId.PopulationValueChanged:
                {
                    // Shows current over maximum population, for example "12/20", with the maximum
                    // taken from the main player's PopulationManager.
                    SetText("PopulationValue", string.Format("{0}/{1}", args.IntValue, Context.Me.PlayerContextManager.GetMainPlayer().PopulationManager.PopulationMax));
                }
                break;
            case EventId.NextWaveSecondsChanged:
                {
                }
                break;
            case EventId.PopulationLimitReached:
                {
                    ShowNotificationText("Build more houses!");
                }
                break;
            case EventId.NeedMoreResources:
                {
                    // Formats the needed amount followed by args.ResourceType, in red.
                    int neededAmount = args.IntValue;
                    ShowNotificationText(string.Format("Need {0} {1}!", neededAmount, args.ResourceType), Color.red);
                }
                break;
            case EventId.PlayerCharacterDied:
                {
                    // IntValue is the character index, 0 to 2, matching ImageCharacter1 to
                    // ImageCharacter3.
                    int charNum = args.IntValue;
                    this.DisableCharacter(charNum);
                }
                break;
            case EventId.PlayerCharacterRevived:
                {
                    int charNum = args.IntValue;
                    this.ReviveCharacter(charNum);
                }
                break;
            case EventId.TriggerZoneEntered:
                {
                    if (args.Entity != null && args.Entity == Context.Me.SelectionManager.SelectedEntity)
                    {
                        if (args.Cookie != null)
                        {
                        }
                    }
                }
                break;
            case EventId.TriggerZoneExited:
                {
                    if (args.Entity != null && args.Entity == Context.Me.SelectionManager.SelectedEntity)
                    {
                        if (args.Cookie != null)
                        {
                        }
                    }
                }
                break;
            case EventId.BountyHunterHired:
                {
                    ShowNotificationText("Hired Bounty Hunter!");
                }
                break;
            // For a valid character, the message is red ("Enemies captured") when its team is
            // neither Friendly nor FriendlyNeutral, and white otherwise. The hire button is then
            // hidden if this entity was its target.
            case EventId.EntityCaptured:
                {
                    Entity entity = args.Entity;
                    if (EntityUtils.IsValid(entity) && EntityUtils.IsCharacter(entity))
                    {
                        EntityVO entityRow = entity.Get<CharacterComponent>().CharacterRow;
                        string message = string.Empty;
                        Color messageColor = Color.white;

                        // if not friendly/friendly neutral
                        if (entity.TeamId != TeamID.Friendly && entity.TeamId != TeamID.FriendlyNeutral)
                        {
                            message = string.Format("Enemies captured {0}!", entityRow.Name);
                            messageColor = Color.red;
                        }
                        else
                        {
                            message = string.Format("Captured {0}!", entityRow.Name);
                        }

                        ShowNotificationText(message, messageColor);

                        this.HideHireButtonIfCachedEntity(entity);
                    }
                }
                break;
            case EventId.CrystalMineCaptured:
                {
                    // BoolValue true means the mine was captured; false means it was lost.
                    bool captured = args.BoolValue;
                    ShowNotificationText(captured ? "Crystal Mine Captured!" : "Lost Crystal Mine!");
                }
                break;
            // Fire1 triggers an attack only in third-person view, while Fire2 sends a special
            // attack in any view.
            case EventId.ButtonUnityInputFire1Pressed:
                {
                    if (Context.Me.GameplayManager.IsThirdPersonView())
                    {
                        this.OnAttackButtonClicked();
                    }
                }
                break;
            case EventId.ButtonUnityInputFire2Pressed:
                {
                    this.OnSpecialAttackButtonClicked();
                }
                break;
            // Re-evaluates button visibility, which reads the DebugEngine flags.
            case EventId.RemoteSettingsUpdated:
                {
                    this.ShowSelectedEntityButtons();
                }
                break;
            // Sets the starting HUD from the game mode: the days label, the selection buttons, the
            // bar colour for the current day or night, and which containers and the info button
            // are visible.
            case EventId.GameStarted:
                {
                    SetDaysSurvived(Context.Me.GameplayManager.Days);

                    ShowSelectedEntityButtons();

                    // SET CORRECT INITIAL COLOR
                    SetImageColor("ShipProgressBar", Context.Me.DayNightManager.IsDay ? DebugEngine.Instance.dayProgressBarColor : DebugEngine.Instance.nightProgressBarColor);

                    ShowGameObject("PopulationContainer", Context.Me.GameplayManager.GameModeObject.HasLimitedPopulationSpace());
                    ShowGameObject("ShipProgressBarButton", Context.Me.GameplayManager.GameModeObject.ShouldShowDays());
                    ShowGameObject("ScoreContainer", Context.Me.GameplayManager.GameModeObject.ShouldShowScore());
                    ShowGameObject("GoalContainer", Context.Me.GameplayManager.GameModeObject.ShouldShowGoal());
					this.SetText ("GoalTitle", Context.Me.GameplayManager.GameModeObject.GetGoalText ());
                    ShowButton ("InfoButton", Context.Me.GameplayManager.GameModeObject.IsGameModeClassicGameplay ());
                }
                break;
            case EventId.SelectedEntitySet:
                {
                    this.ShowSelectedEntityButtons();
                }
                break;
			case EventId.FinalShipBuildPercent:
				{
				}
				break;
            case EventId.ResearchCompleted:
                {
                    // The research Description is used as a format string, with TotalBuffValue
                    // filling its {0}.
                    if (args.Entity != null && args.Entity.Has<ResearchComponent>())
                    {
                        ResearchComponent researchComponent = args.Entity.Get<ResearchComponent>();
                        string description = string.Format(researchComponent.Description, researchComponent.TotalBuffValue);
                        ShowNotificationText(string.Format("research completed: {0}", description));
                    }
                }
                break;
            case EventId.DaysSurvivedChanged:
                {
                    SetDaysSurvived(args.IntValue);
                }
                break;
            // Only damage to the friendly TownCenter produces a notification, and it does so on
            // every damage event.
            case EventId.EntityDamaged:
                {
                    Entity entity = args.Entity;
                    if (EntityUtils.IsBuildingType(entity, BuildingType.TownCenter, TeamID.Friendly))
                    {
                        ShowNotificationText ("Village Fire under attack!", Color.red);
                    }
                }
                break;
            // Acts only while the toggle button is active. Enabled starts an endless linear yoyo
            // fade toward 0.1 alpha every 0.5 s. Disabled kills the tween, which leaves the alpha
            // wherever it stopped, so the cached alpha is written back.
            case EventId.TutorialToggleViewShown:
                {
                    // fade in/out alpha for player mode
                    bool enabled = args.BoolValue;
                    GameObject playerViewToggleButton = GetButtonGO("PlayerViewToggle");
                    if (playerViewToggleButton.activeSelf)
                    {
                        if (enabled)
                        {
                            playerViewToggleButton.GetComponent<Image>().DOFade(0.1f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
                        }
                        else
                        {
                            Image image = playerViewToggleButton.GetComponent<Image>();
                            image.DOKill();
                            Color color = image.color;
                            color.a = toggleButtonAlpha;
                            image.color = color;
                        }
                    }
                }
                break;
            case EventId.MovementThumbstickPressed:
                {
                    // The outer ring is centred on the press position.
                    outerRect.position = args.Vector3Value;
                }
                break;
            // The knob follows the drag but is held within INNER_CIRLCE_DIST * Screen.height of
            // the outer centre. For example, on a 1000 px tall screen a 300 px drag is pulled back
            // to 150 px along the same direction.
            case EventId.MovementThumbstickDragged:
                {
                    this.innerRect.position = args.Vector3Value;

                    // clamp to only go so far
                    Vector3 distance = this.innerRect.position - this.outerRect.position;
                    float circleDist = INNER_CIRLCE_DIST * Screen.height;
                    if (distance.magnitude > circleDist)
                    {
                        // normalize first and scale by max to get new clamped position
                        this.innerRect.position = this.outerRect.position + (distance.normalized * circleDist);
                    }
                }
                break;
            case EventId.MovementThumbstickReleased:
                {
                    // Releasing returns the knob to its local origin.
                    this.innerRect.localPosition = Vector3.zero;
                }
                break;
            case EventId.EntityTargetSet:
                {
                    
                }
                break;
            // Only a valid, hireable character becomes the target. The button then reads "capture
            // <name>" in lower case and shows the costs from HireCostId. Anything else clears the
            // target and hides the button.
            case EventId.HireableTargetChanged:
                {
                    Entity hireableEntity = args.Entity;
                    if (hireableEntity != null && EntityUtils.IsValid(hireableEntity) && EntityUtils.IsCharacter(hireableEntity) && EntityUtils.IsHireable(hireableEntity))
                    {
                        EntityVO hireableEntityVO = hireableEntity.Get<CharacterComponent>().CharacterRow;
                        SetButtonText("HireTargetButton", string.Format("capture {0}", hireableEntityVO.Name.ToLower()), false);
                        UIUtils.ShowCosts(GetButtonGO("HireTargetButton"), hireableEntityVO.HireCostId);
                        this.lastHireableEntity = hireableEntity;
                        ShowButton("HireTargetButton", true);
                    }
                    else
                    {
                        this.lastHireableEntity = null;
                        ShowButton("HireTargetButton", false);
                    }

                }
                break;
            case EventId.EntityHireRequested:
                {
                }
                break;
            case EventId.EntityHired:
                {
                    // A valid hired character gets a "Captured" notice, and the hire button is
                    // hidden if it pointed at this entity.
                    Entity hiredEntity = args.Entity;
                    if (EntityUtils.IsValid(hiredEntity) && EntityUtils.IsCharacter(hiredEntity))
                    {
                        EntityVO hiredEntityVO = hiredEntity.Get<CharacterComponent>().CharacterRow;
                        this.ShowNotificationText(string.Format("Captured {0}!", hiredEntityVO.Name));

                        this.HideHireButtonIfCachedEntity(hiredEntity);
                    }
                }
                break;

            case EventId.BuildingCreated:
                {
                }
                break;
            case EventId.ToggleTutorialTipsOnOff:
                {
                    
                }
                break;
            case EventId.UIInfoPopupClosed:
                {
                   
                }
                break;

            case EventId.ShowTutorialText:
                {
                    // BoolValue chooses between showing StringValue and hiding the tutorial text.
                    bool show = args.BoolValue;
                    if (show)
                    {
                        this.ShowTutorialText(args.StringValue);
                    }
                    else
                    {
                        this.HideTutorialText();
                    }
                }
                break;

            case EventId.ShowDebugText:
                {
                }
                break;
            case EventId.ShowNotificationText:
                {
                    // BoolValue true shows the notification in red, false in white.
                    ShowNotificationText(args.StringValue, args.BoolValue ? Color.red : Color.white);
                }
                break;
            case EventId.TutorialVillagerStepShown:
                {
                }
                break;
            case EventId.DebugAutoSpawnMinionsSet:
                {
                    RefreshDebugStates ();
                }
                break;
            case EventId.EntityDied:
                {
                    Entity entity = args.Entity;

                    // Clears the hire button when the entity that died was its target.
                    this.HideHireButtonIfCachedEntity(entity);
                }
                break;
            case EventId.RevivableGameEnded:
                {
                    // Shows the popup whose buttons lead to OnReviveYesButtonClicked or
                    // OnReviveNoButtonClicked.
                    ShowGameObject("ReviveGamePopup", true);
                }
                break;
        }
    }

    /// <summary>
    /// Compares against the cached target with ==. On a match the button is hidden and the cache
    /// cleared; any other entity leaves both unchanged.
    /// </summary>
    private void HideHireButtonIfCachedEntity(Entity entity)
    {
        if (entity == this.lastHireableEntity)
        {
            ShowButton("HireTargetButton", false);
            this.lastHireableEntity = null;
        }
    }

    /// <summary>
    /// Null or empty text is ignored. Any pending Hide trigger set by HideTutorialText is reset
    /// before Show fires, and a UI sound is requested.
    /// </summary>
    private void ShowTutorialText(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        Text tutorialTextComponent = SetText("TutorialText", text);
        this.ResetTrigger("Hide", tutorialTextComponent);
        this.TriggerAnimation("Show", tutorialTextComponent);
        Context.Me.EventManager.SendEvent(EventId.PlaySFX, null, "UITutorialText");
    }

    /// <summary>
    /// Only the Hide animation is triggered; the text itself is left in place.
    /// </summary>
    private void HideTutorialText()
    {
        Text tutorialTextComponent = this.textBoxDictionary["TutorialText"];
        this.TriggerAnimation("Hide", tutorialTextComponent);
    }

    private void ShowNotificationText(string text)
    {
        this.ShowNotificationText(text, Color.white);
    }

    /// <summary>
    /// Null or empty text is ignored. Otherwise the text and colour are set, the TriggerAction
    /// animation fires, and the UIMessagePopup sound is requested.
    /// </summary>
    private void ShowNotificationText(string text, Color color)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        Text notificationTextComponent = SetText("NotificationText", text);
        notificationTextComponent.color = color;
        this.TriggerAnimation("TriggerAction", notificationTextComponent);
        Context.Me.EventManager.SendEvent(EventId.PlaySFX, null, "UIMessagePopup");
    }

    private void OnAttackButtonClicked()
    {
        Context.Me.EventManager.SendEvent(EventId.UIAttackButtonClicked);
    }

    private void OnSpecialAttackButtonClicked()
    {
        Context.Me.EventManager.SendEvent(EventId.UISpecialAttackButtonClicked);
    }

    private void OnViewToggleClicked()
    {
        Context.Me.EventManager.SendEvent(EventId.UIViewToggleButtonClicked);
    }

    /// <summary>
    /// Records the zone id on every call. Only "bountyHunter" (label cost 50) and "monster" (label
    /// cost 80) relabel the trigger-zone button and show it on enter or hide it on exit; any other
    /// id leaves the button as it is.
    /// </summary>
    private void TriggerZoneTriggered(string triggerZoneId, bool entered)
    {
        lastTriggerZoneTriggered = triggerZoneId;

        if (triggerZoneId == "bountyHunter")
        {
            int cost = 50;
            SetButtonText(this.buttonDictionary["TriggerZoneButton"], string.Format("Hire Bounty Hunter ({0})", cost));
            this.buttonDictionary["TriggerZoneButton"].gameObject.SetActive(entered);

        }
        else if (triggerZoneId == "monster")
        {
            int cost = 80;
            SetButtonText(this.buttonDictionary["TriggerZoneButton"], string.Format("Capture Monster ({0})", cost));
            this.buttonDictionary["TriggerZoneButton"].gameObject.SetActive(entered);
        }
    }

    /// <summary>
    /// Marks the portrait as disabled and fades it to 0.1 alpha. The fade ignores time scale, so it
    /// still runs while the game is paused.
    /// </summary>
    private void DisableCharacter(int characterIndex)
    {
        disabledCharacterButtons[characterIndex] = true;
      
        imageDictionary["ImageCharacter" + (characterIndex + 1)].CrossFadeAlpha(0.1f, ALPHA_DURATION, true);
    }

    private void ReviveCharacter(int characterIndex)
    {
        // Clears the disabled flag for the same index that DisableCharacter set.
        disabledCharacterButtons[characterIndex] = false;
        
        // A revive fades back to UNSELECTED_ALPHA, not to full opacity.
        imageDictionary["ImageCharacter" + (characterIndex + 1)].CrossFadeAlpha(UNSELECTED_ALPHA, ALPHA_DURATION, true);
    }

    private void OnResetClicked()
    {
        Context.Me.EventManager.SendEvent(EventId.UIResetClicked);
    }
    
    private void OnPauseClicked()
    {
        Context.Me.EventManager.SendEvent(EventId.UIPauseClicked);
    }

    /// <summary>
    /// Sends the recorded zone id, then hides the button and clears the id, so one zone visit
    /// allows one action.
    /// </summary>
    private void OnTriggerZoneButtonClicked()
    {
        Context.Me.EventManager.SendEvent(EventId.TriggerZoneActionPerformed, lastTriggerZoneTriggered);
        this.buttonDictionary["TriggerZoneButton"].gameObject.SetActive(false);
        this.lastTriggerZoneTriggered = null;
    }

    private void RefreshDebugStates()
    {
    }
    #endregion

}

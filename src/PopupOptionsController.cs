/*
 * Runs the options popup, where each button toggles one setting and rewrites its label as "name:
 * on" or "name: off". Third-person controls, stance UI and advanced graphics are held in local
 * properties; each toggle copies its property into an engine flag and saves it with ES2 under a
 * key built by Utils.GetPrefTag. Music, sound effects, shadows and tutorial tips are toggled by
 * sending events, and their labels are read back from the managers that own them. Every opening
 * redraws all seven labels, and closing announces that the main-menu popup closed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupOptionsController : PopupControllerBase
{
    /// <summary>
    /// Local copies of the engine flags; each toggle handler flips one of these and then copies it
    /// into the engine.
    /// </summary>
    bool IsThirdPersonControlsOn { get; set; }
    bool IsStanceUIOn { get; set; }
    bool IsAdvancedGraphicsOn { get; set; }

    public PopupOptionsController()
    {

    }

    public override void Initialize()
    {
        // Loaded first, so the engine flags hold any saved values before a label is drawn.
        LoadPrefs();

        AddButtonHandler("SFX", OnSFX);
        AddButtonHandler("Music", OnMusic);
        AddButtonHandler("Shadows", OnShadows);
        AddButtonHandler("AdvancedGraphics", OnAdvancedGraphics);

        AddButtonHandler("RestorePurchases", OnRestorePurchases);
        AddButtonHandler("TutorialTips", OnTutorialTips);
        AddButtonHandler("ThirdPersonControls", OnThirdPersonControls);
        AddButtonHandler("StanceUI", OnStanceUIButton);
        AddButtonHandler("Exit", ClosePopup);

        CheckIfUnlockedVersion();
    }

    /// <summary>
    /// For third-person and stance, a saved value, when present, overrides the engine default and
    /// is pushed into the engine; with no saved value, the engine's current flag is adopted.
    /// Advanced graphics is taken from the engine flag only; no saved key is read for it here.
    /// </summary>
    public void LoadPrefs()
    {
        // The key goes through Utils.GetPrefTag, as does the save in the matching toggle handler,
        // so loading and saving use the same key.
        string thirdPersonOnPrefKey = Utils.GetPrefTag("pref_thirdperson_controls_on");
        if (ES2.Exists(thirdPersonOnPrefKey)) {
            IsThirdPersonControlsOn = ES2.Load<bool>(thirdPersonOnPrefKey);
            DebugEngine.Instance.show3rdPersonControls = IsThirdPersonControlsOn;
        }
        else {
            IsThirdPersonControlsOn = DebugEngine.Instance.show3rdPersonControls;
        }

        string stanceUIOnPrefKey = Utils.GetPrefTag("pref_stance_ui_on");
        if (ES2.Exists(stanceUIOnPrefKey)) {
            IsStanceUIOn = ES2.Load<bool>(stanceUIOnPrefKey);
            DebugEngine.Instance.showStanceOptions = IsStanceUIOn;
        }
        else {
            IsStanceUIOn = DebugEngine.Instance.showStanceOptions;
        }

        IsAdvancedGraphicsOn = DebugEngine.Instance.showAdvancedGraphics;
    }

    /// <summary>
    /// The order is: flip the value, push it to the engine, redraw the label, then save. The label
    /// reads the engine flag, so the engine must be updated before the refresh.
    /// </summary>
    void OnAdvancedGraphics()
    {
        IsAdvancedGraphicsOn = !IsAdvancedGraphicsOn;
        DebugEngine.Instance.showAdvancedGraphics = IsAdvancedGraphicsOn;
        RefreshAdvancedGraphicsButton();

        ES2.Save(IsAdvancedGraphicsOn, Utils.GetPrefTag("pref_advanced_graphics_on"));
    }

    void OnStanceUIButton()
    {
        IsStanceUIOn = !IsStanceUIOn;
        DebugEngine.Instance.showStanceOptions = IsStanceUIOn;
        RefreshStanceUIButton();

        ES2.Save(IsStanceUIOn, Utils.GetPrefTag("pref_stance_ui_on"));
    }

    void OnThirdPersonControls()
    {
        IsThirdPersonControlsOn = !IsThirdPersonControlsOn;
        DebugEngine.Instance.show3rdPersonControls = IsThirdPersonControlsOn;
        RefreshThirdPersonCamButton();

        ES2.Save(IsThirdPersonControlsOn, Utils.GetPrefTag("pref_thirdperson_controls_on"));
    }

    /// <summary>
    /// The event is sent before the label is read from the tutorial manager, so the label shows the
    /// new state once that event has been handled.
    /// </summary>
    void OnTutorialTips()
    {
        Context.Me.EventManager.SendEvent(EventId.ToggleTutorialTipsOnOff);
        RefreshTutorialTipsButton();
    }

    void OnRestorePurchases()
    {
        DebugEngine.Instance.RestorePurchases();
    }

    public override void RegisterEvents()
    {
        ObserveEvent(EventId.UIMainMenuOptionsClicked);
        ObserveEvent(EventId.AppFreeVersionUnlocked);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch (eventId) {
            case EventId.GameStarted:
                ClosePopup();
                break;

            case EventId.UIMainMenuOptionsClicked:
                Show(true);
                break;

            case EventId.AppFreeVersionUnlocked:
                CheckIfUnlockedVersion();
                break;
        }
    }

    void CheckIfUnlockedVersion()
    {
        bool isUnlocked = DebugEngine.Instance.IsUnlockedVersion();
    }

    void ClosePopup()
    {
        Context.Me.EventManager.SendEvent(EventId.UIMainMenuPopupClosed);
        Show(false);
    }

    /// <summary>
    /// Redraws every label on opening, so each one matches the current manager and engine state.
    /// </summary>
    public override void Show(bool show)
    {
        if (show) {
            RefreshMusicButton();
            RefreshSFXButton();
            RefreshShadowsButton();
            RefreshAdvancedGraphicsButton();
            RefreshTutorialTipsButton();
            RefreshThirdPersonCamButton();
            RefreshStanceUIButton();
        }

        base.Show(show);
    }

    void RefreshAdvancedGraphicsButton()
    {
        RefreshButtonHelper("AdvancedGraphics", "advanced graphics", DebugEngine.Instance.showAdvancedGraphics);
    }

    /// <summary>
    /// The label text and the button's visibility are separate: the button shows only while the
    /// engine's showStanceUIOptionsButton flag is set.
    /// </summary>
    void RefreshStanceUIButton()
    {
        RefreshButtonHelper("StanceUI", "show stances", DebugEngine.Instance.showStanceOptions);

        ShowButton("StanceUI", DebugEngine.Instance.showStanceUIOptionsButton);
    }

    /// <summary>
    /// Visibility follows show3rdPersonControlsOptionsButton, independent of whether the setting
    /// itself is on.
    /// </summary>
    void RefreshThirdPersonCamButton()
    {
        RefreshButtonHelper("ThirdPersonControls", "3rd person cam", DebugEngine.Instance.show3rdPersonControls);

        ShowButton("ThirdPersonControls", DebugEngine.Instance.show3rdPersonControlsOptionsButton);
    }

    void RefreshTutorialTipsButton()
    {
        RefreshButtonHelper("TutorialTips", "show tutorial", Context.Me.TutorialManager.IsTutorialTipsOn);
    }

    void RefreshMusicButton()
    {
        RefreshButtonHelper("Music", "music", Context.Me.FXManager.IsMusicOn);
    }

    void RefreshSFXButton()
    {
        RefreshButtonHelper("SFX", "sound fx", Context.Me.FXManager.IsSFXOn);
    }

    void RefreshShadowsButton()
    {
        RefreshButtonHelper("Shadows", "shadows", Context.Me.DayNightManager.IsShadowsOn);
    }

    /// <summary>
    /// For example, ("Music", "music", true) sets the Music button text to "music: on".
    /// </summary>
    void RefreshButtonHelper(string buttonName, string buttonText, bool isOn)
    {
        SetButtonText(buttonName, string.Format("{0}: {1}", buttonText, GetOnOffText(isOn)), false);
    }

    string GetOnOffText(bool isOn)
    {
        return !isOn ? "off" : "on";
    }

    /// <summary>
    /// Sends the toggle event and then reads the music state back from the FX manager to redraw the
    /// label.
    /// </summary>
    void OnMusic()
    {
        Context.Me.EventManager.SendEvent(EventId.ToggleMusicOnOff);
        RefreshMusicButton();
    }

    void OnSFX()
    {
        Context.Me.EventManager.SendEvent(EventId.ToggleSFXOnOff);
        RefreshSFXButton();
    }

    void OnShadows()
    {
        Context.Me.EventManager.SendEvent(EventId.ToggleShadowsOnOff);
        RefreshShadowsButton();
    }
}

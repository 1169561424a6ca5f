/*
 * Runs the statue research popup. Selecting a statue building stores its entity and opens the
 * popup. Until the statue has a research id, the popup lists five options, whose buttons are
 * configured once from ResearchVO data and disabled for research that a statue already claims;
 * picking one sets the id on the statue's ResearchComponent. After that it shows the level,
 * description, progress bar, and a start button with its costs. Actions, research completion and
 * each opening call Refresh, DoUpdate drives the bar every frame, hiding clears the stored statue,
 * and that statue's death closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupStatueController : PopupControllerBase
{
    /// <summary>
    /// The statue the popup acts on; Initialize and each hide reset it to null. Every use first
    /// checks EntityUtils.IsValid and that a ResearchComponent is present.
    /// </summary>
    Entity lastSelectedStatueEntity;

    public PopupStatueController()
    {
    }

    public override void Initialize()
    {
        lastSelectedStatueEntity = null;

        AddButtonHandler("Exit", ClosePopup);
        AddButtonHandler("ResearchButton", OnResearchClicked);

        RegisterTextBox("Description");
        RegisterTextBox("TitleText");

        RegisterGameObject("ResearchProgress");
        RegisterImage("ResearchProgressBar");
        
        RegisterGameObject("ResearchSelection");
        RegisterGameObject("ResearchSetGroup");

        // Each call links a research id to a button object name. Refresh repeats the same five
        // pairs, so adding a research option means adding it to both lists.
        ConfigureResearchUI("res_attackPower", "IncreaseAttack");
        ConfigureResearchUI("res_unitSpeed", "IncreaseSpeed");
        ConfigureResearchUI("res_unitHealth", "IncreaseHealth");
        ConfigureResearchUI("res_buildingHP", "BuildingHP");
        ConfigureResearchUI("res_maxResourceCap", "ResourceCap");

        Refresh();
    }
   
    /// <summary>
    /// With no VO for the id, the button keeps its default texts and gets no click handler. The VO
    /// description is a format string filled with Value, for example a "{0}" in it becomes 10 when
    /// Value is 10. The lambda captures researchId, so each button selects its own research.
    /// </summary>
    void ConfigureResearchUI(string researchId, string buttonGOName)
    {
        GameObject buttonGO = Utils.FindGameObject(ScreenGO, buttonGOName);
        ResearchVO resVO = BaseVO.GetVO<ResearchVO>(researchId);
        if (resVO != null) {
            Utils.FindGameObject(buttonGO, "Text").GetComponent<Text>().text = resVO.Title;

            string desc = string.Format(resVO.Description, resVO.Value);
            Utils.FindGameObject(buttonGO, "Description").GetComponent<Text>().text = desc;

            GameObject costGroup = Utils.FindGameObject(buttonGO, "CostGroup");
            UIUtils.ShowCosts(costGroup, resVO.CostId);
            
            Utils.FindGameObject(buttonGO, "TimeText").GetComponent<Text>().text = string.Format("{0} s", resVO.Duration);
            AddButtonHandler(buttonGOName, () => { OnResearchSelected(researchId); });
        }
    }

    /// <summary>
    /// A research already claimed by a statue makes its button non-interactable; a missing VO
    /// leaves the button as it is.
    /// </summary>
    void RefreshSelectionUI(string researchId, string buttonGOName)
    {
        ResearchVO resVO = BaseVO.GetVO<ResearchVO>(researchId);
        if (resVO != null) {
            bool alreadySelected = Context.Me.ResearchManager.HasResearchAlreadyClaimedByAStatue(researchId);
            SetButtonInteractable(buttonGOName, !alreadySelected);
        }
    }

    /// <summary>
    /// Only sets the id; Refresh then swaps the selection list for the research view.
    /// </summary>
    void OnResearchSelected(string researchId)
    {
        if (EntityUtils.IsValid(lastSelectedStatueEntity) &&
            lastSelectedStatueEntity.Has<ResearchComponent>()) {
            ResearchComponent researchComp = lastSelectedStatueEntity.Get<ResearchComponent>();
            researchComp.SetResearchId(researchId);

            Refresh();
        }
    }

    /// <summary>
    /// Starts the research and refreshes; because research is now in progress, Refresh hides the
    /// start button.
    /// </summary>
    void OnResearchClicked()
    {
        if (EntityUtils.IsValid(lastSelectedStatueEntity) &&
            lastSelectedStatueEntity.Has<ResearchComponent>()) {
            ResearchComponent researchComp = lastSelectedStatueEntity.Get<ResearchComponent>();
            researchComp.StartResearch();

            Refresh();
        }
    }

    public override void RegisterEvents()
    {
        ObserveEvent(EventId.BuildingEntitySelected);
        ObserveEvent(EventId.EntityDied);
        ObserveEvent(EventId.ResearchCompleted);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch (eventId) {
            case EventId.BuildingEntitySelected:
                // Only buildings of type Statue are tracked; other building selections are
                // ignored.
                if (args.Entity.Has <BuildingComponent>() && 
                    args.Entity.Get<BuildingComponent>().BuildingType == BuildingType.Statue) {
                    lastSelectedStatueEntity = args.Entity;

                    Show(true);
                }
                break;

            case EventId.ResearchCompleted:
                // Refreshes only when the completed research belongs to the tracked statue.
                if (args.Entity != null && args.Entity == lastSelectedStatueEntity) {
                    Refresh();
                }
                break;

            case EventId.EntityDied:
                // Clears the entity before closing, so nothing later reads the dead statue.
                if (args.Entity != null && args.Entity == lastSelectedStatueEntity) {
                    lastSelectedStatueEntity = null;
                    ClosePopup();
                }
                break;
        }
    }

    public override void DoUpdate(float dt)
    {
        base.DoUpdate(dt);

        UpdateProgress(dt);
    }

    /// <summary>
    /// The bar moves only while research is in progress; a negative percentage is clamped to 0, and
    /// other values are passed through unchanged.
    /// </summary>
    void UpdateProgress(float dt)
    {
        if (EntityUtils.IsValid(lastSelectedStatueEntity) && 
            lastSelectedStatueEntity.Has<ResearchComponent>()) {
            ResearchComponent researchComp = lastSelectedStatueEntity.Get<ResearchComponent>();
            if (researchComp.IsResearchInProgress) {
                float percentComplete = researchComp.PercentComplete;
                SetImageFillAmount("ResearchProgressBar", percentComplete <= 0.0f ? 0.0f : percentComplete);
            }
        }
    }

    /// <summary>
    /// The IsVisible guard sends the close event only when the popup is actually open, for example
    /// not for a death while it is hidden.
    /// </summary>
    void ClosePopup()
    {
        if (IsVisible) {
            Show(false);
            Context.Me.EventManager.SendEvent(EventId.UIStatuePopupCloseClicked);
        }
    }

    /// <summary>
    /// Hiding clears the tracked statue, so progress updates and refreshes do nothing until another
    /// statue is selected; showing refreshes after base.Show.
    /// </summary>
    public override void Show(bool show)
    {
        base.Show(show);

        Context.Me.EventManager.SendEvent(EventId.UIStatuePopupShown, show);

        if (!show) {
            lastSelectedStatueEntity = null;
        }
        else {
            Refresh();
        }
    }

    void Refresh()
    {
        if (EntityUtils.IsValid(lastSelectedStatueEntity) &&
            lastSelectedStatueEntity.Has<ResearchComponent>())
        {
            ResearchComponent researchComp = lastSelectedStatueEntity.Get<ResearchComponent>();
                      
            // Exactly one of the two groups is visible, chosen by whether a research id is set.
            ShowGameObject("ResearchSelection", !researchComp.HasResearchIdSet);
            ShowGameObject("ResearchSetGroup", researchComp.HasResearchIdSet);
            if (!researchComp.HasResearchIdSet) {
                // selecting research to research for the first time
                RefreshSelectionUI("res_attackPower", "IncreaseAttack");
                RefreshSelectionUI("res_unitSpeed", "IncreaseSpeed");
                RefreshSelectionUI("res_unitHealth", "IncreaseHealth");
                RefreshSelectionUI("res_buildingHP", "BuildingHP");
                RefreshSelectionUI("res_maxResourceCap", "ResourceCap");
                SetText("TitleText", "choose research");
            }
            else {
                // When complete, the description is filled with TotalBuffValue and the level is
                // shown as it is.
                if (researchComp.IsResearchComplete) {
                    SetText("Description",
                        string.Format("<color=\"#dddddd\">research level {1} completed:</color> {0}", 
                          string.Format(researchComp.Description, researchComp.TotalBuffValue),
                          researchComp.ResearchLevel));   
                }
                else {
                    // Otherwise the shown value adds the next buff unless the level is 0, and the
                    // shown level is the next one, at least 1. For example, total 10, buff 5 and
                    // level 2 show 15 at "research level 3"; level 0 shows the total at level 1.
                    float totalPlusCurrentBuff = researchComp.TotalBuffValue + (researchComp.ResearchLevel == 0 ? 0.0f : researchComp.BuffValue);
                    SetText("Description",
                      string.Format("<color=\"#dddddd\">research level {1}:</color> {0}",
                         string.Format(researchComp.Description, totalPlusCurrentBuff),
                         Mathf.Max(1, researchComp.ResearchLevel + 1)));
                }

                SetText("TitleText", string.Format("{0}: level {1}", researchComp.Title, researchComp.ResearchLevel));   
                // The progress bar group shows only while research runs and is not complete.
                ShowGameObject("ResearchProgress", researchComp.IsResearchInProgress && !researchComp.IsResearchComplete);

                // only show btn to start research if statue is ready to receive research and has valid research id
                bool showResearchBtn = !researchComp.HasReachedMaxLevel() && !researchComp.IsResearchInProgress;
                ShowButton("ResearchButton", showResearchBtn);
                if (showResearchBtn)
                {
                    // show cost
                    UIUtils.ShowCosts(GetButtonGO("ResearchButton"), researchComp.ResearchCostId);
                }
            }
        }
    }
}

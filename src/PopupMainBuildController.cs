/*
 * Runs the gameplay HUD used to train units, place buildings, sell the selected building and
 * select the hero. Initialize binds the buttons, hides the unit panel and the unlockable unit
 * buttons, and prints each unit's cost from its EntityVO. After that, events drive the state.
 * Selecting a building shows the sell option at half cost, and friendly buildings of some types
 * unlock or relock the Mage, ShieldWarrior and Catapult buttons. The main player's death empties
 * the hero button, and DoUpdate refills it from the respawn percentage. Unit buttons only send
 * UnitButtonClicked with an entity id; the training itself happens elsewhere.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class PopupMainBuildController : PopupControllerBase 
{
    /// <summary>
    /// Alpha of the Unit button's image, captured at setup and used to restore the image after the
    /// tutorial pulse has faded it.
    /// </summary>
    private float buttonAlpha;
    private bool isArcherFirstTap;
    /// <summary>
    /// True while the hero is dead, so UpdateHeroButton makes the SelectHero image follow the
    /// respawn percentage each frame.
    /// </summary>
    private bool shouldFillSelectHeroButton;

    /// <summary>
    /// Last lock state given to each unlockable unit button by LockOrUnlockButton.
    /// CheckUnitLockStatus reads it so it only touches a button whose state would actually change.
    /// </summary>
    private Dictionary<string, bool> unitButtonVisibilityStatus;
    /// <summary>
    /// Type of the most recent friendly building seen by CheckUnitLockStatus; IsFriendlyBuilding
    /// filters by this type when counting.
    /// </summary>
    private BuildingType lastBuildingType;

    public PopupMainBuildController()
    {
    }

    public override void Initialize()
    {
        lastBuildingType = BuildingType.Nothing;
        isArcherFirstTap = true;
        shouldFillSelectHeroButton = false;
        unitButtonVisibilityStatus = new Dictionary<string, bool>();

        AddButtonHandler("Unit", OnUnitButtonClicked);
        AddButtonHandler("Building", OnBuildingClicked);

        // Units
        RegisterGameObject("UnitsContainer");

        AddButtonHandler("Villager", OnVillagerClicked);
        AddButtonHandler("Warrior", OnWarriorClicked);
        AddButtonHandler("ShieldWarrior", OnShieldWarriorClicked);
        AddButtonHandler("Archer", OnArcherClicked);

        AddButtonHandler("Mage", OnMageClicked);
        AddButtonHandler("Catapult", OnCatapultClicked);

        AddButtonHandler("CloseUnitContainer", OnCloseUnitContainerClicked);

        // Hiding the three buttons at the start also seeds unitButtonVisibilityStatus with false
        // for each of them. CheckUnitLockStatus depends on this because it ignores any button name
        // that is missing from the dictionary.
        ShowUnlockableUnitButtons(false);
        ShowGameObject("UnitsContainer", false);

        // Show the costs
        UIUtils.ShowCosts(GetButtonGO("Villager"), BaseVO.GetVO<EntityVO>("charVillager").CostId);
        UIUtils.ShowCosts(GetButtonGO("Warrior"), BaseVO.GetVO<EntityVO>("charWarrior").CostId);
        UIUtils.ShowCosts(GetButtonGO("Archer"), BaseVO.GetVO<EntityVO>("charArcherWoman").CostId);

        UIUtils.ShowCosts(GetButtonGO("ShieldWarrior"), BaseVO.GetVO<EntityVO>("charShieldWarrior").CostId);
        UIUtils.ShowCosts(GetButtonGO("Mage"), BaseVO.GetVO<EntityVO>("charMage").CostId);
        UIUtils.ShowCosts(GetButtonGO("Catapult"), BaseVO.GetVO<EntityVO>("charCatapult").CostId);

        // The alpha is read here, before any tutorial fade can change it.
        buttonAlpha = GetButtonGO("Unit").GetComponent<UnityEngine.UI.Image>().color.a;

        // Building Options
        RegisterGameObject("BuildingOptions");
        AddButtonHandler("Upgrade", OnUpgradeClicked);
        AddButtonHandler("Sell", OnSellClicked);

        ShowGameObject("BuildingOptions", false);
        ShowButton("Upgrade", false);

        AddButtonHandler("SelectHero", OnSelectHeroClicked);
        ShowHeroSelectionButton(false);
        // The image is registered after the hide call, which is safe because hiding skips
        // SetImageFillAmount.
        RegisterImage("SelectHero");

        AddButtonHandler("SelectAll", OnSelectAllClicked);
    }

    private void ShowUnlockableUnitButtons(bool show)
    {
        LockOrUnlockButton("Mage", show);
        LockOrUnlockButton("ShieldWarrior", show);
        LockOrUnlockButton("Catapult", show);
    }

    void OnMageClicked()
    {
        Context.Me.EventManager.SendEvent(EventId.UnitButtonClicked, "charMage");
    }

    void OnCatapultClicked()
    {
        Context.Me.EventManager.SendEvent(EventId.UnitButtonClicked, "charCatapult");
    }

    void OnCloseUnitContainerClicked()
    {
        ShowGameObject("UnitsContainer", false);
    }

    void OnUnitButtonClicked()
    {
        ToggleGameObject("UnitsContainer");
    }

    void OnSelectAllClicked()
    {
        Context.Me.EventManager.SendEvent(EventId.UISelectAllHUDButtonClicked);
    }

    void OnSelectHeroClicked()
    {
        Context.Me.EventManager.SendEvent(EventId.UIHeroHUDSelectButtonClicked);
    }

    void ShowHeroSelectionButton(bool show)
    {
        ShowButton("SelectHero", show);

        // Showing the button resets the fill to full and stops the per-frame refill, so a hero
        // that reappears cancels any pending respawn fill.
        if (show != false)
        {
            SetImageFillAmount("SelectHero", 1);
            shouldFillSelectHeroButton = false;
        }
    }

    void OnUpgradeClicked()
    {
    }

    void OnSellClicked()
    {
        Entity selectedEntity = Context.Me.SelectionManager.SelectedBuildingEntity;
        // Selling needs a valid selected building and a cost record; if either is missing, nothing
        // happens.
        if (EntityUtils.IsValid(selectedEntity))
        {
            EntityVO buildingVO = selectedEntity.Get<BuildingComponent>().DataVO;
            if (!string.IsNullOrEmpty(buildingVO.CostId))
            {
                CostVO costVO = BaseVO.GetVO<CostVO>(buildingVO.CostId);
                if (costVO != null)
                {
                    // The refund is half of each cost using integer division, so a cost of 75
                    // food, 50 wood and 0 gold returns 37, 25 and 0. The building is then
                    // destroyed through its HealthComponent.
                    Context.Me.PlayerContextManager.GetMainPlayer().ResourceManager.RewardResources(costVO.Food / 2, costVO.Wood / 2, costVO.Gold / 2, selectedEntity);
                    selectedEntity.Get<HealthComponent>().Die();
                }
            }
        }
    }

    public override void RegisterEvents()
    {
        ObserveEvent(EventId.GameStarted);
        ObserveEvent(EventId.SelectedBuildingEntitySet);
        ObserveEvent(EventId.BuildingEntityAboutToBeDeselected);
        ObserveEvent(EventId.EntityInitialized);
        ObserveEvent(EventId.PlayerEntitySet);
        ObserveEvent(EventId.EntityDied);
        ObserveEvent(EventId.TutorialVillagerStepShown);
        ObserveEvent(EventId.AppFreeVersionUnlocked);
        ObserveEvent(EventId.IAPPurchaseSuccess);
        ObserveEvent(EventId.IAPTypeUnlocked);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch (eventId)
        {
            case EventId.SelectedBuildingEntitySet:
                {
                    // A null entity means the building was deselected, so the options are hidden.
                    bool shouldShow = args.Entity != null;
                    ShowBuildingOptions(shouldShow, args.Entity);
                }
                break;

            // This case does nothing; hiding the options comes through SelectedBuildingEntitySet
            // with a null entity.
            case EventId.BuildingEntityAboutToBeDeselected:
                break;
                
            case EventId.PlayerEntitySet:
            case EventId.EntityInitialized:
                {
                    // Either event for the main player's entity shows the hero button at full
                    // fill.
                    if (args.Entity != null && args.Entity == Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager.Player)
                    {
                        ShowHeroSelectionButton(true);
                    }

                    // Every set or initialized entity is passed on, and CheckUnitLockStatus
                    // ignores anything that is not a friendly building.
                    CheckUnitLockStatus(args.Entity, true);
                }
                break;

            case EventId.EntityDied:
                {
                    if (args.Entity != null && args.Entity == Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager.Player)
                    {
                        // The hero button empties on death, and the flag makes DoUpdate refill it
                        // as the respawn progresses.
                        SetImageFillAmount("SelectHero", 0);
                        shouldFillSelectHeroButton = true;
                    }

                    CheckUnitLockStatus(args.Entity, false);
                }
                break;

            case EventId.TutorialVillagerStepShown:
                {
                    bool highlight = args.BoolValue;

                    GameObject buttonGO = GetButtonGO("Unit");
                    UnityEngine.UI.Image buttonImage = buttonGO.GetComponent<UnityEngine.UI.Image>();

                    if (highlight)
                    {
                        // A loop count of -1 repeats the yoyo between the current alpha and 0.1,
                        // half a second each way, until DOKill stops it.
                        buttonImage.DOFade(0.1f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
                    }
                    else
                    {
                        // Killing the tween leaves the alpha wherever it stopped, so the saved
                        // alpha is written back.
                        buttonImage.DOKill();
                        Color color = buttonImage.color;
                        color.a = buttonAlpha;
                        buttonImage.color = color;
                    }
                }
                break;

            case EventId.GameStarted:
                {
                    // In modes where every unit is unlocked by default, the three buttons appear
                    // at the start; otherwise they wait for their buildings.
                    if (Context.Me.GameplayManager.GameModeObject.AreAllUnitsUnlockedByDefault())
                    {
                        ShowUnlockableUnitButtons(true);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// A new friendly building of an unlocking type unlocks its unit; when the last friendly one
    /// dies, the unit locks again.
    /// </summary>
    private void CheckUnitLockStatus(Entity entity, bool isInitialized)
    {
        if (entity != null && EntityUtils.IsBuilding(entity) && entity.TeamId == TeamID.Friendly)
        {
            string buttonName = null;
            BuildingType type = entity.Get<BuildingComponent>().BuildingType;

            // This is recorded for every friendly building, including types that map to no button.
            lastBuildingType = type;

            switch (type)
            {
                case BuildingType.Barracks:
                    buttonName = "ShieldWarrior";
                    break;

                case BuildingType.MageHouse:
                    buttonName = "Mage";
                    break;

                case BuildingType.SiegeShop:
                    buttonName = "Catapult";
                    break;
            }

            if (!string.IsNullOrEmpty(buttonName) && unitButtonVisibilityStatus.ContainsKey(buttonName))
            {
                // For example, when the first Barracks is built the stored state is false, so
                // ShieldWarrior unlocks; a second Barracks finds it already true and changes
                // nothing.
                if (isInitialized && unitButtonVisibilityStatus[buttonName] == false)
                {
                    LockOrUnlockButton(buttonName, true);
                }
                else if (!isInitialized && unitButtonVisibilityStatus[buttonName] == true)
                {
                    // For example, when a MageHouse dies, lastBuildingType is MageHouse, so only
                    // friendly MageHouses are counted, and the Mage button relocks only when that
                    // count reaches zero.
                    int friendlyCount = Utils.GetEntityCount(Context.Me.TeamManager.GetTeam(TeamID.Friendly).EntityList, IsFriendlyBuilding);
                    if (friendlyCount <= 0)
                    {
                        LockOrUnlockButton(buttonName, false);
                    }
                }
            }
        }
    }

    private bool IsFriendlyBuilding(Entity entity)
    {
        return EntityUtils.IsBuildingType(entity, lastBuildingType, TeamID.Friendly);
    }

    private void LockOrUnlockButton(string buttonName, bool show)
    {
        ShowButton(buttonName, show);
        // The first call for a name adds it and later calls overwrite it, so the dictionary keeps
        // one entry per button name.
        if (!unitButtonVisibilityStatus.ContainsKey(buttonName))
        {
            unitButtonVisibilityStatus.Add(buttonName, show);
        }
        else
        {
            unitButtonVisibilityStatus[buttonName] = show;
        }
    }

    public override void DoUpdate(float dt)
    {
        UpdateHeroButton(dt);        
    }

    private void UpdateHeroButton(float dt)
    {
        if (shouldFillSelectHeroButton)
        {
            float percentage = Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager.RespawnPercentage;
            // A value within 0.001 of 1 snaps to exactly 1 and ends the refill; for example,
            // 0.9995 becomes 1.0.
            if (Utils.IsEqual(percentage, 1.0f, 0.001f))
            {
                percentage = 1.0f;
                shouldFillSelectHeroButton = false;
            }

            SetImageFillAmount("SelectHero", percentage);
        }
    }

    private void ShowBuildingOptions(bool show, Entity entity)
    {
        if (show)
        {
            if (EntityUtils.IsBuilding(entity))
            {
                EntityVO buildingVO = entity.Get<BuildingComponent>().DataVO;
                if (buildingVO != null)
                {
                    if (!string.IsNullOrEmpty(buildingVO.CostId))
                    {
                        CostVO costVO = BaseVO.GetVO<CostVO>(buildingVO.CostId);
                        if (costVO != null)
                        {
                            // The half-cost figures shown here match what OnSellClicked refunds.
                            // If the entity is not a building or has no cost, the panel is left as
                            // it was rather than hidden.
                            UIUtils.ShowCosts(GetButtonGO("Sell"), costVO.Food / 2, costVO.Wood / 2, costVO.Gold / 2);
                            ShowGameObject("BuildingOptions", true);
                        }
                    }
                }
            }
        }
        else
        {
            ShowGameObject("BuildingOptions", false);
        }
    }

    private void ClosePopup()
    {
        Show(false);
    }

    public override void Show(bool show)
    {
        base.Show(show);

        if (show)
        {
            // Each time the HUD is shown, the Villager and Building buttons are set again from the
            // current game mode's rules.
            ShowButton("Villager", Context.Me.GameplayManager.GameModeObject.CanTrainVillagers());
            ShowButton("Building", Context.Me.GameplayManager.GameModeObject.ShouldShowBuildingSites());
        }
    }

    void OnBuildingClicked()
    {
        Context.Me.EventManager.SendEvent(EventId.BuildingButtonClicked);
    }

    void OnWarriorClicked()
    {
        Context.Me.EventManager.SendEvent(EventId.UnitButtonClicked, "charWarrior");
    }

    void OnArcherClicked()
    {
        Context.Me.EventManager.SendEvent(EventId.UnitButtonClicked, "charArcherWoman");
    }

    void OnShieldWarriorClicked()
    {
        Context.Me.EventManager.SendEvent(EventId.UnitButtonClicked, "charShieldWarrior");
    }

    void OnVillagerClicked()
    {
        Context.Me.EventManager.SendEvent(EventId.VillagerButtonClicked);
    }
}

/*
 * Tracks what the player has selected and keeps on-screen marker objects in step with it: one
 * primary character, one building, and an ordered group of secondary characters. OnEvent receives
 * game and UI events and routes them to SelectEntity, SelectBuildingEntity and their deselect
 * counterparts. These update the public selection properties, broadcast SelectedEntitySet or
 * SelectedBuildingEntitySet, and run DOTween scale animations on the markers. DoLateUpdate then
 * pins the markers to their entities every frame. Initialize must run before any event arrives,
 * since it looks up the marker objects that the other methods use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

public class SelectionManager : ManagerBase
{
    /// <summary>
    /// Name of the child object under a selected entity's GameObject that becomes
    /// SelectedEntityCamPosGO.
    /// </summary>
    private const string CAM_POS_GO = "CamPos";

    /// <summary>
    /// Pool of marker instances where entry i follows SecondarySelectedEntities[i]. It only grows,
    /// and its entries are reused after deselection.
    /// </summary>
    private List<GameObject> secondarySelectorGOList; 
    /// <summary>
    /// Toggle state for the select-all button; it is set only after a select-all pass has added at
    /// least one entity.
    /// </summary>
    private bool isSecondarySelectionOn = false;
    /// <summary>
    /// Kept so that a new ground tap can kill the running tap animation before starting another.
    /// </summary>
    private Sequence selectedGroundPosSequence;
    bool isSiteSelectorHiding; 
        
    /// <summary>
    /// The collections are built here rather than in Initialize, so they exist before the manager
    /// is initialized.
    /// </summary>
    public SelectionManager()
    {
        SecondarySelectedEntities = new List<Entity>();
        SecondarySelectedEntitiesHashSet = new HashSet<Entity>();
        secondarySelectorGOList = new List<GameObject>();
    }

    public Entity SelectedEntity { get; private set; }
    /// <summary>
    /// Ordered list that the selector pool pairs with by index. The hash set below mirrors it for
    /// duplicate checks, so both must be changed together.
    /// </summary>
    public List<Entity> SecondarySelectedEntities { get; private set; }
    public HashSet<Entity> SecondarySelectedEntitiesHashSet { get; private set; }
    
    private GameObject SecondarySelectorPrefabGO { get; set; }
    public GameObject SelectedEntityCamPosGO { get; private set; }
    public Entity SelectedBuildingEntity { get; private set; }
    private GameObject SelectedSiteGO { get; set; }
    private GameObject SelectedCharacterGO { get; set; }
    private GameObject SelectedGroundPosGO { get; set; }

    /// <summary>
    /// Turns on the Selectors container, then finds each marker by name beneath it and hides it, so
    /// markers appear only when a selection animates them in. Markers that are not found stay null.
    /// </summary>
    public override void Initialize()
    {
        GameObject selectors = SceneObjectContainer.Instance.Selectors;
        
        selectors.SetActive(true);
            
        isSecondarySelectionOn = false; 
        SelectedEntity = null; 
        SelectedEntityCamPosGO = null; 
        SelectedBuildingEntity = null;
        
        SelectedSiteGO = Utils.FindGameObject(selectors, "SelectedSite");
            
        if (SelectedSiteGO != null)
        {
            SelectedSiteGO.SetActive(false);
        }
        
        SelectedCharacterGO = Utils.FindGameObject(selectors, "SelectedCharacter");
            
        if (SelectedCharacterGO != null)
        {
            SelectedCharacterGO.SetActive(false);
        }
        
        // A hidden template; secondary markers are cloned from it rather than used directly.
        SecondarySelectorPrefabGO = Utils.FindGameObject(selectors, "SecondarySelectorPrefab");

        if (SecondarySelectorPrefabGO != null)
        {
            SecondarySelectorPrefabGO.SetActive(false);
        }
        
        SelectedGroundPosGO = Utils.FindGameObject(selectors, "SelectedGroundPos");
                
        if (SelectedGroundPosGO != null)
        {
            SelectedGroundPosGO.SetActive(false);
        }
    }
    
    /// <summary>
    /// Two registration routes are used: direct RegisterObserver calls with OnEvent, and the
    /// base-class helper ObserveEvent.
    /// </summary>
    public override void RegisterEvents()
    {
        Context.Me.EventManager.RegisterObserver(EventId.EntityInitialized, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.EntitySelected, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.BuildingEntitySelected, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.BuildingSpawned, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.EntityDied, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.GameViewToggled, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.GroundTapped, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.UIBuildingCreatePopupCloseClicked, OnEvent);
        
        ObserveEvent(EventId.VillagerAssignedNewResourceSiteManually);
        ObserveEvent(EventId.UIHeroHUDSelectButtonClicked);
        ObserveEvent(EventId.UISelectAllHUDButtonClicked);
        ObserveEvent(EventId.UIStatuePopupCloseClicked);
        ObserveEvent(EventId.GameStarted);
        ObserveEvent(EventId.StanceChangeRequested);       
    }
    
    /// <summary>
    /// Final callback of the ground-tap sequence, which hides the marker once it has shrunk.
    /// </summary>
    private void HideSelectedGroundPosGO()
    {
        SelectedGroundPosGO.SetActive(false);
    }
    
    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch (eventId)
        {
            case EventId.BuildingEntitySelected:
                // Only selectable entities that carry a BuildingComponent become the building
                // selection.
                if (args.Entity.Has<BuildingComponent>())
                {
                    if (EntityUtils.IsSelectable(args.Entity))
                    {
                        var building = args.Entity;
                            
                        if (building != null)
                        {                             
                            SelectBuildingEntity(building);
                        }
                    }
                }                                        
                break;
            
            case EventId.BuildingEntityAboutToBeDeselected:
                break;
            
            case EventId.SelectedBuildingEntitySet:
                break;
            
            case EventId.UIHeroHUDSelectButtonClicked:
                // Selects the main player's character only when it is valid, selectable and a
                // character.
                var mainPlayer = Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager.Player;
                if (EntityUtils.IsValid(mainPlayer) && EntityUtils.IsSelectable(mainPlayer) && EntityUtils.IsCharacter(mainPlayer))
                {
                    SelectEntity(mainPlayer);
                }

                break;
            
            case EventId.EntityInitialized:
            {
                var entity = args.Entity;
                
                // Auto-selects a friendly, non-villager character as it is initialized, but only
                // while no living entity is selected. The first such hero becomes the selection,
                // and later ones leave it unchanged.
                if (EntityUtils.IsValid(entity) 
                    && EntityUtils.IsSelectable(entity)
                    && EntityUtils.IsCharacter(entity)
                    && !EntityUtils.IsVillager(entity)
                    && !EntityUtils.IsValidAndAlive(SelectedEntity)
                    && entity.TeamId == TeamID.Friendly)
                {
                    SelectEntity(entity);
                }
                break;
            }
            
            case EventId.EntitySelected:
            {
                var selected = args.Entity;
                
                // Unlike the initialization path, this requires the entity to be alive and applies
                // no team or villager filter.
                if (EntityUtils.IsValidAndAlive(selected)
                    && EntityUtils.IsSelectable(selected)
                    && EntityUtils.IsCharacter(selected))
                {
                    SelectEntity(selected);
                }
                break;
            }
            
            case EventId.EntityDied:
                var entityDied = args.Entity;
                if (entityDied != null)
                {
                    // The primary selection is checked first; the building selection is cleared
                    // only when the dead entity is not the primary one.
                    if (entityDied == SelectedEntity)
                    {
                        DeselectEntity();
                    }
                    else if (entityDied == SelectedBuildingEntity)
                    {
                        DeselectBuildingEntity();
                    }
                }
                break;
            
            case EventId.BuildingSpawned:
                var spawnedBuilding = args.Entity;
                
                if (spawnedBuilding != null)
                {
                    // The site marker sits where the selected building was, at ground height, so a
                    // building spawned within 0.001 of it is taken to replace that site. For
                    // example, with the marker at (10, 0, 5), a building spawned at (10, 0, 5)
                    // clears the building selection, while one at (10, 0.5, 5) does not.
                    if (Utils.IsEqual(spawnedBuilding.Position, SelectedSiteGO.transform.position, 0.001f))
                    {
                        DeselectBuildingEntity();
                    }
                }
                break;
            
            case EventId.UISelectAllHUDButtonClicked:
                // The first press fills the secondary group and the next press clears it. If no
                // entity qualified, the flag stays off, so the following press tries to fill the
                // group again.
                if (!isSecondarySelectionOn)
                {
                    // select all friendly characters except the main selection, villagers and buildings
                    var friendlyTroops = Context.Me.TeamManager.GetTeam(TeamID.Friendly).EntityList;
                    for (int i = 0; i < friendlyTroops.Count; ++i)
                    {
                        var entity = friendlyTroops[i];
                        if (EntityUtils.IsValid(entity) 
                            && EntityUtils.IsSelectable(entity)
                            && EntityUtils.IsCharacter(entity) 
                            && entity != SelectedEntity                                                 
                            && !EntityUtils.IsVillager(entity))
                        {
                            AddSecondaryEntity(entity);
                        }
                    }

                    if (SecondarySelectedEntities.Count > 0)
                    {
                        isSecondarySelectionOn = true;
                    }
                }
                else
                {
                    DeselectSecondaryEntities();
                    isSecondarySelectionOn = false;
                }
                
                break;
            
            case EventId.GameViewToggled:
                // Switching views halts the primary selection. Its marker is then shown only in
                // top-down view and only with a valid selection.
                if (EntityUtils.IsValid(SelectedEntity))
                {
                    EntityUtils.StopMoving(SelectedEntity);
                }
            
                if (SelectedCharacterGO != null)
                {
                    SelectedCharacterGO.SetActive(args.GameViewType == GameViewType.TopDownView && EntityUtils.IsValid(SelectedEntity));
                }
            
                break;
            
            case EventId.GroundTapped:
            {
                // Moves the tap marker to the tapped point, then stops both its loose tweens and
                // the previous sequence.
                SelectedGroundPosGO.transform.position = args.Vector3Value;
                
                SelectedGroundPosGO.transform.DOKill();
            
                if (selectedGroundPosSequence != null)
                {
                    // Kill(true) completes the old sequence, which can run its hide callback, so
                    // the marker is reactivated only after this step.
                    selectedGroundPosSequence.Kill(true);
                    selectedGroundPosSequence = null;
                }
            
                SelectedGroundPosGO.SetActive(true);
            
                // Pops in from half size to 1 over 0.6 s with an elastic ease, holds for 0.1 s,
                // shrinks to 0.01 over 0.4 s, then hides: 1.1 s in all.
                SelectedGroundPosGO.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                selectedGroundPosSequence = DOTween.Sequence();
                var sequence = selectedGroundPosSequence;
            
                sequence.Append(SelectedGroundPosGO.transform.DOScale(1f, 0.6f).SetEase(Ease.OutElastic));
                sequence.AppendInterval(0.1f);
                sequence.Append(SelectedGroundPosGO.transform.DOScale(new Vector3(0.01f, 0.01f, 0.01f), 0.4f).SetEase(Ease.InOutCubic));
                sequence.AppendCallback(HideSelectedGroundPosGO);

                sequence.Play();

                // A ground tap also drops any building selection.
                DeselectBuildingEntity();
            
                break;
            }
            
            case EventId.GameStarted:
                // Resets only the toggle; the secondary collections are left as they are.
                isSecondarySelectionOn = false;
                break;
            
            case EventId.StanceChangeRequested:
                // Stance requests reach the secondary group only while select-all is on, and only
                // when the event is a StanceChangeEvent.
                if (isSecondarySelectionOn)
                {
                    StanceChangeEvent stanceChangeEvent = args as StanceChangeEvent;
                    
                    if (stanceChangeEvent != null)
                    {
                        SetStanceForSecondarySelections(stanceChangeEvent.StanceType); 
                    }
                }
                break;
            
            case EventId.VillagerAssignedNewResourceSiteManually:
            {
                // After a villager is manually reassigned, the selection returns to the main hero,
                // or is cleared when no valid hero exists.
                Entity mainHero = Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager.Player;
                
                if (EntityUtils.IsValid(mainHero))
                {
                    SelectEntity(mainHero);
                }
                else
                {
                    DeselectEntity();
                }

                break;
            }
            
            // Closing either popup drops the building selection.
            case EventId.UIBuildingCreatePopupCloseClicked:
            case EventId.UIStatuePopupCloseClicked:
                DeselectBuildingEntity();    
                break;
        }
    }
    
    /// <summary>
    /// Stops any running marker tween and restarts the shrink from full scale, so the animation
    /// always runs from 1 to 0.01 over 0.4 s before the marker is hidden. The null
    /// SelectedEntitySet event tells listeners that the primary selection is now empty.
    /// </summary>
    private void DeselectEntity()
    {
        SelectedCharacterGO.transform.localScale = Vector3.one;
        SelectedCharacterGO.transform.DOKill();
        SelectedCharacterGO.transform.DOScale(new Vector3(0.01f, 0.01f, 0.01f), 0.4f)
            .SetEase(Ease.InOutCubic)
            .OnComplete(()=>{ SelectedCharacterGO.SetActive(false);});

        SelectedEntity = null;
        SelectedEntityCamPosGO = null;
        
        Context.Me.EventManager.SendEvent(EventId.SelectedEntitySet, (Entity)null);
    }
    
    /// <summary>
    /// Switches the primary selection and replays the marker pop-in. EntityAboutToBeDeselected goes
    /// out only when a different entity was selected. Reselecting the same entity skips the
    /// reassignment and the CamPos lookup, but still sends SelectedEntitySet, restarts the
    /// animation and stops the entity moving.
    /// </summary>
    private void SelectEntity(Entity entity)
    {
        if ((SelectedEntity != null) && (SelectedEntity != entity))
        {
            Context.Me.EventManager.SendEvent(EventId.EntityAboutToBeDeselected, SelectedEntity);
        }

        if (SelectedEntity != entity)
        {
            SelectedEntity = entity;
            SelectedEntityCamPosGO = Utils.FindGameObject(SelectedEntity.GO, CAM_POS_GO);
        }
        
        if (EntityUtils.IsValid(SelectedEntity))
        {
            Context.Me.EventManager.SendEvent(EventId.SelectedEntitySet, SelectedEntity);
        }
        
        Vector3 currentEntPos = entity.Position;
        currentEntPos.y = 0f;
        SelectedCharacterGO.transform.position = currentEntPos;
        SelectedCharacterGO.transform.DOKill();

        // Outside top-down view the marker's active state is left as it was; GameViewToggled shows
        // it when the view switches back.
        if (Context.Me.GameplayManager.IsTopDownView())
        {
            SelectedCharacterGO.SetActive(true);
        }
        
        // Pops in from half size to full over 1 s with an elastic ease.
        SelectedCharacterGO.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        SelectedCharacterGO.transform.DOScale(1f, 1f).SetEase(Ease.OutElastic);
        
        EntityUtils.StopMoving(SelectedEntity);
    }
    
    /// <summary>
    /// Unlike SelectEntity, this always reassigns the building reference, so reselecting the same
    /// building sends SelectedBuildingEntitySet again and replays the sound and the pop-in.
    /// </summary>
    private void SelectBuildingEntity(Entity buildingEntity)
    {
        if ((SelectedBuildingEntity != null) && (SelectedBuildingEntity != buildingEntity))
        {
            Context.Me.EventManager.SendEvent(EventId.BuildingEntityAboutToBeDeselected, SelectedBuildingEntity);
        }

        SelectedBuildingEntity = buildingEntity;
        
        if (EntityUtils.IsValid(SelectedBuildingEntity))
        {
            Context.Me.EventManager.SendEvent(EventId.SelectedBuildingEntitySet, SelectedBuildingEntity);
            
            var sfxDefaultAudioSource = SelectedSiteGO.GetComponent<AudioSource>();
            // The flag tells the sound handler whether the site marker has its own AudioSource,
            // and "EmptySite" names the effect to play.
            Context.Me.EventManager.SendEvent(EventId.PlaySFX, sfxDefaultAudioSource != null, "EmptySite");
        }

        Vector3 currentEntPos = buildingEntity.Position;
        currentEntPos.y = 0f;
        SelectedSiteGO.transform.position = currentEntPos;
        
        SelectedSiteGO.transform.DOKill();
        // The marker is shown and positioned even when the entity is not valid; only the event and
        // the sound depend on validity.
        SelectedSiteGO.SetActive(true);
        
        // Pops in from 0.8 scale to 1 over 1 s.
        SelectedSiteGO.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        SelectedSiteGO.transform.DOScale(1f, 1f).SetEase(Ease.OutElastic);
    }
    
    /// <summary>
    /// Mirrors DeselectEntity for the site marker. When that marker was never found, the method
    /// returns before clearing SelectedBuildingEntity or sending the event.
    /// </summary>
    private void DeselectBuildingEntity()
    {
        if (SelectedSiteGO == null)
        {
            return;
        }
        
        SelectedSiteGO.transform.localScale = Vector3.one;
        SelectedSiteGO.transform.DOKill();
        SelectedSiteGO.transform.DOScale(new Vector3(0.01f, 0.01f, 0.01f), 0.4f)
            .SetEase(Ease.InOutCubic)
            .OnComplete(HideSiteSelectorHelper);
 
        SelectedBuildingEntity = null;
        
        Context.Me.EventManager.SendEvent(EventId.SelectedBuildingEntitySet, (Entity)null);
    }
    
    private void HideSiteSelectorHelper()
    {
        SelectedSiteGO.SetActive(false);
    }
    
    /// <summary>
    /// Runs every frame after updates so the markers follow moving entities, flattened to y = 0 and
    /// matching each entity's rotation.
    /// </summary>
    public override void DoLateUpdate(float dt)
    {
        if (EntityUtils.IsValidAndAlive(SelectedEntity) && SelectedCharacterGO != null)
        {
            Vector3 selectedEntPos = SelectedEntity.Position;
            selectedEntPos.y = 0f;
            SelectedCharacterGO.transform.position = selectedEntPos;
            SelectedCharacterGO.transform.rotation = SelectedEntity.Rotation;
        }
                
        int secondaryEntityGOCount = SecondarySelectedEntities.Count;
        // Pairs only indices that exist in both lists. With 3 entities and 5 selectors, selectors
        // 3 and 4 are left to the hiding loop below.
        secondaryEntityGOCount = Mathf.Min(secondaryEntityGOCount, secondarySelectorGOList.Count);
        
        for (int i = 0; i < secondaryEntityGOCount; ++i)
        {
            var currentSelectorGO = secondarySelectorGOList[i];
            var currentSecondaryEnt = SecondarySelectedEntities[i];
            
            // A marker whose entity is no longer valid is hidden, but its slot stays in the list.
            if (EntityUtils.IsValid(currentSecondaryEnt))
            {
                if (currentSelectorGO.activeSelf == false)
                {
                    currentSelectorGO.SetActive(true);
                }
                
                Vector3 entityPosition = currentSecondaryEnt.Position;
                entityPosition.y = 0f;                                         
                currentSelectorGO.transform.position = entityPosition;
                currentSelectorGO.transform.rotation = currentSecondaryEnt.Rotation;                
            }
            else if (currentSelectorGO.activeSelf == true)
            {
                currentSelectorGO.SetActive(false);
            }
        }
        
        // Selectors beyond the current group, left over from a larger earlier selection, are
        // hidden.
        if (secondaryEntityGOCount < secondarySelectorGOList.Count)
        {
            for (int i = secondaryEntityGOCount; i < secondarySelectorGOList.Count; ++i)
            {
                var secondExtraGO = secondarySelectorGOList[i];
                if (secondExtraGO != null)
                {
                    if (secondExtraGO.activeSelf == true)
                    {
                        secondExtraGO.SetActive(false);
                    }    
                }
            }
        }        
    }

    /// <summary>
    /// The hash set gives a constant-time duplicate check while the list keeps order for the index
    /// pairing, so adding the same entity twice has no effect. A new selector is cloned only when
    /// the group outgrows the pool.
    /// </summary>
    public void AddSecondaryEntity(Entity entity)
    {
        if (SecondarySelectedEntitiesHashSet.Contains(entity) == false)
        {
            SecondarySelectedEntities.Add(entity);
            SecondarySelectedEntitiesHashSet.Add(entity);
            
            if (SecondarySelectedEntities.Count > secondarySelectorGOList.Count)
            {
                secondarySelectorGOList.Add(GetSecondarySelectorGO());                
            }
        }
    }
    
    /// <summary>
    /// Sends each valid secondary entity to its own randomized point around the target.
    /// </summary>
    public void MoveSecondarySelections(Vector3 target)
    {
        int count = SecondarySelectedEntities.Count;
        for (int i = 0; i < count; ++i)
        {
            var secondaryEntity = SecondarySelectedEntities[i];
            if (EntityUtils.IsValid(secondaryEntity))
            {
                EntityUtils.TrySetManualTargetIfValid(secondaryEntity, null); // clear manual target if set
                // Inside the loop count is at least 1, so the spread passed to RandomizePosition
                // is 4.0.
                EntityUtils.SetManualDestination(secondaryEntity, Utils.RandomizePosition(target, count <= 0 ? 1.0f : 4.0f));
            }
        }
    }

    /// <summary>
    /// Each valid entity that accepts the target as its manual target is sent toward the target's
    /// position at this moment; entities that refuse are left alone.
    /// </summary>
    public void AssignTargetToSecondarySelections(Entity target)
    {
        for (int i = 0; i < SecondarySelectedEntities.Count; ++i)
        {
            var secondaryEntity = SecondarySelectedEntities[i];
            if (EntityUtils.IsValid(secondaryEntity) && EntityUtils.TrySetManualTargetIfValid(secondaryEntity, target))
            {
                EntityUtils.SetDestination(secondaryEntity, target.Position);
            }
        }
    }
    
    /// <summary>
    /// Every entity in the group must carry a StanceComponent, since the result of Get is used
    /// without a check.
    /// </summary>
    public void SetStanceForSecondarySelections(StanceType stanceType)
    {
        for (int i = 0; i < SecondarySelectedEntities.Count; ++i)
        {
            var entity = SecondarySelectedEntities[i];
            var stanceComponent = entity.Get<StanceComponent>();
            stanceComponent.SetStance(stanceType);
        }
    }
    
    /// <summary>
    /// Empties both collections together and hides the pooled selectors without destroying them, so
    /// later group selections reuse them. isSecondarySelectionOn is left for callers to reset.
    /// </summary>
    public void DeselectSecondaryEntities()
    {
        if (SecondarySelectedEntities.Count > 0)
        {
            SecondarySelectedEntities.Clear();
        }
        
        if (SecondarySelectedEntitiesHashSet.Count > 0)
        {
            SecondarySelectedEntitiesHashSet.Clear();
        }
        
        for (int i = 0; i < secondarySelectorGOList.Count; ++i)
        {
            var go = secondarySelectorGOList[i];
            if (go != null && go.activeSelf)
            {
                go.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// The template is inactive, so the clone also starts inactive; DoLateUpdate activates it once
    /// it is paired with a valid entity.
    /// </summary>
    private GameObject GetSecondarySelectorGO()
    {
        return GameObject.Instantiate(SecondarySelectorPrefabGO);
    }
        
    /// <summary>
    /// Tear-down only clears the secondary group and hides its selectors.
    /// </summary>
    public override void Destroy()
    {
        DeselectSecondaryEntities();
    }
}

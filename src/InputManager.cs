/*
 * Routes player taps to gameplay actions and switches input style with the game view. It creates
 * one input component for top-down and one for first-person, and only the one matching the view
 * from GameViewToggled is active; both report taps to OnTapDetected. A tap is raycast from the
 * main camera against the user-input and ground layers, and the hits decide whether to assign a
 * villager to a resource building, move the selection, select a friendly entity or target an
 * enemy. Escape is checked every frame and mapped to quit, pause or exit depending on the game
 * state.
 */
using UnityEngine;

public class InputManager : ManagerBase
{
    private TopDownViewInputComponent topDownInputComponent;
    private FirstPersonViewInputComponent firstPersonInputComponent;

    private int layerMask;
    private int groundLayerMask;

    /// <summary>
    /// Reused buffer for RaycastNonAlloc; its 100 slots cap how many hits one tap can see.
    /// </summary>
    private RaycastHit[] rayCastHits;

    public InputManager()
    {
        this.rayCastHits = new RaycastHit[100];
    }

    public override void OnAddedToContainer(GameObject parentGO)
    {
        base.OnAddedToContainer(parentGO);

        // Top-down input starts active, matching the top-down view that GameplayManager starts in.
        this.topDownInputComponent = Add<TopDownViewInputComponent>();
        this.topDownInputComponent.SetActive(true);
        this.firstPersonInputComponent = Add<FirstPersonViewInputComponent>();
        this.firstPersonInputComponent.SetActive(false);
    }

    private void ToggleInput(GameViewType gameViewType)
    {
        this.topDownInputComponent.SetActive(gameViewType == GameViewType.TopDownView);
        this.firstPersonInputComponent.SetActive(gameViewType == GameViewType.FirstPersonView);
    }

    /// <summary>
    /// True if either component sees more than one touch.
    /// </summary>
    public bool IsMoreThanOneTouchPresent()
    {
        return this.topDownInputComponent.IsMoreThanOneTouchPresent() || this.firstPersonInputComponent.IsMoreThanOneTouchPresent();
    }

    #region Base Funcs

    public override void Initialize()
    {
        base.Initialize();

        // User-input colliders and the ground are combined into one mask, so a single raycast
        // finds both.
        layerMask = LayerMask.GetMask(Constants.LAYER_USER_INPUT);
        groundLayerMask = LayerMask.GetMask(Constants.LAYER_GROUND);
        layerMask |= groundLayerMask;
    }

    /// <summary>
    /// Each added component gets OnTapDetected as its tap handler; components added here must
    /// derive from InputComponentBase, or the cast yields null.
    /// </summary>
    protected override void OnComponentAdded<T>(T component)
    {
        (component as InputComponentBase).SetTapHandler(OnTapDetected);
    }

    private void OnTapDetected()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // The ray reaches 200 units, and the return value is how many buffer slots were filled.
        int rayCastHitCount = Physics.RaycastNonAlloc(ray, this.rayCastHits, 200, layerMask);

        if (rayCastHitCount > this.rayCastHits.Length)
        {
            Debug.LogErrorFormat("InputManager: Too many raycast hits: {0}. rayCastHits array length: {1}", rayCastHitCount, this.rayCastHits.Length);
        }

        // A tap that fills all 100 slots is treated as no hit at all.
        if (rayCastHitCount > 0 && rayCastHitCount < this.rayCastHits.Length)
        {
            // A friendly-entity takes precedence to a tap on the ground if they are at the exact same spot.

            for (int i = 0; i < rayCastHitCount; i++)
            {
                RaycastHit raycastHit = this.rayCastHits[i];
                Vector3 point = raycastHit.point;
                EntityRef entityRef = raycastHit.collider.transform.root.gameObject.GetComponent<EntityRef>();
                Entity selectedEntity = EntityUtils.GetSelectedEntity();
                // With a villager selected in top-down view, a hit on its own team's resource
                // building assigns it there and ends the tap.
                if (Context.Me.GameplayManager.IsTopDownView() && EntityUtils.IsValid(selectedEntity) && EntityUtils.IsVillager(selectedEntity))
                {
                    if (TryCheckForResourceBuilding(raycastHit, selectedEntity))
                    {
                        break;
                    }
                }

                // Ground counts only as the last hit, so if an earlier hit breaks out of the loop,
                // no ground tap happens.
                if (raycastHit.collider.CompareTag(Constants.TAG_GROUND) && i == rayCastHitCount - 1)
                {
                    if (Context.Me.GameplayManager.IsTopDownView())
                    {
                        Entity manualMovementEntity = EntityUtils.GetSelectedEntity();
                        // Clears any manual target before setting the destination, so the unit
                        // walks to the point instead of chasing.
                        EntityUtils.TrySetManualTargetIfValid(manualMovementEntity, null);
                        EntityUtils.SetManualDestination(manualMovementEntity, point);
                        Context.Me.SelectionManager.MoveSecondarySelections(point);
                        AudioSource audioSource = null;
                        if (manualMovementEntity != null)
                        {
                            audioSource = manualMovementEntity.AudioSource;
                        }
                        // The flag tells listeners whether the moving entity has an AudioSource,
                        // and it is false when nothing is selected.
                        Context.Me.EventManager.SendEvent(EventId.PlaySFX, audioSource != null, "EmptySite");
                    }
                    Context.Me.EventManager.SendEvent(EventId.GroundTapped, point);
                }

                if (raycastHit.collider.CompareTag("Ship"))
                {
                    Context.Me.EventManager.SendEvent(EventId.FinalShipTapped, point);
                }
                else if (entityRef != null)
                {
                    Entity tappedEntity = entityRef.Entity;
                    // Selectable friendly and friendly-neutral entities end the tap: buildings are
                    // selected in either view, units only in top-down view.
                    if (EntityUtils.IsSelectable(tappedEntity) && (tappedEntity.TeamId == TeamID.Friendly || tappedEntity.TeamId == TeamID.FriendlyNeutral))
                    {
                        if (EntityUtils.IsBuilding(tappedEntity))
                        {
                            Context.Me.EventManager.SendEvent(EventId.BuildingEntitySelected, entityRef.Entity);
                        }
                        else if (Context.Me.GameplayManager.IsTopDownView())
                        {
                            Context.Me.EventManager.SendEvent(EventId.EntitySelected, entityRef.Entity);
                        }
                        break;
                    }
                    else
                    {
                        // Other entities only act in top-down view: valid enemies become targets
                        // for secondary selections, and if the primary selection accepts the
                        // entity as a manual target it moves toward it and the tap ends.
                        if (Context.Me.GameplayManager.IsTopDownView())
                        {
                            if (IsAValidTarget(tappedEntity))
                            {
                                Context.Me.SelectionManager.AssignTargetToSecondarySelections(tappedEntity);
                                Utils.PlayVFX("vfxTargetReticle", tappedEntity.Position, Quaternion.identity, tappedEntity.Transform);
                            }
                            if (EntityUtils.IsValid(selectedEntity) && EntityUtils.TrySetManualTargetIfValid(selectedEntity, tappedEntity))
                            {
                                EntityUtils.SetDestination(selectedEntity, tappedEntity.Position);
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only living, visible entities outside the friendly, friendly-neutral and neutral teams
    /// count, and buildings only when targetable.
    /// </summary>
    private bool IsAValidTarget(Entity target)
    {
        return EntityUtils.IsValidAndAlive(target)
        && target.TeamId != TeamID.Friendly
        && target.TeamId != TeamID.FriendlyNeutral
        && target.TeamId != TeamID.Neutral
        && EntityUtils.IsEntityVisible(target)
        && EntityUtils.IsTargetableIfBuilding(target);
    }

    /// <summary>
    /// Returns true only when the hit's root object carries an EntityRef to a valid resource
    /// building of the selected entity's team. In that case the villager is assigned there, a
    /// reticle plays and the manual-assignment event is sent.
    /// </summary>
    private bool TryCheckForResourceBuilding(RaycastHit hit, Entity selectedEntity)
    {
        EntityRef entityRef = hit.collider.transform.root.gameObject.GetComponent<EntityRef>();
        if (entityRef != null)
        {
            Entity tappedEntity = entityRef.Entity;
            if (EntityUtils.IsValid(tappedEntity) && EntityUtils.IsResourceBuilding(tappedEntity) && selectedEntity.TeamId == tappedEntity.TeamId)
            {
                EntityUtils.SetWorkerToResourceBuilding(selectedEntity, tappedEntity);
                Utils.PlayVFX("vfxSiteReticle", tappedEntity.Position, Quaternion.identity, tappedEntity.Transform);
                Context.Me.EventManager.SendEvent(EventId.VillagerAssignedNewResourceSiteManually);
                return true;
            }
        }

        return false;
    }

    public override void RegisterEvents()
    {
        base.RegisterEvents();

        ObserveEvent(EventId.GameViewToggled);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        base.OnEvent(eventId, args);

        switch (eventId)
        {
            case EventId.GameViewToggled:
                // GameplayManager.ToggleGameView sends this whenever the view changes or is reset.
                ToggleInput(args.GameViewType);
                break;
        }
    }

    public override void DoUpdate(float dt)
    {
        base.DoUpdate(dt);
    }

    public override void DoAlwaysOnUpdate(float dt)
    {
        base.DoAlwaysOnUpdate(dt);

        // In the main menu Escape quits the app, and in a running game it opens pause. After game
        // over it sends the exit event, which in GameplayManager deletes the save and returns
        // home.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Context.Me.GameplayManager.IsGameInMainMenu())
            {
                Application.Quit();
            }
            else if (Context.Me.GameplayManager.HasGameStarted())
            {
                Context.Me.EventManager.SendEvent(EventId.UIPauseClicked);
            }
            else if (Context.Me.GameplayManager.HasGameEnded())
            {
                Context.Me.EventManager.SendEvent(EventId.UIGameExitClicked);
            }
        }
    }
    #endregion

}

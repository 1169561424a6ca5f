/*
 * Keeps an entity's stance and the ground position it holds, and switches stance in response to
 * game events. Initialize picks a default stance from the entity's kind and team, may switch to
 * following if the game mode asks, then records the current position. Selecting the entity saves
 * its stance and forces StandGround, and deselecting restores the saved stance. Every SetStance
 * call broadcasts EntityStanceSet, and choosing StandGround resets the hold position to the move
 * destination. Following is capped by a team-wide count of warriors already following.
 */
using UnityEngine;

public class StanceComponent : EntityComponentBase
{
    /// <summary>
    /// Kept squared so it can be compared with sqrMagnitude without a square root: 7 units gives
    /// 49.
    /// </summary>
    public const float FOLLOW_DISTANCE_SQR = 7 * 7;

    /// <summary>
    /// Stance that deselection restores. It is refreshed by the default stance, by explicit stance
    /// requests and when selection begins.
    /// </summary>
    StanceType lastStanceBeforeEntitySelection;
    public StanceType StanceType { get; private set; }
    public Vector3 StandGroundPosition { get; private set; }


    public override void Initialize()
    {
        SetDefaultStance();
        if (Context.Me.GameplayManager.GameModeObject.ShouldSetDefaultStance(Entity.TeamId))
        {
            SetFollow();
        }
        // This runs after SetStance, which may have stored the move destination for StandGround,
        // so on initialization the entity's own position always wins.
        StandGroundPosition = Entity.Position;
    }

    void SetDefaultStance()
    {
        
        // Player characters and the FriendlyNeutral and HostileNatural teams wander by default,
        // and every other entity stands ground.
        if ((EntityUtils.IsCharacter(Entity) && EntityUtils.IsPlayer(Entity))
            || Entity.TeamId == TeamID.FriendlyNeutral || Entity.TeamId == TeamID.HostileNatural)
        {
            SetStance(StanceType.DefaultWander);
            
        }
        else
        {
            SetStance(StanceType.StandGround);
        }
        // The default stance also becomes the one restored on deselection.
        UpdateLastStance();
    }

    void UpdateLastStance()
    {
        lastStanceBeforeEntitySelection = StanceType;
    }

    void SetFollow()
    {
        // Once the team already has followHeroNumLimit following warriors, this entity wanders
        // instead. For example, with a limit of 3 and three followers, 3 >= 3 gives DefaultWander.
        // A player entity under the limit keeps its current stance.
        if (HasMaxFollowReached())
        {
            SetStance(StanceType.DefaultWander);
        }
        else if (!EntityUtils.IsPlayer(Entity))
        {
            SetStance(StanceType.FollowTeamLeader);
        }
    }

	public override void RegisterEvents ()
	{
        Context.Me.EventManager.RegisterObserver(EventId.EntityInitialized, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.EntitySelected, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.EntityAboutToBeDeselected, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.EntityManualDestinationSet, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.EntityManualTargetSet, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.StanceChangeRequested, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.EntityHired, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.EntityCaptured, OnEvent);
    }

	bool HasMaxFollowReached()
	{
		var entityList = Context.Me.TeamManager.GetTeam(Entity.TeamId).EntityList;
		// Counted over the whole team list with IsWarriorFollowingHero as the filter, so this
		// entity counts too if it already qualifies.
		int entityCount = Utils.GetEntityCount(entityList, IsWarriorFollowingHero);
		return entityCount >= DebugEngine.Instance.followHeroNumLimit;
	}

    bool IsWarriorFollowingHero(Entity entity)
    {
        return EntityUtils.IsWarrior(entity) && entity.Get<StanceComponent>().StanceType == StanceType.FollowTeamLeader;
    }

    public override void OnEvent(EventId eventid, GameEvent args)
    {
        switch (eventid)
        {
            case EventId.EntityInitialized:
                // Every instance observes the same events, so each handler acts only when the
                // event concerns this component's own entity.
                if (args.Entity != null && args.Entity == Entity)
                {
                    StandGroundPosition = Entity.Position;
                }
                break;
            case EventId.EntitySelected:
                if (args.Entity != null && args.Entity == Entity)
                {
                    // Save before forcing StandGround so that deselection can put the earlier
                    // stance back.
                    UpdateLastStance();
                    SetStance(StanceType.StandGround);
                }
                break;
            case EventId.EntityManualDestinationSet:
                if (args.Entity != null && args.Entity == Entity)
                {
                    SetDefaultStance();
                }
                break;
            case EventId.EntityAboutToBeDeselected:
                if (args.Entity != null && args.Entity == Entity)
                {
                    SetStance(lastStanceBeforeEntitySelection);
                    // After a restore the saved stance falls back to StandGround, so a second
                    // deselect without a new select leaves the entity standing ground.
                    lastStanceBeforeEntitySelection = StanceType.StandGround;
                }
                break;
            case EventId.EntityManualTargetSet:
                if (args.Entity != null && args.Entity == Entity)
                {
                    TargetComponent targetComponent = args.Entity.Get<TargetComponent>();
                    if (targetComponent.IsManualTargetValid())
                    {
                        SetDefaultStance();
                        if(StanceType == StanceType.StandGround)
                        {
                            // This overrides the move destination that SetStance stored, so a
                            // standing entity holds ground at its manual target's position.
                            StandGroundPosition = targetComponent.ManualTarget.Position;
                        }
                    }
                }
                break;
            case EventId.StanceChangeRequested:
                if (args.Entity != null && args.Entity == Entity)
                {
                    var ev = args as StanceChangeEvent;
                    if (ev != null)
                    {
                        SetStance(ev.StanceType);
                        // Recording the requested stance as the last stance lets it survive the
                        // current selection: deselection restores it instead of the older one.
                        UpdateLastStance();
                    }
                }
                break;
            case EventId.EntityHired:
            case EventId.EntityCaptured:
                if (args.Entity != null && args.Entity == Entity)
                {
                    SetFollow();
                }
                break;
        }
    }

    public void SetStance(StanceType stanceType)
    {
        StanceType = stanceType;
		if (stanceType == StanceType.StandGround) 
		{
			// StandGround requires the entity to have a MoveComponent, and the held position is
			// where the entity is heading, not where it stands.
			StandGroundPosition = Entity.Get<MoveComponent>().Destination;
		}
        Context.Me.EventManager.SendEvent(EventId.EntityStanceSet, Entity);
    }
}

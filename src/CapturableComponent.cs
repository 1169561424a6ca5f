/*
 * Lets a character change team in three ways: captured as it is about to die, hired for a cost, or
 * converted by a trigger zone. Each path first checks IsCaptured and sets it, so an entity changes
 * side at most once per Initialize. Capture and hire go through CaptureEntity, which rescales
 * stats by DebugEngine multipliers, switches team and logs a Unity Analytics custom event.
 * Trigger-zone conversion instead restores full health and joins the friendly team.
 * HireableTargetChanged tells listeners whether the selected entity's current target can be hired.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;


public class CapturableComponent : EntityComponentBase
{
    #region Member Variables

    public bool IsCaptured { get; private set; }

    public const float WANDER_DISTANCE = 25;

    #endregion

    #region EventObserverInterface

    public CapturableComponent()
    {
    }

    public override void RegisterEvents()
    {
        Context.Me.EventManager.RegisterObserver(EventId.EntityAboutToDie, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.TriggerZoneActionPerformed, OnEvent);
        ObserveEvent(EventId.EntityTargetSet);
        ObserveEvent(EventId.SelectedEntitySet);
        ObserveEvent(EventId.EntityHireRequested);
    }

    #endregion

    #region Main Methods

    public override void Initialize()
    {
        IsCaptured = false;
    }

    public override void OnEvent(EventId eventid, GameEvent args)
    {
        switch (eventid)
        {
            case EventId.TriggerZoneActionPerformed:
                {
                    HandleTriggerZoneAction(args.StringValue);
                    break;
                }
            case EventId.EntityTargetSet:
                {
                    TargetSetEvent targetSetEvent = args as TargetSetEvent;

                    // Reacts only when this entity is the target and the entity setting it is the
                    // current selection. The args are cast to TargetSetEvent.
                    if (!IsCaptured && targetSetEvent.Target != null && targetSetEvent.Target == Entity && targetSetEvent.Entity == Context.Me.SelectionManager.SelectedEntity)
                    {
                        CheckIfTargetCanBeHired();
                    }

                    break;
                }
            case EventId.EntityHireRequested:
                {
                    if (!IsCaptured && args.Entity != null && args.Entity == Entity)
                    {
                        CharacterComponent characterComponent = Entity.Get<CharacterComponent>();
                        string cost = characterComponent.CharacterRow.HireCostId;

                        // Hiring needs both the row's IsHireable flag and an affordable cost for
                        // the friendly player. The cost is consumed after the capture and the
                        // EntityHired event.
                        if (characterComponent.CharacterRow.IsHireable &&
                            Context.Me.PlayerContextManager.GetPlayer(TeamID.Friendly).ResourceManager.IsCostAffordable(cost))
                        {
                            CaptureEntity(TeamID.Friendly, true);

                            Context.Me.EventManager.SendEvent(EventId.EntityHired, Entity);
                            Context.Me.PlayerContextManager.GetPlayer(TeamID.Friendly).ResourceManager.TryConsumingCost(cost, Entity);
                        }
                    }
                    break;
                }
            case EventId.EntityAboutToDie:
                {
                    if (!IsCaptured && args.Entity != null && args.Entity == Entity &&
                        Entity.Get<CharacterComponent>().CharacterRow.IsCapturable)
                    {
                        DamageReceivedEvent dmg = args as DamageReceivedEvent;
                        // The attacker's team takes the entity, and FriendlyNeutral attackers
                        // count as Friendly. The args are read as a DamageReceivedEvent.
                        TeamID capturingTeamId = dmg.Attacker.TeamId;
                        if(capturingTeamId == TeamID.FriendlyNeutral)
                        {
                            capturingTeamId = TeamID.Friendly;
                        }
                        CaptureEntity(capturingTeamId);

                        Context.Me.EventManager.SendEvent(EventId.EntityCaptured, Entity);
                    }
                    break;
                }
            case EventId.SelectedEntitySet:
                {
                    // Any selection change clears the hireable target by sending a null entity.
                    Context.Me.EventManager.SendEvent(EventId.HireableTargetChanged, (Entity)null);
                    break;
                }
        }
    }

    void CaptureEntity(TeamID teamId, bool isHired = false)
    {
        IsCaptured = true;

        // Health becomes MaxHealth times the multiplier; for example, 100 with 0.5 gives 50.
        // Attack scales its current value, while vision range is rebuilt from the row's
        // TargetVisionRange.
        Entity.Get<HealthComponent>().SetAllHealth(Entity.Get<HealthComponent>().MaxHealth * DebugEngine.Instance.capturedHealthStatMultiplier);
        Entity.Get<WeaponComponent>().AttackPower = Entity.Get<WeaponComponent>().AttackPower * DebugEngine.Instance.capturedAttackStatMultiplier;
        Entity.Get<TargetComponent>().VisionRange = Entity.Get<CharacterComponent>().CharacterRow.TargetVisionRange * DebugEngine.Instance.capturedVisionRangeMultiplier;

        Utils.SwitchToTeam(teamId, Entity);

        // The event name is "hired-" or "captured-" followed by the TypeId. The payload carries
        // the current day number.
        string eventName = string.Format("{0}-{1}", isHired ? "hired" : "captured", Entity.TypeId);
        Analytics.CustomEvent(eventName, new Dictionary<string, object>
        {
            { "dayNumber", Context.Me.GameplayManager.Days}
        });
    }

    void CheckIfTargetCanBeHired()
    {
        bool isHireable = false;
        CharacterComponent characterComponent = Entity.Get<CharacterComponent>();
        if(characterComponent.CharacterRow.IsHireable)
        {
            isHireable = true;
        }

		// Sends this entity when its row is hireable, otherwise null.
		Context.Me.EventManager.SendEvent(EventId.HireableTargetChanged, isHireable ? Entity : null);
    }

    void HandleTriggerZoneAction(string triggerZoneId)
    {
        if(string.IsNullOrEmpty(triggerZoneId) == true)
        {
            return;
        }
        int resourcesToIssue = 0;

        CharacterType characterType = CharacterType.Nothing;
        EventId eventId = EventId.Nothing;

        // Unknown zone ids leave the character type as Nothing, so no entity is converted.
        switch (triggerZoneId)
        {
            // Zone ids are matched as exact, case-sensitive strings.
            case "bountyHunter":
                {
                    characterType = CharacterType.BountyHunter;
                    eventId = EventId.BountyHunterHired;
                    break;
                }
            case "monster":
                {
                    characterType = CharacterType.Monster;
                    eventId = EventId.EntityCaptured;
                    break;
                }
        }

        // Conversion needs this character's type to equal the zone's type. It restores full health
        // with no stat multipliers and logs no analytics event.
        if(!IsCaptured && Entity.Get<CharacterComponent>().CharacterType == characterType)
        {
            Entity.Get<HealthComponent>().SetCurHealth(Entity.Get<HealthComponent>().MaxHealth);
            Utils.SwitchToTeam(TeamID.Friendly, Entity);
            IsCaptured = true;

            Context.Me.EventManager.SendEvent(eventId, Entity);
        }
    }

    #endregion
}

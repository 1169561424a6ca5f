/*
 * Turns trigger-zone enter and exit events into game events. An entity reaching its own team's
 * base raises EntityReachedBase with the enter/exit flag, and the first entity to touch the
 * crystal mine zone raises CrystalMineCaptured. IsMineCaptured makes the capture fire only once
 * until Initialize or Destroy clears it.
 */
using UnityEngine;

public class TriggerZoneManager : ManagerBase
{
    public TriggerZoneManager() { }

    public override void RegisterEvents()
    {
        Context.Me.EventManager.RegisterObserver(EventId.TriggerZoneEntered, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.TriggerZoneExited, OnEvent);
    }

    public override void OnEvent(EventId eventid, GameEvent args)
    {
        switch (eventid)
        {
            case EventId.TriggerZoneEntered:
                {
                    HandleTriggerZoneEntered(true, args.Entity, args.StringValue);
                    break;
                }
            case EventId.TriggerZoneExited:
                {
                    HandleTriggerZoneEntered(false, args.Entity, args.StringValue);
                    break;
                }
        }
    }

    private void HandleTriggerZoneEntered(bool entered, Entity entity, string triggerZoneId)
    {
        // Dead or invalid entities are ignored for every zone, including the mine.
        if (!entity.IsValidAndAlive())
        {
            return;
        }

        TeamID teamId = TeamID.Neutral;
        bool sendReachedMessage = true;
        // An unlisted zone id keeps Neutral and leaves sendReachedMessage true, so only
        // Neutral-team entities trigger EntityReachedBase there.
        switch (triggerZoneId)
        {
            case "friendlyBase":
                teamId = TeamID.Friendly;
                break;
            case "enemyBase":
                teamId = TeamID.Enemy;
                break;
            case "crystalMine":
                {
                    teamId = TeamID.Friendly;
                    sendReachedMessage = false;
                    // Capture ignores the entity's team and whether it is entering or exiting, so
                    // the first valid, alive entity to touch the zone captures it.
                    if (!IsMineCaptured)
                    {
                        IsMineCaptured = true;
                        Context.Me.EventManager.SendEvent(EventId.CrystalMineCaptured, true);
                    }
                    break;
                }
        }

        if (entity.TeamId != teamId && sendReachedMessage)
        {
            return;
        }

        if (sendReachedMessage)
        {
            Context.Me.EventManager.SendEvent(EventId.EntityReachedBase, entity, entered);
        }
    }

    public bool IsMineCaptured = false;

    public override void Initialize()
    {
        IsMineCaptured = false;
    }

    public override void Destroy()
    {
        IsMineCaptured = false;
    }
}

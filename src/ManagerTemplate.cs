/*
 * An empty manager whose overrides of the lifecycle hooks do nothing, showing the members a new
 * manager can fill in.
 */
using UnityEngine;

public class ManagerTemplate : ManagerBase
{
    public override void Initialize()
    {
    }
    public override void RegisterEvents()
    {
    }
    public override void OnEvent(EventId eventId, GameEvent args)
    {
    }
    public override void DoUpdate(float dt)
    {
    }
    public override void DoLateUpdate(float dt)
    {
    }
    public override void Destroy()
    {
    }
}

/*
 * Holds a FlowCanvas flow script controller, keeps it disabled through initialization and switches
 * it on at the next update.
 */
using UnityEngine;
using ParadoxNotion.Serialization;
using FlowCanvas;

public class ScriptComponent : EntityComponentBase
{
    public FlowScriptController FlowScriptController { get; set; }

    public override void Initialize()
    {
        if (this.FlowScriptController != null)
        {
            this.FlowScriptController.enabled = false;
        }
    }

    public override void DoUpdate(float dt)
    {
        if (this.FlowScriptController != null && !this.FlowScriptController.enabled)
        {
            // Also re-enables the controller on any later update if something else disabled it.
            this.FlowScriptController.enabled = true;
        }
    }
}

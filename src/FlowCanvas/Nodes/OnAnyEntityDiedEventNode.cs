/*
 * Fires a flow whenever any entity dies and exposes that entity on a value output, listening only
 * between graph start and graph stop.
 */
using FlowCanvas;
using ParadoxNotion.Design;

namespace FlowCanvas.Nodes
{
	[ Name("On Any Entity Died Event") ]
	[ Category("Custom/Events") ]
	[ Description("Called when specified game event is received") ]
	public class OnAnyEntityDiedEventNode : EventNode
	{
		private FlowOutput enter;
		private Entity entity;

		protected override void RegisterPorts()
		{
			enter = AddFlowOutput("On Entity Died");
			AddValueOutput<Entity>("Entity", GetEntity);
		}

		private Entity GetEntity()
		{
			return entity;
		}

		public override void OnGraphStarted()
		{
			Context.Me.EventManager.RegisterObserver(EventId.EntityDied, OnEvent);
		}

		public override void OnGraphStoped()
		{
			Context.Me.EventManager.UnregisterObserver(EventId.EntityDied, OnEvent);
		}

		private void OnEvent(EventId eventId, GameEvent args)
		{
			if (eventId != EventId.EntityDied)
			{
				return;
			}

			// Stored before the flow fires, so downstream nodes reading the Entity port see this
			// death. The field keeps the last dead entity until the next event.
			entity = args.Entity;
			OnEventReceived();
		}

		private void OnEventReceived()
		{
			enter.Call(new Flow(1f));
		}
	}
}

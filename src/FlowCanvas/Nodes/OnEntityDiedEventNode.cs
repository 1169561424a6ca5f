/*
 * Fires a flow when the graph's own entity dies, listening for the death event only between graph
 * start and graph stop.
 */
using FlowCanvas;
using ParadoxNotion.Design;

namespace FlowCanvas.Nodes
{
	[ Name("On Entity Died Event") ]
	[ Category("Custom/Events") ]
	[ Description("Called when specified game event is received") ]
	public class OnEntityDiedEventNode : EventNode
	{
		private FlowOutput enter;

		protected override void RegisterPorts()
		{
			enter = AddFlowOutput("On Entity Died");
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
			Entity owner = graphBlackboard.GetEntity();

			if (eventId != EventId.EntityDied)
			{
				return;
			}

			// Deaths of other entities, or events with no entity, are ignored. Each match starts a
			// new Flow rather than continuing an existing one.
			if (null != args.Entity && args.Entity == owner)
			{
				OnEventReceived();
			}
		}

		private void OnEventReceived()
		{
			enter.Call(new Flow(1f));
		}
	}
}

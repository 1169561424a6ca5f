/*
 * Fires a flow when the graph's own entity reports that it has been initialized, subscribing on
 * graph start and unsubscribing on graph stop.
 */
using FlowCanvas;
using ParadoxNotion.Design;

namespace FlowCanvas.Nodes
{
	[ Name("On Entity Initialized Event") ]
	[ Category("Custom/Events") ]
	[ Description("Called when specified game event is received") ]
	public class OnEntityInitializedEventNode : EventNode
	{
		private FlowOutput enter;

		protected override void RegisterPorts()
		{
			enter = AddFlowOutput("On Event");
		}

		public override void OnGraphStarted()
		{
			Context.Me.EventManager.RegisterObserver(EventId.EntityInitialized, OnEvent);
		}

		public override void OnGraphStoped()
		{
			Context.Me.EventManager.UnregisterObserver(EventId.EntityInitialized, OnEvent);
		}

		private void OnEvent(EventId eventId, GameEvent args)
		{
			Entity owner = graphBlackboard.GetEntity();

			if (eventId != EventId.EntityInitialized)
			{
				return;
			}

			// Only events whose entity is non-null and equal to the blackboard's entity pass. The
			// owner is looked up anew on every event.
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

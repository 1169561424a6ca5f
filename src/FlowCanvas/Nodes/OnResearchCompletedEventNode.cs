/*
 * Fires a flow when the graph's own entity completes research, subscribing to the event on graph
 * start and unsubscribing on graph stop.
 */
using FlowCanvas;
using ParadoxNotion.Design;

namespace FlowCanvas.Nodes
{
	[ Name("On Research Completed Event") ]
	[ Category("Custom/Events") ]
	[ Description("Called when specified game event is received") ]
	public class OnResearchCompletedEventNode : EventNode
	{
		private FlowOutput enter;

		protected override void RegisterPorts()
		{
			enter = AddFlowOutput("On Event");
		}

		public override void OnGraphStarted()
		{
			Context.Me.EventManager.RegisterObserver(EventId.ResearchCompleted, OnEvent);
		}

		public override void OnGraphStoped()
		{
			Context.Me.EventManager.UnregisterObserver(EventId.ResearchCompleted, OnEvent);
		}

		private void OnEvent(EventId eventId, GameEvent args)
		{
			Entity owner = graphBlackboard.GetEntity();

			if (eventId != EventId.ResearchCompleted)
			{
				return;
			}

			// Completions reported for other entities, or with a null entity, are ignored. The
			// owner comes from the blackboard at the time of the event.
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

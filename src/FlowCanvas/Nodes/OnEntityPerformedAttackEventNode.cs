/*
 * Fires a flow each time the graph's own entity performs an attack. The node subscribes on graph
 * start and unsubscribes on graph stop, so attacks outside that window are missed.
 */
using FlowCanvas;
using ParadoxNotion.Design;

namespace FlowCanvas.Nodes
{
	[ Name("On Entity Performed Attack Event") ]
	[ Category("Custom/Events") ]
	[ Description("Called when specified game event is received") ]
	public class OnEntityPerformedAttackEventNode : EventNode
	{
		private FlowOutput enter;

		protected override void RegisterPorts()
		{
			enter = AddFlowOutput("On Entity Performed Attack");
		}

		public override void OnGraphStarted()
		{
			Context.Me.EventManager.RegisterObserver(EventId.EntityPerformedAttack, OnEvent);
		}

		public override void OnGraphStoped()
		{
			Context.Me.EventManager.UnregisterObserver(EventId.EntityPerformedAttack, OnEvent);
		}

		private void OnEvent(EventId eventId, GameEvent args)
		{
			Entity owner = graphBlackboard.GetEntity();

			if (eventId != EventId.EntityPerformedAttack)
			{
				return;
			}

			// Attacks by other entities, or events carrying no entity, are dropped. Each match
			// starts a fresh Flow.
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

/*
 * Fires a flow when the graph's own entity takes positive damage. It subscribes to the damage
 * event on graph start and unsubscribes on graph stop.
 */
using FlowCanvas;
using ParadoxNotion.Design;

namespace FlowCanvas.Nodes
{
	[ Name("On Entity Damaged Event") ]
	[ Category("Custom/Events") ]
	[ Description("Called when specified game event is received") ]
	public class OnEntityDamagedEventNode : EventNode
	{
		private FlowOutput enter;

		protected override void RegisterPorts()
		{
			enter = AddFlowOutput("On Entity Damaged");
		}

		public override void OnGraphStarted()
		{
			Context.Me.EventManager.RegisterObserver(EventId.EntityDamaged, OnEvent);
		}

		public override void OnGraphStoped()
		{
			Context.Me.EventManager.UnregisterObserver(EventId.EntityDamaged, OnEvent);
		}

		private void OnEvent(EventId eventId, GameEvent args)
		{
			Entity owner = graphBlackboard.GetEntity();

			if (eventId != EventId.EntityDamaged)
			{
				return;
			}

			// Events for other entities are ignored, and the damage must exceed zero: a hit of 0
			// produces no flow.
			if (null != args.Entity && args.Entity == owner)
			{
				float damage = (args as DamageReceivedEvent).Damage;
				if (0 < damage)
				{
					OnEventReceived();
				}
			}
		}

		private void OnEventReceived()
		{
			enter.Call(new Flow(1f));
		}
	}
}

/*
 * Fires a flow when a shoot-projectile request names the graph's own entity. Registration happens
 * on graph start and is removed on graph stop, so requests outside that window are missed.
 */
using FlowCanvas;
using ParadoxNotion.Design;

namespace FlowCanvas.Nodes
{
	[ Name("On Shoot Projectile Requested Event") ]
	[ Category("Custom/Events") ]
	[ Description("Called when specified game event is received") ]
	public class OnShootProjectileRequestedEventNode : EventNode
	{
		private FlowOutput enter;

		protected override void RegisterPorts()
		{
			enter = AddFlowOutput("On Shoot Projectile Requested");
		}

		public override void OnGraphStarted()
		{
			Context.Me.EventManager.RegisterObserver(EventId.ShootProjectileRequested, OnEvent);
		}

		public override void OnGraphStoped()
		{
			Context.Me.EventManager.UnregisterObserver(EventId.ShootProjectileRequested, OnEvent);
		}

		private void OnEvent(EventId eventId, GameEvent args)
		{
			Entity owner = graphBlackboard.GetEntity();

			if (eventId != EventId.ShootProjectileRequested)
			{
				return;
			}

			// Requests for any other entity, or with no entity, are dropped. A match starts a
			// fresh Flow.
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

/*
 * Fires a flow when the game-started event arrives, whatever entity the event carries, while the
 * graph is running.
 */
using FlowCanvas;
using ParadoxNotion.Design;

namespace FlowCanvas.Nodes
{
	[ Name("On Game Started Event") ]
	[ Category("Custom/Events") ]
	[ Description("Called when specified game event is received") ]
	public class OnGameStartedEventNode : EventNode
	{
		private FlowOutput enter;

		protected override void RegisterPorts()
		{
			enter = AddFlowOutput("On Event");
		}

		public override void OnGraphStarted()
		{
			Context.Me.EventManager.RegisterObserver(EventId.GameStarted, OnEvent);
		}

		public override void OnGraphStoped()
		{
			Context.Me.EventManager.UnregisterObserver(EventId.GameStarted, OnEvent);
		}

		/// <summary>
		/// No owner check is made, so each running graph holding this node reacts to the same
		/// event.
		/// </summary>
		private void OnEvent(EventId eventId, GameEvent args)
		{
			if (eventId != EventId.GameStarted)
			{
				return;
			}

			OnEventReceived();
		}

		private void OnEventReceived()
		{
			enter.Call(new Flow(1f));
		}
	}
}

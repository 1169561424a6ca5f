/*
 * Runs a timed deposit. PutDownItem lasts 1.2 seconds. DepositItem then hands over the carried
 * resource and raises ResourceDeposited. After one more second LastState ends the action with
 * success. OnUpdate counts the timer down and advances one state at a time in enum order.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace ParadoxNotion.Services.Actions {
	[Category("Custom/Actions")]
	public class VillagerDepositResource : ActionTask {
		/// <summary>
		/// OnUpdate steps with state + 1, so declaration order is the run order.
		/// </summary>
		private enum ResourceDepositState {
			PutDownItem = 0,
			DepositItem,
			LastState
		}

		private ResourceDepositState state;
		private float actionTimer;

		protected override void OnExecute() {
			var entity = blackboard.GetEntity ();
			if (!EntityUtils.IsValid(entity)) {
				EndAction (false);
			}

			SwitchState (ResourceDepositState.PutDownItem);
		}

		private void SwitchState(ResourceDepositState state) {
			var entity = blackboard.GetEntity ();
			if (!EntityUtils.IsValid(entity)) {
				return;
			}

			this.state = state;
			string eventName = null;
			switch (state) {
			case ResourceDepositState.PutDownItem:
				actionTimer = 1.2f;
				eventName = "PutDownItem";
				break;
			// No event name is set here, so only PutDownItem raises
			// ResourceCollectionStateChanged. Without a CharacterResourceComponent this step just
			// waits its second.
			case ResourceDepositState.DepositItem:
				actionTimer = 1.0f;
				if (entity.Has<CharacterResourceComponent> ()) {
					var characterResourceComponent = entity.Get<CharacterResourceComponent> ();
					characterResourceComponent.DepositResource ();

					Context.Me.EventManager.SendEvent (EventId.ResourceDeposited, entity);
				}
				break;
			case ResourceDepositState.LastState:
				break;
			}

			if (!string.IsNullOrEmpty (eventName)) {
				Context.Me.EventManager.SendEvent (EventId.ResourceCollectionStateChanged, entity, eventName);
			}
		}

		protected override void OnUpdate () {
			actionTimer -= Time.deltaTime;

			// Total time is about 2.2 seconds: 1.2 and then 1.0 before LastState.
			if (actionTimer <= 0 && state != ResourceDepositState.LastState) {
				SwitchState(state + 1);
			}

			if (state == ResourceDepositState.LastState) {
				EndAction (true);
			}
		}
	}
}

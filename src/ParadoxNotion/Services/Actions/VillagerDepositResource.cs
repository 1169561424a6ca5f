using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace ParadoxNotion.Services.Actions {
	[Category("Custom/Actions")]
	public class VillagerDepositResource : ActionTask {
		/// <summary>
		/// Order is the sequence: 1.2 s put-down, then 1.0 s deposit, so the action ends about 2.2
		/// s after starting.
		/// </summary>
		private enum ResourceCollectionState {
			PutDownItem = 0,
			DepositItem,
			LastState
		}

		private ResourceCollectionState state;
		private float actionTimer;

		protected override void OnExecute() {
			var entity = blackboard.GetEntity ();
			if (!EntityUtils.IsValid(entity)) {
				EndAction (false);
			}

			SwitchState (ResourceCollectionState.PutDownItem);
		}

		private void SwitchState(ResourceCollectionState state) {
			var entity = blackboard.GetEntity ();
			if (!EntityUtils.IsValid(entity)) {
				return;
			}

			this.state = state;
			string eventName = null;
			switch (state) {
			case ResourceCollectionState.PutDownItem:
				actionTimer = 1.2f;
				eventName = "PutDownItem";
				break;
			case ResourceCollectionState.DepositItem:
				actionTimer = 1.0f;
				if (entity.Has<CharacterResourceComponent> ()) {
					var characterComponent = entity.Get<CharacterResourceComponent> ();
					// The deposit happens only on entering DepositItem, after the put-down timer,
					// and only for villagers with a resource component.
					characterComponent.DepositResource ();

					Context.Me.EventManager.SendEvent (EventId.ResourceDeposited, entity);
				}
				break;
			case ResourceCollectionState.LastState:
				break;
			}

			// Only PutDownItem sends a state-changed event.
			if (!string.IsNullOrEmpty (eventName)) {
				Context.Me.EventManager.SendEvent (EventId.ResourceCollectionStateChanged, entity, eventName);
			}
		}

		protected override void OnUpdate () {
			actionTimer -= Time.deltaTime;

			if (actionTimer <= 0 && state != ResourceCollectionState.LastState) {
				SwitchState(state + 1);
			}

			if (state == ResourceCollectionState.LastState) {
				EndAction (true);
			}
		}
	}
}

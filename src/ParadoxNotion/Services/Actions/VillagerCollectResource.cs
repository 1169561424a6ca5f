/*
 * Plays a timed gathering sequence for a villager. OnExecute enters Initialize. Each OnUpdate
 * counts the timer down and moves to the next enum value when it runs out. LastState ends the
 * action with success. Every switch publishes the action type and subtype, plus a named state
 * event when that state sets one. Entering CarryItem is where the resource is taken from the site.
 */
using DG.Tweening;
using NodeCanvas.Framework;
using NodeCanvas.Framework.Internal;
using ParadoxNotion.Design;
using UnityEngine;

namespace ParadoxNotion.Services.Actions {
	[Category("Custom/Actions")]
	public class VillagerCollectResource : ActionTask {
		/// <summary>
		/// OnUpdate advances with state + 1, so states run in declaration order and LastState must
		/// stay last.
		/// </summary>
		private enum ResourceCollectionState {
			Initialize = 0,
			RotateTowardsResource,
			StartCollecting,
			PerformAction,
			FinishCollecting,
			CarryItem,
			LastState
		}


		private ResourceCollectionState state;
		/// <summary>
		/// Seconds left in the current step: 0.2, 0.2, 0.4, 1.2, 1.2 and 1.0 from Initialize to
		/// CarryItem, so a full run takes at least about 4.2 seconds.
		/// </summary>
		private float actionTimer;

		protected override void OnExecute() {
			SwitchState(ResourceCollectionState.Initialize);
		}

		protected override void OnUpdate () {
			var entity = blackboard.GetEntity ();
			if (!EntityUtils.IsValid(entity)) {
				EndAction (false);
				return;
			}

			var deltaTime = Time.deltaTime;

			// The villager snaps to face the site each frame only while the site is alive, not
			// already nearly ahead (0.98 passed to IsPositionInFront) and not within 0.5 of it.
			if (state == ResourceCollectionState.RotateTowardsResource) {
				var resourceSiteEntity = entity.Get<CharacterResourceComponent> ().ResourceSiteEntity;
				if(EntityUtils.IsValidAndAlive(resourceSiteEntity) && !EntityUtils.IsPositionInFront(entity, resourceSiteEntity.Position, 0.98f)
					&& !EntityUtils.IsPositionTooClose(entity, resourceSiteEntity.Position, 0.5f)) {
					var lookDirection = (resourceSiteEntity.Position - entity.Position).normalized;
					// Zeroing y keeps the turn horizontal; LookRotation only needs the direction.
					lookDirection.y = 0f;
					var rotation = Quaternion.LookRotation (lookDirection, Vector3.up);
					entity.GO.transform.rotation = rotation;
				}
			}

			actionTimer -= deltaTime;

			// At most one state advance per frame, so a long frame still moves just one step, and
			// each switch resets the timer rather than carrying the overshoot.
			if (actionTimer <= 0 && state != ResourceCollectionState.LastState) {
				SwitchState(state + 1);
			}

			// Checked after advancing so the action ends in the same frame LastState is entered.
			if (state == ResourceCollectionState.LastState) {
				EndAction (true);
			}
		}

		/// <summary>
		/// Stores the new state and its duration and runs its side effects. It then broadcasts the
		/// type, the subtype and any event name. For an invalid entity it returns before touching
		/// the state or the timer.
		/// </summary>
		private void SwitchState(ResourceCollectionState state) {
			var entity = blackboard.GetEntity ();
			if (!EntityUtils.IsValid(entity)) {
				return;
			}

			this.state = state;
			string eventName = null;

			var CollectionActionType = GetActionType(entity);
			// The subtype is drawn at random on every switch, so it can differ between states of
			// one run.
			int CollectionActionSubType = GetActionSubType (entity);

			switch (state) {
			case ResourceCollectionState.Initialize:
				actionTimer = 0.2f;
				EntityUtils.HideVillagerToolsAndItems (entity);
				break;
			case ResourceCollectionState.RotateTowardsResource:
				actionTimer = 0.2f;
				break;
			case ResourceCollectionState.StartCollecting:
				actionTimer = 0.4f;
				eventName = "StartAction";

				Context.Me.EventManager.SendEvent(EventId.ResourceCollectionStarted, entity);
				break;
			case ResourceCollectionState.PerformAction:
				actionTimer = 1.2f;
				eventName = "PerformAction";
				break;
			case ResourceCollectionState.FinishCollecting:
				actionTimer = 1.2f;
				eventName = "FinishAction";
				break;
			case ResourceCollectionState.CarryItem:
				Context.Me.EventManager.SendEvent (EventId.ResourceCollectionAboutToCarryItem, entity);

				actionTimer = 1.0f;
				eventName = "CarryItem";

				// Resources are collected only when the site is alive, has a
				// BuildingResourceComponent and the villager is at it. When the site is gone,
				// tools and items are hidden instead.
				if (entity.Has<CharacterResourceComponent> ()) {
					var characterResourceComponent = entity.Get<CharacterResourceComponent> ();
					if(EntityUtils.IsValidAndAlive(characterResourceComponent.ResourceSiteEntity)) {
						if (characterResourceComponent.ResourceSiteEntity.Has<BuildingResourceComponent> () && AIGenericConsiderations.IsAtResourceSite(entity)) {
							characterResourceComponent.SetResourceAmount (characterResourceComponent.ResourceSiteEntity.Get<BuildingResourceComponent> ().CollectResource ());
						}
					}
					else {
						EntityUtils.HideVillagerToolsAndItems(entity);
						// An empty name fails the IsNullOrEmpty check below, so no state-changed
						// event is sent for this CarryItem.
						eventName = string.Empty;
					}
				}
				break;
			case ResourceCollectionState.LastState:
				break;
			}

			// Sent on every switch, Initialize and LastState included.
			Context.Me.EventManager.SendEvent (EventId.ResourceCollectionActionTypeSet, entity, CollectionActionType);
			Context.Me.EventManager.SendEvent(EventId.ResourceCollectionActionSubTypeSet, entity, CollectionActionSubType);

			if (!string.IsNullOrEmpty (eventName)) {
				Context.Me.EventManager.SendEvent (EventId.ResourceCollectionStateChanged, entity, eventName);
			}
		}

		/// <summary>
		/// Returns 10 for food and 0 for any other resource type or when the entity has no
		/// CharacterResourceComponent.
		/// </summary>
		private int GetActionType(Entity entity) {
			int CollectionActionType = 0;
			if (entity.Has<CharacterResourceComponent> ()) {
				var resourceComponent = entity.Get<CharacterResourceComponent> ();

				switch (resourceComponent.ResourceType) {
				case ResourceType.Food:
					CollectionActionType = 10;
					break;
				}
			}

			return CollectionActionType;
		}

		/// <summary>
		/// Wood gives 0 or 1 and stone 1 or 2, each with about even odds; other types and entities
		/// without the component give 0.
		/// </summary>
		private int GetActionSubType(Entity entity) {
			int CollectionActionSubType = 0;
			if (entity.Has<CharacterResourceComponent> ()) {
				var resourceComponent = entity.Get<CharacterResourceComponent> ();

				switch (resourceComponent.ResourceType) {
				case ResourceType.Wood:
					CollectionActionSubType = UnityEngine.Random.value > 0.5f ? 0 : 1;
					break;
				case ResourceType.Stone:
					CollectionActionSubType = UnityEngine.Random.value > 0.5f ? 1 : 2;
					break;
				}
			}
			return CollectionActionSubType;
		}
	}
}

/*
 * Sends game events to the observers registered for each EventId, with one observer list per
 * EventId value. Each typed SendEvent overload takes a GameEvent from an internal pool, fills the
 * fields it carries and passes it to SendEventHelper. SendEventHelper calls that event's observers
 * in registration order, then resets the event and pushes it back onto the pool. An observer that
 * keeps the GameEvent after its call returns will see it reset and reused. Events the caller
 * builds itself go through the GameEvent overload and stay out of the pool.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class EventManager : ManagerBase 
{
	// The observer list used to keep track of all observers
	private Dictionary<int, List<EventObserver>> observers;
	/// <summary>
	/// Recycled GameEvent objects: GetGameEvent pops from here and ReturnGameEvent resets and
	/// pushes back, so repeated sends reuse events instead of allocating new ones.
	/// </summary>
	private Stack<GameEvent> gameEventPool;
	public string[] debugShowEvents;

	public EventManager() {

		// Setup the observers lists
		observers = new Dictionary<int, List<EventObserver>> ();
		gameEventPool = new Stack<GameEvent>();

		// Normal initialization
		foreach(EventId eventId in Enum.GetValues(typeof(EventId))) {
			observers.Add ((int)eventId, new List<EventObserver>());
		}
	}
	/// <summary>
	/// While this is true, every registration logs an error naming the EventId, but the observer is
	/// still added.
	/// </summary>
	private bool WarnObserverRegistration { get; set; }
	public void SetObserverRegistrationWarning(bool warn) {
		WarnObserverRegistration = warn;
	}

	public void RegisterObserver (EventId eventId, EventObserver observer) {
        if (WarnObserverRegistration) {
            Debug.LogErrorFormat("{0}: {1}. {2}: {3}", 
                "EventManager", "Events being registered during component initialization", 
                "EventId", eventId.ToString());
        }

		// Registering the same observer twice for one event logs an error and keeps a single
		// entry, so the observer is called once per send.
		List<EventObserver> list = observers [(int)eventId];
		if (!list.Contains (observer)) {
			list.Add (observer);
		} else {
            Debug.LogErrorFormat("{0}: {1}: {2}: {3}", 
                "EventManager", "Duplicate registration", 
                "EventId", eventId.ToString());
		}
	}

	/// <summary>
	/// List.Remove drops only the first match and does nothing if the observer was never
	/// registered.
	/// </summary>
	public void UnregisterObserver (EventId eventId, EventObserver observer) {
		List<EventObserver> list = observers [(int)eventId];
		list.Remove (observer);
	}

	/// <summary>
	/// Removes the observer from every event's list. One Remove per list is enough because
	/// RegisterObserver refuses duplicates.
	/// </summary>
	public void UnregisterAllEvents(EventObserver observer) {
		foreach (List<EventObserver> list in observers.Values) {
			if (list.Contains (observer)) {
				list.Remove (observer);
			}
		}
	}

	private GameEvent GetGameEvent() {
		if(gameEventPool.Count > 0) {
			return gameEventPool.Pop();
		}

		return new GameEvent();
	}

	/// <summary>
	/// Null is skipped, so the parameterless SendEvent can pass null through SendEventHelper with
	/// no check there.
	/// </summary>
	private void ReturnGameEvent(GameEvent gameEvent) {
		if(gameEvent != null) {
			gameEvent.Reset();
			gameEventPool.Push(gameEvent);
		}
	}

	public void SendEvent(EventId eventId) {
		SendEventHelper(eventId, null);
	}

	public void SendEvent(EventId eventId, Entity entity) {
		GameEvent gameEvent = GetGameEvent();
		gameEvent.SetEntity(entity);
		SendEventHelper(eventId, gameEvent);
	}

	/// <summary>
	/// poolCookie is false here: the caller keeps ownership, so this event is not reset or returned
	/// to the pool after dispatch.
	/// </summary>
	public void SendEvent(EventId eventId, GameEvent gameEvent) {
		SendEventHelper(eventId, gameEvent, false);
	}

	public void SendEvent(EventId eventId, Entity entity, object cookie) {
		GameEvent gameEvent = GetGameEvent();
		gameEvent.SetEntity (entity);
		gameEvent.SetCookie (cookie);
		SendEventHelper(eventId, gameEvent);
	}

	public void SendEvent(EventId eventId, Entity entity, bool boolValue) {
		GameEvent gameEvent = GetGameEvent();
		gameEvent.SetEntity (entity);
		gameEvent.SetBoolValue (boolValue);
		SendEventHelper(eventId, gameEvent);
	}

	public void SendEvent(EventId eventId, int value) {
		GameEvent gameEvent = GetGameEvent();
		gameEvent.SetIntValue(value);
		SendEventHelper(eventId, gameEvent);
	}

	/// <summary>
	/// Named apart from SendEvent because a whole-number argument there binds the int overload,
	/// which sets IntValue rather than FloatValue.
	/// </summary>
	public void SendEventFloat(EventId eventId, float value) {
		GameEvent gameEvent = GetGameEvent();
		gameEvent.SetFloatValue(value);
		SendEventHelper(eventId, gameEvent);
	}

	public void SendEventIntFloat(EventId eventId, int value, float floatValue) {
		GameEvent gameEvent = GetGameEvent();
		gameEvent.SetIntValue(value);
        gameEvent.SetFloatValue(floatValue);
		SendEventHelper(eventId, gameEvent);
	}

	public void SendEvent(EventId eventId, GameViewType gameViewType) {
		GameEvent gameEvent = GetGameEvent();
		gameEvent.SetGameViewType(gameViewType);
		SendEventHelper(eventId, gameEvent);
	}

	public void SendEvent(EventId eventId, int value, string strValue) {
		GameEvent gameEvent = GetGameEvent();
		gameEvent.SetIntValue(value);
		gameEvent.SetStringValue(strValue);
		SendEventHelper(eventId, gameEvent);
	}

	public void SendEvent(EventId eventId, object cookie, string strValue) {
		GameEvent gameEvent = GetGameEvent();
		gameEvent.SetCookie(cookie);
		gameEvent.SetStringValue(strValue);
		SendEventHelper(eventId, gameEvent);
	}

	public void SendEvent(EventId eventId, object cookie, bool boolValue) {
		GameEvent gameEvent = GetGameEvent();
		gameEvent.SetCookie(cookie);
		gameEvent.SetBoolValue(boolValue);
		SendEventHelper(eventId, gameEvent);
	}

	public void SendEvent(EventId eventId, int value, ResourceType resourceType) {
		GameEvent gameEvent = GetGameEvent();
		gameEvent.SetIntValue(value);
		gameEvent.SetResourceType(resourceType);
		SendEventHelper(eventId, gameEvent);
	}

	public void SendEvent(EventId eventId, int value, ResourceType resourceType, Entity entity) {
		GameEvent gameEvent = GetGameEvent();
		gameEvent.SetEntity(entity);
		gameEvent.SetIntValue(value);
		gameEvent.SetResourceType(resourceType);
		SendEventHelper(eventId, gameEvent);
	}

	public void SendEvent(EventId eventId, Entity entity, string value) {
		GameEvent gameEvent = GetGameEvent();
		gameEvent.SetEntity(entity);
		gameEvent.SetStringValue(value);
		SendEventHelper(eventId, gameEvent);
	}

	public void SendEvent(EventId eventId, string value) {
		GameEvent gameEvent = GetGameEvent();
		gameEvent.SetStringValue(value);
		SendEventHelper(eventId, gameEvent);
	}

	public void SendEventString(EventId eventId, string value) {
		GameEvent gameEvent = GetGameEvent();
		gameEvent.SetStringValue(value);
		SendEventHelper(eventId, gameEvent);
	}

	public void SendEvent(EventId eventId, Vector3 value) {
		GameEvent gameEvent = GetGameEvent();
		gameEvent.SetVector3Value(value);
		SendEventHelper(eventId, gameEvent);
	}

	public void SendEvent(EventId eventId, Entity entity, Vector3 value) {
		GameEvent gameEvent = GetGameEvent();
		gameEvent.SetEntity(entity);
		gameEvent.SetVector3Value(value);
		SendEventHelper(eventId, gameEvent);
	}

	public void SendEvent(EventId eventId, Entity entity, int value) {
		GameEvent gameEvent = GetGameEvent();
		gameEvent.SetEntity(entity);
		gameEvent.SetIntValue(value);
		SendEventHelper(eventId, gameEvent);
	}

	public void SendEvent(EventId eventId, bool value) {
		GameEvent gameEvent = GetGameEvent();
		gameEvent.SetBoolValue(value);
		SendEventHelper(eventId, gameEvent);
	}
		
	public void SendEvent(EventId eventId, bool value, string strValue) {
		GameEvent gameEvent = GetGameEvent();
		gameEvent.SetBoolValue(value);
		gameEvent.SetStringValue(strValue);
		SendEventHelper(eventId, gameEvent);
	}

	/// <summary>
	/// poolCookie decides whether the event is reset and pooled once every observer has run. Reset
	/// happens only after the loop, so all observers of one send see the same field values.
	/// </summary>
	private void SendEventHelper (EventId eventId, GameEvent gameEvent, bool poolCookie = true) {
		List<EventObserver> list = observers [(int)eventId];
		// Indexing uses list.Count each step, so an observer added during dispatch is also called
		// in this same send. An observer that removed itself shifted the next one into its place.
		for (int i = 0; i < list.Count; ++i) { // don't do iterators for garbage reduction.
			EventObserver observer = list [i];
			observer.Invoke (eventId, gameEvent);
			// Example: the list is [A, B, C] and A unregisters itself at i = 0. list[0] is now B,
			// so i drops to -1 and the loop's ++i calls B at index 0. The i < list.Count guard
			// covers the last observer removing itself, where nothing moves into its slot.
			if (i < list.Count && list [i] != observer) {
				--i;
			}
		}

		if(poolCookie) {
			ReturnGameEvent(gameEvent);
		}
	}

	/// <summary>
	/// Empties every observer list but keeps the keys, so RegisterObserver still works afterwards.
	/// The event pool is left as it is.
	/// </summary>
	public override void Destroy() {
		foreach(List<EventObserver> listObservers in observers.Values) {
			if(listObservers.Count > 0) {
				listObservers.Clear();
			}
		}
	}
}

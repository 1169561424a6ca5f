/*
 * Runs one-shot delayed callbacks and recycles their TimerObject instances through a pool.
 * Initialize must run before RegisterTimer or DoUpdate, because it creates the list and pool they
 * use. Each DoUpdate advances every active timer by dt, then fires and removes the timers that
 * report done and returns them to the pool. Destroy fires all remaining callbacks at once, whether
 * they have finished or not.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimerManager : ManagerBase
{
    private Stack<TimerObject> timerObjectPool;
    private List<TimerObject> timerObjects;

    public override void Initialize()
    {
        base.Initialize();

        if (timerObjectPool == null)
        {
            timerObjectPool = new Stack<TimerObject>();
        }
        if (timerObjects == null)
        {
            timerObjects = new List<TimerObject>();
        }
    }

    public void RegisterTimer(float duration, Action<object> callback, object cookie)
    {
        TimerObject newObj = GetTimerObject();
        newObj.Initialize(duration, cookie, callback);
        timerObjects.Add(newObj);
    }

    private TimerObject GetTimerObject()
    {
        TimerObject timerObject = null;
        if (timerObjectPool != null && timerObjectPool.Count > 0)
        {
            timerObject = timerObjectPool.Pop();
        }
        if (timerObject == null)
        {
            timerObject = new TimerObject();
        }
        return timerObject;
    }

    private void ReturnTimerObject(TimerObject timerObject)
    {
        // The Contains check keeps one object from being pushed twice, which would later hand the
        // same instance to two timers.
        if (!timerObjectPool.Contains(timerObject))
        {
            timerObjectPool.Push(timerObject);
        }
    }

    public override void DoUpdate(float dt)
    {
        for (int i = 0; i < timerObjects.Count; i++)
        {
            TimerObject timerObj = timerObjects[i];
            if (timerObj != null)
            {
                timerObj.Update(dt);
            }
        }

        FinishTimersAndReturnToPool();
    }

    private void FinishTimersAndReturnToPool(bool force = false)
    {
        // Call finished timers and add them back to pool
        for (int i = timerObjects.Count - 1; i >= 0; i--)
        {
            // The loop walks backwards so that RemoveAt(i) never shifts an entry not yet visited.
            // A timer registered from a callback is appended past i and waits for the next update.
            // Finished callbacks therefore fire in reverse list order.
            TimerObject timerObj = timerObjects[i];
            if (timerObj != null)
            {
                if (timerObj.IsTimerDone || force)
                {
                    timerObj.CallCallback();
                    timerObjects.RemoveAt(i);
                    ReturnTimerObject(timerObj);
                }
            }
        }
    }

    public override void Destroy()
    {
        // With force set, every remaining timer's callback fires immediately, even if its duration
        // has not elapsed.
        FinishTimersAndReturnToPool(true);
    }

    public override void RegisterEvents()
    {
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
    }
}

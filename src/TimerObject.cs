/*
 * Counts a duration down by the delta times passed to Update and holds a callback with its cookie.
 * Update never fires the callback, so the caller checks IsTimerDone and then calls CallCallback
 * itself.
 */
using System;
using UnityEngine;

public class TimerObject {
    public float Duration { get; private set; }
    public object Cookie { get; private set; }
    public Action<object> Callback { get; private set; }
    /// <summary>
    /// A zero or negative duration counts as done immediately after Initialize.
    /// </summary>
    public bool IsTimerDone { get { return timer <= 0.0f; } }

    private float timer;

    public void Initialize (float duration, object cookie, Action<object> callback) {
        Duration = duration;
        Cookie = cookie;
        Callback = callback;

        timer = Duration;
    }

    public void Update (float dt) {
        if(IsTimerDone)
            return;

        timer -= dt;
    }

    public void CallCallback () {
        if(Callback != null) {
            Callback(Cookie);
        }
    }
}

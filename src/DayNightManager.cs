using UnityEngine;

/// <summary>
/// Runs the day/night clock of a match: a day of gameSecsInDay (the first day gets
/// extraGameSecsInFirstDay more), then a night of gameSecsInNight, sending DayStarted and
/// NightStarted as each begins. The clock stands still outside a started game and while paused,
/// and is saved and loaded with the match. It also keeps the shadows option.
/// </summary>
public class DayNightManager : ManagerBase, ISaveable
{
    private float periodSecs;
    private float elapsedSecs;
    private bool isPaused;

    public bool IsDay { get; private set; }

    public bool IsShadowsOn { get; private set; }

    public DayNightManager()
    {
        // The shadows option lives for the whole session, so it is set once here and not in
        // Initialize; a saved choice overrides the default.
        IsShadowsOn = true;
        string key = Utils.GetPrefTag("pref_shadows_on");
        if (ES2.Exists(key))
        {
            IsShadowsOn = ES2.Load<bool>(key);
        }
    }

    public override void Initialize()
    {
        IsDay = true;
        periodSecs = GetDaySecs(true);
        elapsedSecs = 0.0f;
        isPaused = false;
    }

    public override void RegisterEvents()
    {
        ObserveEvent(EventId.GameStarted);
        ObserveEvent(EventId.GamePaused);
        ObserveEvent(EventId.ToggleShadowsOnOff);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch (eventId)
        {
            case EventId.GameStarted:
                isPaused = false;
                // A loaded game keeps the clock read by Load; a new game starts on its first day.
                if (!args.BoolValue)
                {
                    StartPeriod(true, true);
                }
                break;
            case EventId.GamePaused:
                isPaused = args.BoolValue;
                break;
            case EventId.ToggleShadowsOnOff:
                IsShadowsOn = !IsShadowsOn;
                ES2.Save(IsShadowsOn, Utils.GetPrefTag("pref_shadows_on"));
                break;
        }
    }

    public override void DoUpdate(float dt)
    {
        if (isPaused || !DebugEngine.Instance.isDayNightEnabled || !Context.Me.GameplayManager.HasGameStarted())
        {
            return;
        }

        elapsedSecs += dt;
        Context.Me.EventManager.SendEventFloat(EventId.GameTimeChanged, elapsedSecs);

        if (elapsedSecs >= periodSecs)
        {
            StartPeriod(!IsDay, false);
        }
    }

    private void StartPeriod(bool isDay, bool isFirstDay)
    {
        IsDay = isDay;
        elapsedSecs = 0.0f;
        periodSecs = isDay ? GetDaySecs(isFirstDay) : GetNightSecs();

        Context.Me.EventManager.SendEvent(isDay ? EventId.DayStarted : EventId.NightStarted);
    }

    private float GetDaySecs(bool isFirstDay)
    {
        if (Application.isEditor && DebugEngine.Instance.editorOnlyShortDaysNights)
        {
            return DebugEngine.Instance.editorOnlyShortDayNightLength;
        }

        return DebugEngine.Instance.gameSecsInDay + (isFirstDay ? DebugEngine.Instance.extraGameSecsInFirstDay : 0);
    }

    private float GetNightSecs()
    {
        if (Application.isEditor && DebugEngine.Instance.editorOnlyShortDaysNights)
        {
            return DebugEngine.Instance.editorOnlyShortDayNightLength;
        }

        return DebugEngine.Instance.gameSecsInNight;
    }

    /// <summary>
    /// The whole day cycle at the pace of the current period: a day or a night is half of it, which
    /// is why the HUD doubles the elapsed share.
    /// </summary>
    public float GetTotalSecondsInCurrentPeriod()
    {
        return periodSecs * 2.0f;
    }

    public float GetElapsedSecondsInCurrentPeriod()
    {
        return elapsedSecs;
    }

    public float GetSecondsLeftInCurrentPeriod()
    {
        return Mathf.Max(0.0f, periodSecs - elapsedSecs);
    }

    /// <summary>
    /// The read order must match Save: day flag, period length, elapsed seconds.
    /// </summary>
    public void Load(ES2Reader reader)
    {
        IsDay = reader.Read<bool>();
        periodSecs = reader.Read<float>();
        elapsedSecs = reader.Read<float>();
    }

    public void Save(ES2Writer writer)
    {
        writer.Write(IsDay);
        writer.Write(periodSecs);
        writer.Write(elapsedSecs);
    }
}

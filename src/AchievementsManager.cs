/*
 * Registers three days-survived achievements with the iOS manager during Initialize. On each
 * DaysSurvivedChanged event, it passes the event's integer value to HandleDaysSurvivedAchievements
 * as the day count.
 */
using UnityEngine;

#region AchievementsManager (public)
public class AchievementsManager : ManagerBase
{
    #region INFRASTRUCTURE

    public AchievementsManager() : base()
    {
    }

    public override void Initialize()
    {
        Engine.Instance.ManageriOS.RegisterAchievement(Constants.ACHIEVEMENT_SURVIVED_DAY_1);
        Engine.Instance.ManageriOS.RegisterAchievement(Constants.ACHIEVEMENT_SURVIVED_DAY_5);
        Engine.Instance.ManageriOS.RegisterAchievement(Constants.ACHIEVEMENT_SURVIVED_DAY_10);
    }

    #endregion INFRASTRUCTURE


    #region EVENTS

    public override void RegisterEvents()
    {
        ObserveEvent(EventId.DaysSurvivedChanged);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch (eventId)
        {
            case EventId.DaysSurvivedChanged:
                // The event's IntValue is read as the current number of days survived.
                HandleDaysSurvivedAchievements(args.IntValue);
                break;
        }
    }

    #endregion EVENTS


    private void HandleDaysSurvivedAchievements(int daysSurvived)
    {
    }


}
#endregion AchievementsManager (public)

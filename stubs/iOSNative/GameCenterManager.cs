// Stand-in for iOS Native's Game Center classes (GameCenterManager, GK_*; written from iOSManagers' calls).
using System;
using SA.Common.Models;

/// <summary>Game Center: never signs in and never calls back; every request is dropped.</summary>
public static class GameCenterManager
{
    public static event Action<Result> OnAuthFinished;

    public static bool IsPlayerAuthenticated
    {
        get { return false; }
    }

    public static GK_Player Player
    {
        get { return null; }
    }

    public static void Init()
    {
    }

    public static GK_Leaderboard GetLeaderboard(string leaderboardId)
    {
        return null;
    }

    public static void ShowLeaderboards()
    {
    }

    public static void ShowAchievements()
    {
    }

    public static void ReportScore(long score, string leaderboardId, long context)
    {
    }

    public static void RegisterAchievement(string achievementId)
    {
    }

    public static void SubmitAchievement(float percent, string achievementId, bool notifyComplete)
    {
    }
}

/// <summary>The signed-in Game Center player (never present here).</summary>
public class GK_Player
{
    public string Id { get; private set; }

    public string Alias { get; private set; }
}

/// <summary>Leaderboard period.</summary>
public enum GK_TimeSpan
{
    ALL_TIME
}

/// <summary>Leaderboard player collection.</summary>
public enum GK_CollectionType
{
    GLOBAL
}

/// <summary>A Game Center leaderboard.</summary>
public class GK_Leaderboard
{
    public GK_Score GetCurrentPlayerScore(GK_TimeSpan timeSpan, GK_CollectionType collection)
    {
        return null;
    }
}

/// <summary>A leaderboard score.</summary>
public class GK_Score
{
    public long LongScore { get; private set; }
}

// Stand-in for iOS Native's iCloud game saves (ISN_GameSaves, GK_SavedGame and results; written from iOSManagers' calls).
using System;
using System.Collections.Generic;
using SA.Common.Models;

/// <summary>iCloud game saves: requests are dropped and the events never fire.</summary>
public class ISN_GameSaves
{
    public static readonly ISN_GameSaves Instance = new ISN_GameSaves();

    public static event Action<GK_SaveResult> ActionGameSaved;

    public static event Action<GK_FetchResult> ActionSavesFetched;

    public void SaveGame(byte[] data, string name)
    {
    }

    public void FetchSavedGames()
    {
    }
}

/// <summary>A saved game stored in iCloud.</summary>
public class GK_SavedGame
{
    public event Action<GK_SaveDataLoaded> ActionDataLoaded;

    public string Id { get; private set; }

    public byte[] Data { get; private set; }

    public void LoadData()
    {
    }
}

/// <summary>Result of saving a game.</summary>
public class GK_SaveResult : Result
{
}

/// <summary>Result of fetching the saved games.</summary>
public class GK_FetchResult : Result
{
    public List<GK_SavedGame> SavedGames { get; private set; }
}

/// <summary>Result of loading one saved game's data.</summary>
public class GK_SaveDataLoaded : Result
{
    public GK_SavedGame SavedGame { get; private set; }
}

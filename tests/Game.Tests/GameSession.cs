using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as host/ does, on a fresh scene and an empty save folder, and drives it with the
/// player's typed commands.
/// </summary>
public sealed class GameSession : IDisposable
{
    public StringWriter Output { get; } = new StringWriter();

    public GameSession()
    {
        string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Environment.SetEnvironmentVariable("UNITY_EDITOR", null);
        EnginePlayer.Output = this.Output;
        EnginePlayer.Boot("Scene");
    }

    /// <summary>Runs typed commands, one a line.</summary>
    public void Type(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.True(EnginePlayer.Execute(line), "the player loop ended at: " + line);
        }
    }

    /// <summary>Starts a new game from the start menu: the optional difficulty toggle, the mode, the hero, then the given wait.</summary>
    public GameSession StartNewGame(string mode = "FixedDays", string then = "seconds 1", string hero = "ChooseChief", string boot = "frames 30", string difficulty = null)
    {
        this.Type(boot, "click Start", "frames 30");
        if (difficulty != null)
        {
            this.Type("click " + difficulty);
        }
        this.Type("click " + mode, "frames 30", "click " + hero, then);
        return this;
    }

    /// <summary>The friendly village fire takes a fatal hit.</summary>
    public void DestroyVillageFire()
    {
        HealthComponent health = Living(TeamID.Friendly, "bldTownCenter")[0].Get<HealthComponent>();
        health.TakeDamage(health.CurHealth + 1f, null);
        this.Type("frames 5");
    }

    /// <summary>The enemies initialized from now on, with their positions at that moment if a list is given.</summary>
    public static List<Entity> EnemySpawns(List<Vector3> positions = null)
    {
        List<Entity> spawned = new List<Entity>();
        Context.Me.EventManager.RegisterObserver(EventId.EntityInitialized, (id, args) =>
        {
            if (args.Entity.TeamId == TeamID.Enemy)
            {
                spawned.Add(args.Entity);
                positions?.Add(args.Entity.Position);
            }
        });
        return spawned;
    }

    public static Entity Hero
    {
        get { return Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager.Player; }
    }

    /// <summary>The main player's resources.</summary>
    public static ResourceManager Stock
    {
        get { return Context.Me.PlayerContextManager.GetMainPlayer().ResourceManager; }
    }

    /// <summary>The living entities of a team, of one type if given.</summary>
    public static List<Entity> Living(TeamID team, string typeId = null)
    {
        return Context.Me.TeamManager.GetTeam(team).EntityList.Where(e => EntityUtils.IsValidAndAlive(e) && (typeId == null || e.TypeId == typeId)).ToList();
    }

    public static string Tap(Vector3 p)
    {
        return string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.z);
    }

    /// <summary>The text on an active object or its label, or on an object within an active screen.</summary>
    public static string TextOf(string name, string screen = null)
    {
        return (screen == null ? Active(name) : Utils.FindGameObject(Active(screen), name)).GetComponentInChildren<Text>().text;
    }

    public static GameObject Active(string name)
    {
        GameObject go = GameObject.Find(name);
        return go != null && go.activeInHierarchy ? go : null;
    }

    public static bool IsShown(string name)
    {
        return Active(name) != null;
    }

    public void Dispose()
    {
        EnginePlayer.Reset();
        EnginePlayer.Output = Console.Out;
    }
}

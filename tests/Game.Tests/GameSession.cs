using System;
using System.IO;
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

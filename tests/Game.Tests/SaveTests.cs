/*
 * The tests save and reload a match against the real save folder. Restart imitates closing and
 * reopening the app, and SaveFile finds the save through SaveGameManager's private file name.
 * Snapshots of the day, the resources, the sorted friendly ids and the day-night clock are
 * compared before and after the reload.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>J3 and the save half of J4: a match left from the pause menu continues after a restart;
/// a file of another version loads nothing; all-time stats persist.</summary>
public class SaveTests
{
    // A restart of the app on the same save folder: the quit message, then a fresh scene.
    private static void Restart()
    {
        // "quit" is fed as the input script, and then the scene boots fresh.
        EnginePlayer.Run(new StringReader("quit"));
        EnginePlayer.Boot("Scene");
    }

    private static string SaveFile()
    {
        // Reads the private static fileName by reflection and places it under persistentDataPath.
        FieldInfo name = typeof(SaveGameManager).GetField("fileName", BindingFlags.NonPublic | BindingFlags.Static);
        return Path.Combine(Application.persistentDataPath, (string)name.GetValue(null));
    }

    private static string FriendlyEntities()
    {
        // Sorting the ids makes two snapshots comparable as strings whatever the list order.
        return string.Join(",", Context.Me.TeamManager.GetTeam(TeamID.Friendly).EntityList.Where(e => e.IsActive).Select(e => e.TypeId).OrderBy(id => id));
    }

    [Fact]
    public void LeftMatchContinuesAfterRestart()
    {
        using (GameSession game = new GameSession())
        {
            game.StartNewGame(then: "frames 60", boot: "frames 60");
            // Thirty-two seconds after the house is ordered carry the match into day 2, which is
            // asserted below.
            game.Type("click Building", "frames 30", "click House", "seconds 32", "click PauseButton", "frames 10");
            ResourceManager resources = Stock;
            int[] saved = { Context.Me.GameplayManager.Days, resources.ResourceFood, resources.ResourceWood, resources.ResourceGold };
            float elapsed = Context.Me.DayNightManager.GetElapsedSecondsInCurrentPeriod();
            string entities = FriendlyEntities();
            Assert.Equal(2, saved[0]);
            Assert.Contains("bldHouse", entities);
            Assert.Contains("charPlayer", entities);

            game.Type("click Home", "frames 30");
            Restart();
            game.Type("frames 60");

            Assert.True(IsShown("ContinueGame"));
            // The games-started stat survives the restart and is still 1, since continuing has not
            // counted yet.
            Assert.Equal(1, Context.Me.StatsManager.GetAllTimeStat(StatsManager.STAT_GAMES_STARTED));

            game.Type("click ContinueGame", "frames 1");
            resources = Stock;
            Assert.Equal(saved, new[] { Context.Me.GameplayManager.Days, resources.ResourceFood, resources.ResourceWood, resources.ResourceGold });
            Assert.Equal(entities, FriendlyEntities());
            Assert.NotNull(Hero);
            Assert.True(Context.Me.DayNightManager.IsDay);
            // One frame after continuing, the clock is within 0.1 seconds of its saved value.
            Assert.InRange(Context.Me.DayNightManager.GetElapsedSecondsInCurrentPeriod(), elapsed, elapsed + 0.1f);

            game.Type("seconds 2");
            // Two further seconds must move the clock by 1.9 to 2.2 seconds.
            Assert.InRange(Context.Me.DayNightManager.GetElapsedSecondsInCurrentPeriod(), elapsed + 1.9f, elapsed + 2.2f);
        }
    }

    [Fact]
    public void AppPausedDuringMatchSavesIt()
    {
        using (GameSession game = new GameSession())
        {
            game.Type("frames 60");
            // A pause before any match writes no file; the same pause during a match does.
            EnginePlayer.SendApplicationPause(true);
            Assert.False(File.Exists(SaveFile()));

            game.StartNewGame(then: "frames 60", boot: "frames 60");
            EnginePlayer.SendApplicationPause(true);
            Assert.True(File.Exists(SaveFile()));
        }
    }

    [Fact]
    public void FileOfAnotherVersionLoadsNothing()
    {
        using (GameSession game = new GameSession())
        {
            game.StartNewGame(then: "frames 60", boot: "frames 60");
            game.Type("click Building", "frames 30", "click House", "frames 30", "click PauseButton", "frames 10", "click Home", "frames 30");
            byte[] bytes = File.ReadAllBytes(SaveFile());
            // The tag must be in the file; the byte at offset 6 is the '9' of "prod4.9", so it
            // becomes "prod4.7".
            int at = System.Text.Encoding.ASCII.GetString(bytes).IndexOf("prod4.9");
            bytes[at + 6] = (byte)'7';
            File.WriteAllBytes(SaveFile(), bytes);
            Restart();
            game.Type("frames 60", "click ContinueGame", "frames 1");

            // The altered file gives no saved game and no house from the left match.
            Assert.False(Context.Me.GameplayManager.IsSavedGame);
            Assert.DoesNotContain("bldHouse", FriendlyEntities());
        }
    }
}

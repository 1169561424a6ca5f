/*
 * Plays whole games through typed "seconds", "frames" and "click" commands and checks the day and
 * night cycle. The checks cover the HUD's day counter and progress bar, night raids that grow with
 * the day and the difficulty, the revive offer after the village's town center falls, and the
 * victory popup once the mode's day count is reached. Each test owns a GameSession in a using
 * block, so the engine boots on a fresh save folder and is reset on dispose. All timings assume a
 * first day of 20 s, then nights and days of 10 s each.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static GameSession;

/// <summary>J19, J23, J24: days and nights with their raids, defeat and revive, victory and the game-over stats.</summary>
public class DayNightTests
{
    /// <summary>
    /// Single throws if no friendly town center is alive or if there are several, so call this only
    /// while exactly one stands, for example right after a revive.
    /// </summary>
    static Entity VillageFire()
    {
        return Living(TeamID.Friendly).Single(e => EntityUtils.IsBuildingType(e, BuildingType.TownCenter, TeamID.Friendly));
    }

    [Fact]
    public void DaysAndNightsAlternateWithTheirLengthsAndMoveTheHud()
    {
        using (GameSession game = new GameSession())
        {
            // The difficulty toggle is clicked before the mode; the five frames let the HUD appear
            // before the observers below are registered.
            game.StartNewGame(then: "frames 5", difficulty: "ToggleNormal");
            List<string> log = new List<string>();
            // These observers are registered after the game has started, so the first day's start
            // is never logged and the log holds only later transitions.
            Context.Me.EventManager.RegisterObserver(EventId.DayStarted, (id, args) => log.Add("day@" + Mathf.RoundToInt(Time.time)));
            Context.Me.EventManager.RegisterObserver(EventId.NightStarted, (id, args) => log.Add("night@" + Mathf.RoundToInt(Time.time)));
            // Both the logged times and start are rounded to whole seconds below, so frame-step
            // jitter of under half a second does not change the expected entries.
            float start = Time.time;

            Assert.True(Context.Me.DayNightManager.IsDay);
            // The HUD shows the current day over the mode's total, which is 5 for the default
            // FixedDays mode.
            Assert.Equal("days: 1/5", TextOf("ShipProgressText"));
            game.Type("seconds 10");
            Image bar = Active("ShipProgressBar").GetComponent<Image>();
            // 10 s into a 20 s first day, the bar should be about 10 / 20 = 0.5 full.
            Assert.InRange(bar.fillAmount, 0.45f, 0.55f);

            // First day 10 + 10 extra seconds, then nights and days of 10.
            game.Type("seconds 10.5");
            // At 20.5 s the 20 s first day is over and night has begun.
            Assert.False(Context.Me.DayNightManager.IsDay);
            // The bar refills from empty as each new phase begins.
            Assert.InRange(bar.fillAmount, 0f, 0.1f);
            Assert.Equal("Wave: 1, Enemies: 1", TextOf("NotificationText"));
            game.Type("seconds 10");
            Assert.True(Context.Me.DayNightManager.IsDay);
            // The day counter advances when day 2 begins at 30 s (20 s day plus 10 s night), not
            // when night begins.
            Assert.Equal(2, Context.Me.GameplayManager.Days);
            Assert.Equal("days: 2/5", TextOf("ShipProgressText"));
            int s = Mathf.RoundToInt(start);
            // Night begins at start + 20 and day 2 at start + 30, and nothing else is logged in
            // between.
            Assert.Equal(new[] { "night@" + (s + 20), "day@" + (s + 30) }, log);
        }
    }

    [Fact]
    public void NightRaidsGrowWithTheDayAndDifficultyAndComeAtTheVillage()
    {
        using (GameSession game = new GameSession())
        {
            game.StartNewGame(then: "frames 5", difficulty: "ToggleHard");
            List<Vector3> spawnPositions = new List<Vector3>();
            // Collecting starts now, so every enemy created during this game is recorded, together
            // with where it stood when it was initialized.
            List<Entity> raiders = EnemySpawns(spawnPositions);

            game.Type("seconds 19");
            // At 19 s it is still the first day, so no raid has come yet.
            Assert.Empty(raiders);
            game.Type("seconds 3");
            // Night began at 20 s; on Hard, day 1 gives round(1 x 1.3) = 1 raider.
            Entity raider = Assert.Single(raiders);
            // Raiders spawn on a ring about 40 units from the world origin.
            Assert.InRange(spawnPositions[0].magnitude, 38f, 42f);
            game.Type("seconds 9");
            // By 31 s the raider has walked to within 15 units of the origin.
            Assert.InRange(raider.Position.magnitude, 0f, 15f);
            game.Type("seconds 11");
            // Hard: day 2 brings round(2 x 1.3) = 3 raiders.
            Assert.Equal(4, raiders.Count);
            Assert.Equal("Wave: 2, Enemies: 3", TextOf("NotificationText"));
            // In FixedDays mode, enemy health does not grow from wave to wave.
            Assert.Equal(0f, DebugEngine.Instance.enemyHealthIncrease);
            // The first raider fought the village and fell.
            Assert.False(EntityUtils.IsValidAndAlive(raider));
            // Only the fallen first raider has been counted as defeated so far.
            Assert.Equal(1, Context.Me.StatsManager.GetCurrentStat("stat_enemiesDefeated"));
        }

        using (GameSession game = new GameSession())
        {
            // Infinite mode makes the raiders after each wave stronger.
            game.StartNewGame("Infinite", "frames 5", difficulty: "ToggleNormal");
            List<Entity> raiders = EnemySpawns();
            // At 22 s the first wave has spawned, and its end raises the bonuses for the next
            // wave.
            game.Type("seconds 22");
            // Both bonuses are checked to three decimal places.
            Assert.Equal(0.1f, DebugEngine.Instance.enemyHealthIncrease, 3);
            Assert.Equal(0.1f, DebugEngine.Instance.enemyAttackIncrease, 3);

            // A raider of the next wave is above its sheet row, as no stat cap is set.
            game.Type("seconds 20");
            Entity later = raiders[raiders.Count - 1];
            // The bonus is added, not multiplied: a sheet health of 100 must give a maximum health
            // of 100.1.
            Assert.Equal(BaseVO.GetVO<EntityVO>(later.TypeId).Health + 0.1f, later.Get<HealthComponent>().MaxHealth, 3);
        }
    }

    [Fact]
    public void FallenVillageFireOffersAReviveThatCancelEndsInDefeat()
    {
        using (GameSession game = new GameSession())
        {
            game.StartNewGame(then: "frames 5", difficulty: "ToggleNormal");
            game.Type("seconds 21");
            // The fatal hit lands 21 s in, during the first night.
            game.DestroyVillageFire();

            Assert.True(IsShown("ReviveGamePopup"));
            // The game is frozen while the offer is open, but it still counts as started until the
            // player chooses.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Context.Me.GameplayManager.HasGameStarted());

            // No ad is ready: the offer stays until Cancel.
            game.Type("click ReviveGameButton", "frames 5");
            Assert.True(IsShown("ReviveGamePopup"));

            // Thirty frames give the revive popup time to close and the game-over popup time to
            // open.
            game.Type("click CancelReviveButton", "frames 30");
            Assert.False(IsShown("ReviveGamePopup"));
            Assert.False(Context.Me.GameplayManager.HasGameStarted());
            Assert.True(IsShown("PopupGameOver"));
            Assert.Equal("Defeat", TextOf("TitleText", "PopupGameOver"));
            // Days survived shows 1 even though the game fell during the first night.
            Assert.Equal("1", TextOf("DaysSurvivedText", "PopupGameOver"));
            // Two villagers are counted as trained although none were trained by a click in this
            // game.
            Assert.Equal("2", TextOf("VillagersTrainedText", "PopupGameOver"));
            Assert.Equal(1, Context.Me.StatsManager.GetCurrentStat("stat_gamesLost"));

            // The clock stops with the game.
            game.Type("seconds 30");
            Assert.Equal(1, Context.Me.GameplayManager.Days);

            game.Type("click Exit", "frames 30");
            // Exit returns to the start menu, and a lost game leaves nothing to continue.
            Assert.True(IsShown("ScreenStartMenu"));
            Assert.False(IsShown("ContinueGame"));

            // Without the remote revive setting the next loss ends the game at once, on its own day 1.
            DebugEngine.Instance.canReviveFailedGames = false;
            // The same session starts a second game without a reboot, and the stats and screens
            // above carry over.
            game.StartNewGame(then: "frames 5", difficulty: "ToggleNormal");
            Assert.True(Context.Me.DayNightManager.IsDay);
            game.DestroyVillageFire();
            Assert.False(IsShown("ReviveGamePopup"));
            Assert.Equal("Defeat", TextOf("TitleText", "PopupGameOver"));
            Assert.Equal("1", TextOf("DaysSurvivedText", "PopupGameOver"));
        }
    }

    [Fact]
    public void AFinishedAdRevivesTheVillageAndASkippedOneEndsTheGame()
    {
        using (GameSession game = new GameSession())
        {
            game.StartNewGame(then: "frames 5", difficulty: "ToggleNormal");
            game.Type("seconds 21");
            // This enemy stands about 7.1 units from the origin and the next one 25 units away, so
            // the revive must clear the first and spare the second.
            Entity near = Context.Me.SpawnManager.SpawnCharacter("charEnemy", new Vector3(5f, 0f, 5f), TeamID.Enemy);
            Entity far = Context.Me.SpawnManager.SpawnCharacter("charEnemy", new Vector3(25f, 0f, 0f), TeamID.Enemy);
            // The ad is ready and will report that it was watched to the end.
            Advertisement.SetReadyForTest(true, ShowResult.Finished);
            game.DestroyVillageFire();
            game.Type("click ReviveGameButton", "frames 5");

            Assert.False(IsShown("ReviveGamePopup"));
            // A finished ad closes the offer and unfreezes the game.
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Context.Me.GameplayManager.HasGameStarted());
            // The town center comes back at 500 health, and food is refilled to its full 100 of
            // 100.
            Assert.Equal(500f, VillageFire().Get<HealthComponent>().CurHealth);
            Assert.False(EntityUtils.IsValidAndAlive(near));
            Assert.True(EntityUtils.IsValidAndAlive(far));
            Assert.Equal("100/100", TextOf("FoodValue", "ScreenResourceHUD"));

            // With a skipped ad, the second fall's revive click ends the game in defeat instead.
            Advertisement.SetReadyForTest(true, ShowResult.Skipped);
            game.DestroyVillageFire();
            game.Type("click ReviveGameButton", "frames 5");
            Assert.True(IsShown("PopupGameOver"));
            Assert.Equal("Defeat", TextOf("TitleText", "PopupGameOver"));
        }
    }

    [Fact]
    public void SurvivingTheModesDaysShowsVictoryWithTheStats()
    {
        using (GameSession game = new GameSession())
        {
            game.StartNewGame(then: "frames 5", difficulty: "ToggleNormal");
            // Day 5 starts after a first day of 20 s and four nights and three days of 10 s.
            game.Type("seconds 89");
            Assert.False(IsShown("PopupGameOver"));
            // The extra 1.5 s carries the clock past 90 s, where day 5 begins and the five-day
            // mode is won.
            game.Type("seconds 1.5");

            Assert.True(IsShown("PopupGameOver"));
            Assert.Equal("Victory!", TextOf("TitleText", "PopupGameOver"));
            Assert.Equal("5", TextOf("DaysSurvivedText", "PopupGameOver"));
            // Warriors trained shows 0 because none were trained in this game.
            Assert.Equal("0", TextOf("WarriorsTrainedText", "PopupGameOver"));
            // RateGame is looked up inside the popup and must be active in the hierarchy there.
            Assert.True(Utils.FindGameObject(Active("PopupGameOver"), "RateGame").activeInHierarchy);
            Assert.Equal(1, Context.Me.StatsManager.GetCurrentStat("stat_gamesWon"));
        }
    }
}

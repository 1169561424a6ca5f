/*
 * Each test starts one mode from the new-game popup, drives the match with typed commands through
 * GameSession (clicks, frame counts, game seconds), then checks the outcome through the Context.Me
 * managers and on-screen texts. StartMode is the shared entry: it presses the mode button and
 * confirms the match began. Losses are forced with DestroyVillageFire followed by cancelling the
 * revive offer, and wins by killing the mode's target entities directly. The editor-only modes set
 * the UNITY_EDITOR variable just for the first frame and the start, then clear it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>J37-J39 and the other modes of the new-game popup: each mode's rule that shapes or ends a match.</summary>
public class ModeTests
{
    /// <summary>
    /// Thirty frames follow the button so the match can start before the assert; checking
    /// HasGameStarted here keeps a mode that never started from showing up later as a failure in
    /// the mode's own checks.
    /// </summary>
    static void StartMode(GameSession game, string modeButton)
    {
        game.StartNewGame(modeButton, "frames 30");
        Assert.True(Context.Me.GameplayManager.HasGameStarted());
    }

    [Fact]
    public void InfiniteSavesItsBestDayCountAndShowsIt()
    {
        using (GameSession game = new GameSession())
        {
            StartMode(game, "Infinite");
            // Skips to two seconds past the end of the current period, so at least one period
            // boundary passes; the int cast truncates, so 13.7 seconds left gives "seconds 15".
            game.Type("seconds " + (int)(Context.Me.DayNightManager.GetSecondsLeftInCurrentPeriod() + 2));
            Assert.False(Context.Me.GameplayManager.GameModeObject.IsWinnableGameMode());

            // Losing the village fire opens the revive offer, and cancelling it is what ends the
            // match.
            game.DestroyVillageFire();
            game.Type("click CancelReviveButton", "frames 5");

            int days = Context.Me.GameplayManager.Days;
            Assert.True(days >= 1);
            Assert.Equal("Game Over", TextOf("TitleText"));
            // The day count is checked twice: once as the engine's value and once as the value
            // stored under the max-days pref tag.
            Assert.Equal(days, DebugEngine.Instance.InfiniteModeDaysSurvived);
            Assert.Equal(days, ES2.Load<int>(Utils.GetPrefTag("pref_max_days_infinite_mode")));
            // Returning to the menu and reopening the start popup is needed before the stored best
            // can show there.
            game.Type("click PopupGameOver/Exit", "frames 60", "click Start", "frames 30");
            Assert.Equal("days survived: " + days, TextOf("InfiniteModeMaxDaysText"));
        }
    }

    [Fact]
    public void PeacefulHasNoNightRaids()
    {
        using (GameSession game = new GameSession())
        {
            StartMode(game, "Peaceful");
            // Twenty seconds past the period end lands well into the night, which the next assert
            // confirms, so any raid would have had time to spawn.
            game.Type("seconds " + (int)(Context.Me.DayNightManager.GetSecondsLeftInCurrentPeriod() + 20));

            Assert.False(Context.Me.DayNightManager.IsDay);
            Assert.Empty(Living(TeamID.Enemy));
        }
    }

    [Fact]
    public void NoResourceTrainsUnitsForFree()
    {
        using (GameSession game = new GameSession())
        {
            StartMode(game, "NoResource");
            game.Type("click Unit", "frames 5", "click Warrior", "click Warrior", "click Warrior", "frames 5");

            // Three warriors cost 60 food; the village started with 30.
            Assert.Equal(3, Living(TeamID.Friendly, "charWarrior").Count);
            // The food field shows a word instead of a stock/cap pair like "30/100".
            Assert.Equal("limitless", TextOf("FoodValue", "ScreenResourceHUD"));
        }
    }

    [Fact]
    public void BuildShipIsWonByFillingTheShipFromThePopup()
    {
        using (GameSession game = new GameSession())
        {
            StartMode(game, "BuildShip");
            Assert.True(SceneObjectContainer.Instance.FinalShip.activeInHierarchy);
            // The tap is a world point near the ship; sixty frames give the popup time to open.
            game.Type("tap -18 18", "frames 60");
            Assert.True(IsShown("PopupShipBuild"));
            GameObject ship = SceneObjectContainer.Instance.FinalShip;
            // Reads whether the child "Ship1" to "Ship5" of the ship object is active.
            Func<int, bool> stageShown = stage => ship.transform.Find("Ship" + stage).gameObject.activeSelf;

            ResourceManager resources = Stock;
            // Each round grants 100 of each resource and clicks each button 20 times; round 0
            // leaves food at 100/300, so three rounds fill all 300. The loop also stops once the
            // popup closes, which happens on the win.
            for (int round = 0; round < 3 && IsShown("PopupShipBuild"); round++)
            {
                resources.RewardResources(100, 100, 100, null);
                for (int i = 0; i < 20; i++)
                {
                    game.Type("click ShipFood", "click ShipWood", "click ShipStone");
                }
                if (round == 0)
                {
                    Assert.Equal("100/300", TextOf("ShipFoodText"));
                    // A third of the ship shows its first two of five stages.
                    Assert.True(stageShown(2) && !stageShown(3));
                    Assert.False(Context.Me.GameplayManager.HasGameEnded());
                }
            }
            // Two frames let the end of the game register before the checks.
            game.Type("frames 2");

            Assert.True(Context.Me.GameplayManager.HasGameEnded());
            Assert.Equal("Victory!", TextOf("TitleText"));
            Assert.False(IsShown("PopupShipBuild"));
            Assert.True(stageShown(5));
        }
    }

    [Fact]
    public void QuickSurvivalWavesGrowAndTheScoreAndHighScoreShow()
    {
        using (GameSession game = new GameSession())
        {
            StartMode(game, "QuickSurvival");
            // The mode starts with exactly one friendly building.
            Assert.Single(Living(TeamID.Friendly), e => EntityUtils.IsBuilding(e));
            // Wave 1 with 2 enemies is announced by 7 seconds; 26 seconds later, wave 2 has 3.
            game.Type("seconds 7");
            Assert.Equal("Wave: 1, Enemies: 2", TextOf("NotificationText"));

            game.Type("seconds 26");
            Assert.Equal("Wave: 2, Enemies: 3", TextOf("NotificationText"));

            // The score is the sum of the killed enemies' max health (the village fire shoots some).
            List<Entity> enemies = Living(TeamID.Enemy);
            // Max health is summed before the kills, since Die runs next; the score can exceed
            // this sum when the fire has already shot other enemies.
            int killed = enemies.Sum(e => Mathf.RoundToInt(e.Get<HealthComponent>().MaxHealth));
            enemies.ForEach(e => e.Get<HealthComponent>().Die());
            game.Type("frames 20");
            int score = int.Parse(TextOf("ScoreText"));
            Assert.True(score >= killed && killed > 0);

            game.DestroyVillageFire();
            game.Type("click CancelReviveButton", "frames 5");
            // The score on screen at game over becomes the stored high score and the title text.
            Assert.Equal(score, DebugEngine.Instance.QuickSurvivalHighScore);
            Assert.Equal("Score: " + score, TextOf("TitleText"));
            game.Type("click PopupGameOver/Exit", "frames 60", "click Start", "frames 30");
            Assert.Equal("high score: " + score, TextOf("QuickSurvivalHighScoreText"));
        }
    }

    [Fact]
    public void VillageVsVillageEnemyBuildsAttacksAndFallsWithItsFire()
    {
        using (GameSession game = new GameSession())
        {
            StartMode(game, "VillageVsVillage");
            Entity enemyFire = Living(TeamID.Enemy, "bldTownCenter").Single();
            // The enemy fire must lie within 10 units of (-27, 0, -27).
            Assert.True((enemyFire.Position - new Vector3(-27f, 0f, -27f)).magnitude < 10f);
            int buildings = Living(TeamID.Enemy).Count(e => EntityUtils.IsBuilding(e));

            // Thirty-two seconds give the enemy time to add buildings, train warriors and send its
            // hero at the friendly fire.
            game.Type("seconds 32");

            Assert.True(Living(TeamID.Enemy).Count(e => EntityUtils.IsBuilding(e)) > buildings);
            Assert.NotEmpty(Living(TeamID.Enemy, "charWarrior"));
            Entity enemyHero = Context.Me.PlayerContextManager.GetPlayer(TeamID.Enemy).PlayerManager.Player;
            Entity friendlyFire = Living(TeamID.Friendly, "bldTownCenter").Single();
            // The enemy hero's manual target is the friendly fire, and that fire has already lost
            // health.
            Assert.Equal(friendlyFire, enemyHero.Get<TargetComponent>().ManualTarget);
            Assert.True(friendlyFire.Get<HealthComponent>().CurHealth < friendlyFire.Get<HealthComponent>().MaxHealth);

            enemyFire.Get<HealthComponent>().Die();
            game.Type("frames 5");
            Assert.Equal("Victory!", TextOf("TitleText"));
        }
    }

    [Fact]
    public void TowerRushIsWonByDestroyingAllItsTowers()
    {
        using (GameSession game = new GameSession())
        {
            StartMode(game, "TowerRush");
            // Towers are the enemy's SpawnPoint buildings; their count must equal the engine's
            // maximum, which the goal text shows as 10.
            List<Entity> towers = Living(TeamID.Enemy).Where(e => EntityUtils.IsBuildingType(e, BuildingType.SpawnPoint, TeamID.Enemy)).ToList();
            Assert.Equal(DebugEngine.Instance.maxNumEnemyTowersTowerRushMode, towers.Count);
            Assert.Equal("towers left: 10", TextOf("GoalText"));

            // A tower under attack summons its units.
            Entity hero = Hero;
            // Twenty hits of 1 damage credited to the hero count as an attack, which makes the
            // tower summon units.
            for (int i = 0; i < 20; i++)
            {
                towers[0].Get<HealthComponent>().TakeDamage(1f, hero);
            }
            game.Type("frames 2");
            Assert.Contains(Living(TeamID.Enemy), e => e.TypeId.EndsWith("SummonTowerRush"));
            FlowCanvas.Nodes.GetTowerRushEnemyIdNode summons = new FlowCanvas.Nodes.GetTowerRushEnemyIdNode();
            // The summon id is drawn at random, so 300 draws at 0.5 are checked for the boss
            // summon appearing at least once.
            Assert.Contains("charEnemyBossSummonTowerRush", Enumerable.Range(0, 300).Select(i => summons.GetNextEnemyId(0.5f)));

            // Every tower but the last dies: the goal drops to 1 and the match goes on; only the
            // last kill wins.
            for (int i = 0; i < towers.Count - 1; i++)
            {
                towers[i].Get<HealthComponent>().Die();
            }
            game.Type("frames 5");
            Assert.Equal("towers left: 1", TextOf("GoalText"));
            Assert.False(Context.Me.GameplayManager.HasGameEnded());

            towers[towers.Count - 1].Get<HealthComponent>().Die();
            game.Type("frames 5");
            Assert.Equal("Victory!", TextOf("TitleText"));
        }
    }

    [Theory]
    [InlineData("SameDevice1v1", GameMode.SameDevice1v1)]
    [InlineData("Campaign", GameMode.Campaign)]
    [InlineData("Adventure", GameMode.Adventure)]
    public void EditorModesStartInTheEditorWithTheirOwnLayout(string button, GameMode mode)
    {
        using (GameSession game = new GameSession())
        {
            List<Vector3> enemySpawns = new List<Vector3>();
            // The variable stays set through the first frame and the mode start only; clearing it
            // in finally keeps it from reaching other tests even when StartMode's assert throws.
            Environment.SetEnvironmentVariable("UNITY_EDITOR", "1");
            try
            {
                game.Type("frames 1");
                // The list goes to EnemySpawns before the mode starts and is read later, in the
                // Adventure case only.
                EnemySpawns(enemySpawns);
                StartMode(game, button);
            }
            finally
            {
                Environment.SetEnvironmentVariable("UNITY_EDITOR", null);
            }

            Assert.Equal(mode, Context.Me.GameplayManager.GameModeObject.GameMode);
            Assert.NotNull(Hero);
            List<Entity> buildings = Living(TeamID.Friendly).Where(e => EntityUtils.IsBuilding(e)).ToList();
            if (mode == GameMode.SameDevice1v1)
            {
                Assert.Equal("bldTownCenter", Assert.Single(buildings).TypeId);
                Assert.NotNull(Context.Me.PlayerContextManager.GetPlayer(TeamID.Enemy).PlayerManager.Player);
            }
            else if (mode == GameMode.Campaign)
            {
                Assert.Empty(buildings);
                Assert.Equal(4, Living(TeamID.Enemy, "charPirateCaptain").Count);
            }
            else
            {
                // Each enemy stands on a floor square of the generated cave.
                Assert.False(SceneObjectContainer.Instance.DefaultLevelGround.activeInHierarchy);
                // Every recorded spawn must lie within 3 units of some vertex of the Land mesh.
                Vector3[] floor = GameObject.Find("Land").GetComponent<MeshFilter>().mesh.vertices;
                Assert.NotEmpty(enemySpawns);
                Assert.All(enemySpawns, p => Assert.Contains(floor, v => (v - p).magnitude < 3f));
            }
        }
    }
}

/*
 * Runs whole game sessions and checks villager, fighter, tower and creep-camp behaviour only
 * through what the game exposes: events caught by observers on Context.Me.EventManager, counters
 * parsed from on-screen texts, entity health, camp state and the shown children of the health-bar
 * screen. Each test starts a fresh game inside a using block, takes a baseline, advances by typed
 * commands, then asserts. Observers are registered before the commands are typed, so no event
 * raised while time passes is missed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>J8, J13, J20, J21: the behaviour trees and flow scripts run the villagers, the fighters, the towers and the creep camps.</summary>
public class AITests
{
    /// <summary>
    /// Parses the part of a counter text before the first slash, so "35/100" gives 35 and "35" also
    /// gives 35. A text that does not start with an integer throws FormatException.
    /// </summary>
    static int Value(string name)
    {
        return int.Parse(TextOf(name).Split('/')[0]);
    }

    /// <summary>
    /// Counts the direct children of the active ScreenHealthBar object whose own active flag is
    /// set. Grandchildren are not counted, and activeSelf ignores whether a parent is inactive.
    /// </summary>
    static int ShownHealthBars()
    {
        Transform screen = Active("ScreenHealthBar").transform;
        return Enumerable.Range(0, screen.childCount).Count(i => screen.GetChild(i).gameObject.activeSelf);
    }

    [Fact]
    public void VillagersGatherAndDepositAndAVillagerWhoseSiteIsUsedUpGoesIdle()
    {
        using (GameSession game = new GameSession().StartNewGame())
        {
            List<ResourceType> deposited = new List<ResourceType>();
            Context.Me.EventManager.RegisterObserver(EventId.ResourceDeposited, (id, args) => deposited.Add(args.Entity.Get<CharacterResourceComponent>().ResourceType));
            // A villager has turned to its site by the time it starts collecting.
            List<bool> facing = new List<bool>();
            Context.Me.EventManager.RegisterObserver(EventId.ResourceCollectionStarted, (id, args) => facing.Add(args.Entity.IsPositionInFront(args.Entity.Get<CharacterResourceComponent>().ResourceSiteEntity.Position, 0.98f)));
            int wood = Value("WoodValue");

            game.Type("seconds 60");

            // NotEmpty has to come first, because DoesNotContain(false) would also pass on an
            // empty list.
            Assert.NotEmpty(facing);
            Assert.DoesNotContain(false, facing);
            Assert.Contains(ResourceType.Food, deposited);
            Assert.Contains(ResourceType.Wood, deposited);
            Assert.True(Value("WoodValue") > wood);

            Entity villager = Living(TeamID.Friendly).First(e => EntityUtils.IsVillager(e) && !EntityUtils.IsVillagerIdle(e));
            Entity site = villager.Get<CharacterResourceComponent>().ResourceSiteEntity;
            // One unit is left in the site. The test expects the next collection to use it up,
            // remove the site and leave its villager idle.
            site.Get<BuildingResourceComponent>().SetResourceAmount(1);
            game.Type("seconds 20");

            Assert.False(EntityUtils.IsValidAndAlive(site));
            Assert.True(EntityUtils.IsVillagerIdle(villager));
        }
    }

    [Fact]
    public void AnEnemyNearTheVillageIsShotByTheTownCenterAndFoughtByTheHeroUntilItDies()
    {
        using (GameSession game = new GameSession().StartNewGame())
        {
            Entity hero = Hero;
            Entity enemy = Context.Me.SpawnManager.SpawnCharacter("charEnemy", new Vector3(6, 0, 6), TeamID.Enemy);
            List<Entity> attackers = new List<Entity>();
            // Only damage to this enemy is recorded. LastAttacker can be null, which is why the
            // town-centre check below tests a != null first.
            Context.Me.EventManager.RegisterObserver(EventId.EntityDamaged, (id, args) => { if (args.Entity == enemy) attackers.Add(enemy.Get<HealthComponent>().LastAttacker); });

            // Waits in steps of one second, up to 30, and stops early once the enemy is dead, so a
            // surviving enemy fails after 30 seconds instead of hanging.
            for (int i = 0; i < 30 && EntityUtils.IsValidAndAlive(enemy); i++)
            {
                game.Type("seconds 1");
            }

            Assert.False(EntityUtils.IsValidAndAlive(enemy));
            Assert.Contains(attackers, a => a != null && a.TypeId == "bldTownCenter");
            Assert.Contains(hero, attackers);

            // A hurt enemy dies while its bar is up; the next one gets its bar hidden at full health.
            Entity hurt = Context.Me.SpawnManager.SpawnCharacter("charEnemy", new Vector3(-40, 0, -40), TeamID.Enemy);
            game.Type("frames 2");
            hurt.Get<HealthComponent>().TakeDamage(1f, hero);
            game.Type("frames 2");
            hurt.Get<HealthComponent>().Die();
            game.Type("frames 2");
            // The baseline is taken after the hurt enemy's death. Equality below therefore means
            // the fresh full-health enemy adds no shown bar.
            int bars = ShownHealthBars();
            Context.Me.SpawnManager.SpawnCharacter("charEnemy", new Vector3(-40, 0, -40), TeamID.Enemy);
            game.Type("frames 2");
            Assert.Equal(bars, ShownHealthBars());
        }
    }

    [Fact]
    public void CreepCampsArePopulatedAndACampRespawnsItsDeadCreep()
    {
        using (GameSession game = new GameSession().StartNewGame())
        {
            DebugEngine.Instance.creepFightEnabled = false;
            game.Type("seconds 45");
            MobPointBehavior captain = GameObject.Find("PirateCaptain").GetComponent<MobPointBehavior>();
            Assert.Contains(Living(TeamID.Hostile), e => e.TypeId == "charPirateCaptain");
            Assert.Contains(Living(TeamID.Hostile2), e => e.TypeId == "charBarbarianChief");
            Entity creep = captain.Entity;
            Assert.True(EntityUtils.IsValidAndAlive(creep));

            // Equal bounds fix the respawn delay at 5 seconds. Two typed seconds after the kill
            // the camp is still empty, and after six in total it is filled again.
            DebugEngine.Instance.creepRespawnTimeMin = DebugEngine.Instance.creepRespawnTimeMax = 5;
            int stone = Value("GoldValue");
            creep.Get<HealthComponent>().TakeDamage(10000, Hero);
            game.Type("seconds 2");
            Assert.Null(captain.Entity);
            // Requires at least 20 more gold, not exactly 20, so other income in the same two
            // seconds cannot fail the test.
            Assert.True(Value("GoldValue") >= stone + 20, "the captain's reward: " + stone + " -> " + Value("GoldValue"));

            game.Type("seconds 4");
            Assert.True(EntityUtils.IsValidAndAlive(captain.Entity));
            Assert.Equal("charPirateCaptain", captain.Entity.TypeId);
        }
    }
}

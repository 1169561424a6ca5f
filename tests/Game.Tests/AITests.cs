using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J8, J13, J20, J21: the behaviour trees and flow scripts run the villagers, the fighters, the towers and the creep camps.</summary>
public class AITests
{
    static GameSession NewFixedDaysGame()
    {
        GameSession game = new GameSession();
        game.Type("frames 30", "click Start", "frames 30", "click FixedDays", "frames 30", "click ChooseChief", "seconds 1");
        return game;
    }

    static int Value(string name)
    {
        return int.Parse(GameSession.Active(name).GetComponent<Text>().text.Split('/')[0]);
    }

    static List<Entity> Team(TeamID team)
    {
        return Context.Me.TeamManager.GetTeam(team).EntityList.Where(e => EntityUtils.IsValidAndAlive(e)).ToList();
    }

    [Fact]
    public void VillagersGatherAndDepositAndAVillagerWhoseSiteIsUsedUpGoesIdle()
    {
        using (GameSession game = NewFixedDaysGame())
        {
            List<ResourceType> deposited = new List<ResourceType>();
            Context.Me.EventManager.RegisterObserver(EventId.ResourceDeposited, (id, args) => deposited.Add(args.Entity.Get<CharacterResourceComponent>().ResourceType));
            int wood = Value("WoodValue");

            game.Type("seconds 60");

            Assert.Contains(ResourceType.Food, deposited);
            Assert.Contains(ResourceType.Wood, deposited);
            Assert.True(Value("WoodValue") > wood);

            Entity villager = Team(TeamID.Friendly).First(e => EntityUtils.IsVillager(e) && !EntityUtils.IsVillagerIdle(e));
            Entity site = villager.Get<CharacterResourceComponent>().ResourceSiteEntity;
            site.Get<BuildingResourceComponent>().SetResourceAmount(1);
            game.Type("seconds 20");

            Assert.False(EntityUtils.IsValidAndAlive(site));
            Assert.True(EntityUtils.IsVillagerIdle(villager));
        }
    }

    [Fact]
    public void AnEnemyNearTheVillageIsShotByTheTownCenterAndFoughtByTheHeroUntilItDies()
    {
        using (GameSession game = NewFixedDaysGame())
        {
            Entity hero = Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager.Player;
            Entity enemy = Context.Me.SpawnManager.SpawnCharacter("charEnemy", new Vector3(6, 0, 6), TeamID.Enemy);
            List<Entity> attackers = new List<Entity>();
            Context.Me.EventManager.RegisterObserver(EventId.EntityDamaged, (id, args) => { if (args.Entity == enemy) attackers.Add(enemy.Get<HealthComponent>().LastAttacker); });

            for (int i = 0; i < 30 && EntityUtils.IsValidAndAlive(enemy); i++)
            {
                game.Type("seconds 1");
            }

            Assert.False(EntityUtils.IsValidAndAlive(enemy));
            Assert.Contains(attackers, a => a != null && a.TypeId == "bldTownCenter");
            Assert.Contains(hero, attackers);
        }
    }

    [Fact]
    public void CreepCampsArePopulatedAndACampRespawnsItsDeadCreep()
    {
        using (GameSession game = NewFixedDaysGame())
        {
            DebugEngine.Instance.creepFightEnabled = false;
            game.Type("seconds 45");
            MobPointBehavior captain = GameObject.Find("PirateCaptain").GetComponent<MobPointBehavior>();
            Assert.Contains(Team(TeamID.Hostile), e => e.TypeId == "charPirateCaptain");
            Assert.Contains(Team(TeamID.Hostile2), e => e.TypeId == "charBarbarianChief");
            Entity creep = captain.Entity;
            Assert.True(EntityUtils.IsValidAndAlive(creep));

            DebugEngine.Instance.creepRespawnTimeMin = DebugEngine.Instance.creepRespawnTimeMax = 5;
            int stone = Value("GoldValue");
            creep.Get<HealthComponent>().TakeDamage(10000, Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager.Player);
            game.Type("seconds 2");
            Assert.Null(captain.Entity);
            Assert.True(Value("GoldValue") >= stone + 20, "the captain's reward: " + stone + " -> " + Value("GoldValue"));

            game.Type("seconds 4");
            Assert.True(EntityUtils.IsValidAndAlive(captain.Entity));
            Assert.Equal("charPirateCaptain", captain.Entity.TypeId);
        }
    }
}

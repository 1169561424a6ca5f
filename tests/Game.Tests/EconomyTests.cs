/*
 * Covers building, selling, villager and unit training and research by clicking the build bar, the
 * unit bar and the popups, then reading the main player's stock, population and HUD text. Every
 * test begins through NewGame, which starts a FixedDays game, waits 3 s and closes the opening
 * popup so that later clicks reach the HUD. The expected numbers follow the starting stock through
 * each cost. For example, a house takes 20 of the 30 starting wood and selling it gives back 10,
 * and each villager takes 15 of the 30 starting food.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameSession;

/// <summary>J5 build, J6 sell, J7 villagers, J9 units, J10 research, through the build bar and popups.</summary>
public class EconomyTests
{
    /// <summary>
    /// Booting with 60 frames before Start gives the menu time to settle; the Close click then
    /// dismisses the popup shown at the start of the game.
    /// </summary>
    static GameSession NewGame()
    {
        GameSession game = new GameSession().StartNewGame(then: "seconds 3", boot: "frames 60");
        game.Type("click Close", "frames 5");
        return game;
    }

    /// <summary>
    /// The population is read again on each access, so it always reflects the current game's main
    /// player.
    /// </summary>
    static PopulationManager Population
    {
        get { return Context.Me.PlayerContextManager.GetMainPlayer().PopulationManager; }
    }

    /// <summary>
    /// Turns a world position into a tap at its x and z, then waits five frames so the selection
    /// can update.
    /// </summary>
    static void Tap(GameSession game, Entity entity)
    {
        game.Type(GameSession.Tap(entity.Position), "frames 5");
    }

    [Fact]
    public void BuildBarBuildsAHouseAndAFarmThatGetsAWorker()
    {
        using (GameSession game = NewGame())
        {
            game.Type("click Building", "frames 5");
            // Clicking Building selects a free building site and opens the build popup for it.
            Entity site = Context.Me.SelectionManager.SelectedBuildingEntity;
            Assert.Equal("bldBuildingSite", site.TypeId);
            Vector3 sitePos = site.Position;
            Assert.True(IsShown("PopupBuild"));

            game.Type("click House", "seconds 2");
            Entity house = Assert.Single(Living(TeamID.Friendly, "bldHouse"));
            // The house replaces the site in the same spot.
            Assert.Equal(sitePos, house.Position);
            Assert.Equal(10, Stock.ResourceWood);
            // A house adds 5 to the starting cap of 5.
            Assert.Equal(10, Population.PopulationMax);

            // Trains a villager first, then opens another site and builds a farm on it.
            game.Type("click Unit", "frames 2", "click Villager", "frames 2", "click Building", "frames 5", "click Farm", "frames 2");
            // The farm uses the last 10 wood.
            Assert.Equal(0, Stock.ResourceWood);
            game.Type("seconds 3");
            // Skips the farm at (0, 0, 6) so that the new farm is the one checked.
            Entity farm = Living(TeamID.Friendly, "bldFarm").Find(f => f.Position != new Vector3(0f, 0f, 6f));
            Entity worker = farm.Get<BuildingResourceComponent>().Worker;
            Assert.Equal(ResourceType.Food, worker.Get<CharacterResourceComponent>().ResourceType);
            // The worker must already be within 3 units of its farm; the message prints both
            // positions if it is not.
            Assert.True(Vector3.Distance(worker.Position, farm.Position) < 3f, worker.Position + " " + farm.Position);
            // The farms-built stat must match the number of living friendly farms.
            Assert.Equal(Living(TeamID.Friendly, "bldFarm").Count, Context.Me.StatsManager.GetCurrentStat(StatsManager.STAT_FARMS_BUILT));
        }
    }

    [Fact]
    public void SellingABuildingRefundsHalfItsCost()
    {
        using (GameSession game = NewGame())
        {
            game.Type("click Building", "frames 5", "click House", "seconds 2");
            Entity house = Assert.Single(Living(TeamID.Friendly, "bldHouse"));
            Tap(game, house);
            Assert.Equal(house, Context.Me.SelectionManager.SelectedBuildingEntity);

            game.Type("click Sell", "frames 5");
            Assert.Empty(Living(TeamID.Friendly, "bldHouse"));
            // Selling refunds half of the house's 20 wood: 10 + 10 = 20.
            Assert.Equal(20, Stock.ResourceWood);
            // The cap drops back from 10 to 5.
            Assert.Equal(5, Population.PopulationMax);

            // Houses past the game's maximum of 200 still count when one of them falls.
            for (int i = 0; i < 40; i++)
            {
                Context.Me.SpawnManager.SpawnBuilding("bldHouse", new Vector3(-40f + 2f * i, 0f, -40f), TeamID.Friendly);
            }
            game.Type("frames 2");
            // 5 + 40 x 5 = 205, which is capped at 200.
            Assert.Equal(200, Population.PopulationMax);
            Living(TeamID.Friendly, "bldHouse")[0].Get<HealthComponent>().Die();
            game.Type("frames 2");
            // The uncapped total falls to 205 - 5 = 200, so the cap shows no change.
            Assert.Equal(200, Population.PopulationMax);
        }
    }

    [Fact]
    public void UnitBarTrainsAVillager()
    {
        using (GameSession game = NewGame())
        {
            game.Type("click Unit", "frames 2", "click Villager", "frames 2");
            // The two starting villagers plus the new one make 3, shown against the unchanged cap
            // of 5.
            Assert.Equal(3, Population.Population);
            Assert.Equal("3/5", TextOf("PopulationValue"));
            Assert.Equal(15, Stock.ResourceFood);
            // Trained villagers can be of either villager type, so both are counted.
            Assert.Equal(3, Living(TeamID.Friendly, "charVillager").Count + Living(TeamID.Friendly, "charVillagerFemale").Count);
        }
    }

    [Fact]
    public void UnitBarTrainsAWarriorAndABarracksUnlocksTheShieldWarrior()
    {
        using (GameSession game = NewGame())
        {
            game.Type("click Unit", "frames 2", "click Warrior", "frames 2");
            Assert.Single(Living(TeamID.Friendly, "charWarrior"));
            Assert.Equal(10, Stock.ResourceFood);
            // The warrior costs 20 food and 10 wood from the starting 30 of each.
            Assert.Equal(20, Stock.ResourceWood);
            // A barracks on the enemy team must not unlock the shield warrior.
            Context.Me.SpawnManager.SpawnBuilding("bldBarracks", new Vector3(-30f, 0f, -30f), TeamID.Enemy);
            game.Type("frames 2");
            Assert.False(IsShown("ShieldWarrior"));

            // Adds enough stock to afford the barracks and the shield warrior.
            Stock.RewardResources(30, 30, 0, null);
            game.Type("click Building", "frames 5", "click Barracks", "seconds 2", "click ShieldWarrior", "frames 2");
            Assert.Single(Living(TeamID.Friendly, "charShieldWarrior"));
        }
    }

    [Fact]
    public void TooLittleFoodRefusesTrainingWithANeedNotice()
    {
        using (GameSession game = NewGame())
        {
            game.Type("click Unit", "frames 2", "click Villager", "frames 2", "click Villager", "frames 2");
            // Two villagers use up all 30 starting food.
            Assert.Equal(0, Stock.ResourceFood);

            game.Type("click Villager", "frames 2");
            Assert.Equal(4, Population.Population);
            // The refusal notice names the 15 food that a villager costs.
            Assert.Equal("Need 15 Food!", TextOf("NotificationText"));
        }
    }

    [Fact]
    public void FullPopulationRefusesTraining()
    {
        using (GameSession game = NewGame())
        {
            // Raises food to 100, enough for more villagers than there is room for.
            Stock.RewardResources(70, 0, 0, null);
            game.Type("click Unit", "frames 2", "click Villager", "frames 2", "click Villager", "frames 2", "click Villager", "frames 2");
            Assert.Equal(5, Population.Population);
            // Three villagers take 45 food (100 - 45 = 55) and fill the cap of 5.
            Assert.Equal(55, Stock.ResourceFood);

            game.Type("click Villager", "frames 2");
            Assert.Equal(5, Population.Population);
            // A refused training charges nothing.
            Assert.Equal(55, Stock.ResourceFood);
            Assert.Equal("Build more houses!", TextOf("NotificationText"));
        }
    }

    [Fact]
    public void StatueResearchCompletesAndCannotBeClaimedTwice()
    {
        using (GameSession game = NewGame())
        {
            Stock.RewardResources(20, 20, 70, null);
            // Two statues are built one after the other, each on a newly selected site.
            game.Type("click Building", "frames 5", "click Statue", "seconds 2", "click Building", "frames 5", "click Statue", "seconds 2");
            List<Entity> statues = Living(TeamID.Friendly, "bldStatue");
            Assert.Equal(2, statues.Count);

            Tap(game, statues[0]);
            Assert.True(IsShown("PopupStatue"));
            game.Type("click IncreaseAttack", "frames 2", "click ResearchButton", "seconds 29");
            // At 29 s the 30 s research is still running, and nothing has been applied globally
            // yet.
            Assert.Equal(0f, Context.Me.ResearchManager.GetGlobalResearchValue(ResearchType.IncreaseUnitAttack));
            game.Type("seconds 2");
            // The research completes within the next 2 s and raises the statue's level and the
            // global attack value.
            Assert.Equal(1, statues[0].Get<ResearchComponent>().ResearchLevel);
            Assert.Equal(1f, Context.Me.ResearchManager.GetGlobalResearchValue(ResearchType.IncreaseUnitAttack));
            Assert.Equal("attack: level 1", TextOf("TitleText"));

            game.Type("click Exit", "frames 2");
            Tap(game, statues[1]);
            // A research already completed at another statue is greyed out, and clicking it anyway
            // assigns no research.
            Assert.False(Active("IncreaseAttack").GetComponent<Button>().interactable);
            game.Type("click IncreaseAttack", "frames 2");
            Assert.False(statues[1].Get<ResearchComponent>().HasResearchIdSet);

            // The storage research adds to caps that already hold a mill's storage.
            Context.Me.SpawnManager.SpawnBuilding("bldMill", new Vector3(-10f, 0f, -10f), TeamID.Friendly);
            Stock.RewardResources(10, 20, 20, null);
            Tap(game, statues[1]);
            game.Type("click ResourceCap", "frames 2", "click ResearchButton", "seconds 31");
            // The cap is the base 100, plus 50 from the mill, plus 25 from the research.
            Assert.Equal(100 + 50 + 25, Stock.ResourceFoodMax);
        }
    }
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J5 build, J6 sell, J7 villagers, J9 units, J10 research, through the build bar and popups.</summary>
public class EconomyTests
{
    static GameSession NewGame()
    {
        GameSession game = new GameSession();
        game.Type("frames 60", "click Start", "frames 30", "click FixedDays", "seconds 1", "click ChooseChief", "seconds 3", "click Close", "frames 5");
        return game;
    }

    static ResourceManager Resources
    {
        get { return Context.Me.PlayerContextManager.GetMainPlayer().ResourceManager; }
    }

    static PopulationManager Population
    {
        get { return Context.Me.PlayerContextManager.GetMainPlayer().PopulationManager; }
    }

    static List<Entity> Friendly(string typeId)
    {
        return Context.Me.TeamManager.GetTeam(TeamID.Friendly).EntityList.FindAll(e => EntityUtils.IsValidAndAlive(e) && e.TypeId == typeId);
    }

    static string Notice()
    {
        return GameSession.Active("NotificationText").GetComponent<Text>().text;
    }

    static void Tap(GameSession game, Entity entity)
    {
        game.Type("tap " + entity.Position.x + " " + entity.Position.z, "frames 5");
    }

    [Fact]
    public void BuildBarBuildsAHouseAndAFarmThatGetsAWorker()
    {
        using (GameSession game = NewGame())
        {
            game.Type("click Building", "frames 5");
            Entity site = Context.Me.SelectionManager.SelectedBuildingEntity;
            Assert.Equal("bldBuildingSite", site.TypeId);
            Vector3 sitePos = site.Position;
            Assert.True(GameSession.IsShown("PopupBuild"));

            game.Type("click House", "seconds 2");
            Entity house = Assert.Single(Friendly("bldHouse"));
            Assert.Equal(sitePos, house.Position);
            Assert.Equal(10, Resources.ResourceWood);
            Assert.Equal(10, Population.PopulationMax);

            game.Type("click Unit", "frames 2", "click Villager", "frames 2", "click Building", "frames 5", "click Farm", "frames 2");
            Assert.Equal(0, Resources.ResourceWood);
            game.Type("seconds 3");
            Entity farm = Friendly("bldFarm").Find(f => f.Position != new Vector3(0f, 0f, 6f));
            Entity worker = farm.Get<BuildingResourceComponent>().Worker;
            Assert.Equal(ResourceType.Food, worker.Get<CharacterResourceComponent>().ResourceType);
            Assert.True(Vector3.Distance(worker.Position, farm.Position) < 3f, worker.Position + " " + farm.Position);
        }
    }

    [Fact]
    public void SellingABuildingRefundsHalfItsCost()
    {
        using (GameSession game = NewGame())
        {
            game.Type("click Building", "frames 5", "click House", "seconds 2");
            Entity house = Assert.Single(Friendly("bldHouse"));
            Tap(game, house);
            Assert.Equal(house, Context.Me.SelectionManager.SelectedBuildingEntity);

            game.Type("click Sell", "frames 5");
            Assert.Empty(Friendly("bldHouse"));
            Assert.Equal(20, Resources.ResourceWood);
            Assert.Equal(5, Population.PopulationMax);
        }
    }

    [Fact]
    public void UnitBarTrainsAVillager()
    {
        using (GameSession game = NewGame())
        {
            game.Type("click Unit", "frames 2", "click Villager", "frames 2");
            Assert.Equal(3, Population.Population);
            Assert.Equal("3/5", GameSession.Active("PopulationValue").GetComponent<Text>().text);
            Assert.Equal(15, Resources.ResourceFood);
            Assert.Equal(3, Friendly("charVillager").Count + Friendly("charVillagerFemale").Count);
        }
    }

    [Fact]
    public void UnitBarTrainsAWarriorAndABarracksUnlocksTheShieldWarrior()
    {
        using (GameSession game = NewGame())
        {
            game.Type("click Unit", "frames 2", "click Warrior", "frames 2");
            Assert.Single(Friendly("charWarrior"));
            Assert.Equal(10, Resources.ResourceFood);
            Assert.Equal(20, Resources.ResourceWood);
            Assert.False(GameSession.IsShown("ShieldWarrior"));

            Resources.RewardResources(30, 30, 0, null);
            game.Type("click Building", "frames 5", "click Barracks", "seconds 2", "click ShieldWarrior", "frames 2");
            Assert.Single(Friendly("charShieldWarrior"));
        }
    }

    [Fact]
    public void TooLittleFoodRefusesTrainingWithANeedNotice()
    {
        using (GameSession game = NewGame())
        {
            game.Type("click Unit", "frames 2", "click Villager", "frames 2", "click Villager", "frames 2");
            Assert.Equal(0, Resources.ResourceFood);

            game.Type("click Villager", "frames 2");
            Assert.Equal(4, Population.Population);
            Assert.Equal("Need 15 Food!", Notice());
        }
    }

    [Fact]
    public void FullPopulationRefusesTraining()
    {
        using (GameSession game = NewGame())
        {
            Resources.RewardResources(70, 0, 0, null);
            game.Type("click Unit", "frames 2", "click Villager", "frames 2", "click Villager", "frames 2", "click Villager", "frames 2");
            Assert.Equal(5, Population.Population);
            Assert.Equal(55, Resources.ResourceFood);

            game.Type("click Villager", "frames 2");
            Assert.Equal(5, Population.Population);
            Assert.Equal(55, Resources.ResourceFood);
            Assert.Equal("Build more houses!", Notice());
        }
    }

    [Fact]
    public void StatueResearchCompletesAndCannotBeClaimedTwice()
    {
        using (GameSession game = NewGame())
        {
            Resources.RewardResources(20, 20, 70, null);
            game.Type("click Building", "frames 5", "click Statue", "seconds 2", "click Building", "frames 5", "click Statue", "seconds 2");
            List<Entity> statues = Friendly("bldStatue");
            Assert.Equal(2, statues.Count);

            Tap(game, statues[0]);
            Assert.True(GameSession.IsShown("PopupStatue"));
            game.Type("click IncreaseAttack", "frames 2", "click ResearchButton", "seconds 29");
            Assert.Equal(0f, Context.Me.ResearchManager.GetGlobalResearchValue(ResearchType.IncreaseUnitAttack));
            game.Type("seconds 2");
            Assert.Equal(1, statues[0].Get<ResearchComponent>().ResearchLevel);
            Assert.Equal(1f, Context.Me.ResearchManager.GetGlobalResearchValue(ResearchType.IncreaseUnitAttack));
            Assert.Equal("attack: level 1", GameSession.Active("TitleText").GetComponent<Text>().text);

            game.Type("click Exit", "frames 2");
            Tap(game, statues[1]);
            Assert.False(GameSession.Active("IncreaseAttack").GetComponent<Button>().interactable);
            game.Type("click IncreaseAttack", "frames 2");
            Assert.False(statues[1].Get<ResearchComponent>().HasResearchIdSet);
        }
    }
}

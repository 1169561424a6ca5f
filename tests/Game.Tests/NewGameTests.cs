using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J2, J4, J15, J22, J41: a new game sets up the village, the hero and the HUD; leaving returns to the menu.</summary>
public class NewGameTests
{
    static List<string> Friendly()
    {
        return Context.Me.TeamManager.GetTeam(TeamID.Friendly).EntityList.Where(e => EntityUtils.IsValid(e)).Select(e => e.TypeId).ToList();
    }

    static string TextOf(string screen, string name)
    {
        return Utils.FindGameObject(GameSession.Active(screen), name).GetComponent<Text>().text;
    }

    [Fact]
    public void NewGameSetsUpTheVillageTheHeroAndTheHud()
    {
        using (GameSession game = new GameSession())
        {
            game.Type("frames 30", "click Start", "frames 30", "click FixedDays", "frames 30", "click ChooseChief", "seconds 1");

            Assert.True(Context.Me.GameplayManager.HasGameStarted());
            Assert.False(GameSession.IsShown("ScreenStartMenu"));
            Assert.True(GameSession.IsShown("ScreenGameHUD"));
            Assert.Equal("30/100", TextOf("ScreenResourceHUD", "FoodValue"));
            Assert.Equal("30/100", TextOf("ScreenResourceHUD", "WoodValue"));
            Assert.Equal("30/100", TextOf("ScreenResourceHUD", "GoldValue"));
            Assert.Equal("2/5", TextOf("ScreenGameHUD", "PopulationValue"));
            Assert.Equal("days: 1/5", TextOf("ScreenGameHUD", "ShipProgressText"));

            List<string> ids = Friendly();
            Assert.Equal(1, ids.Count(id => id == "bldTownCenter"));
            Assert.Contains("bldTree", ids);
            Assert.Contains("bldFarm", ids);
            Assert.Contains("bldBuildingSite", ids);
            Assert.Equal(2, ids.Count(id => id.StartsWith("charVillager")));
            Entity hero = Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager.Player;
            Assert.Equal("charPlayer", hero.TypeId);
            Assert.Equal(TeamID.Friendly, hero.TeamId);
            Entity pet = hero.Get<PetOwnerComponent>().PetEntity;
            Assert.Equal("charPetDog", pet.TypeId);
            Assert.True((pet.Position - hero.Position).magnitude < 6f);
        }
    }

    [Fact]
    public void HomeReturnsToTheMenuAndASecondGameStartsClean()
    {
        using (GameSession game = new GameSession())
        {
            game.Type("frames 30", "click Start", "frames 30", "click FixedDays", "frames 30", "click ChooseChief", "seconds 5");
            game.Type("click PauseButton", "frames 30", "click Home", "frames 60");

            Assert.True(GameSession.IsShown("ScreenStartMenu"));
            Assert.True(GameSession.IsShown("ContinueGame"));
            Assert.False(GameSession.IsShown("ScreenGameHUD"));
            Assert.False(Context.Me.GameplayManager.HasGameStarted());

            game.Type("click Start", "frames 30", "click YesNewGame", "frames 30", "click ToggleHard", "click FixedDays", "frames 30", "click ChoosePeasant", "seconds 5");

            Assert.True(Context.Me.GameplayManager.IsDifficultyHard());
            List<string> ids = Friendly();
            Assert.Equal(1, ids.Count(id => id == "bldTownCenter"));
            Assert.Equal(2, ids.Count(id => id.StartsWith("charVillager")));
            Assert.Equal(1, ids.Count(id => id.StartsWith("charPlayer")));
            Assert.Equal("charPlayerPeasantWarrior", Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager.Player.TypeId);
        }
    }

    [Fact]
    public void APremiumHeroStartsAGameOnlyOncePaid()
    {
        using (GameSession game = new GameSession())
        {
            game.Type("frames 30", "click Start", "frames 30", "click FixedDays", "frames 30", "click ChooseWizard", "seconds 2");

            Assert.False(Context.Me.GameplayManager.HasGameStarted());
            Assert.False(GameSession.IsShown("ScreenGameHUD"));
            Assert.Empty(Friendly());

            // Once paid, the first tap only buys; the next one chooses the hero.
            StoreStandIn.SetPaidForTest(DebugEngine.IAP_TYPE_PLAYER_WIZARD);
            game.Type("click ChooseWizard", "frames 10");
            Assert.False(Context.Me.GameplayManager.HasGameStarted());
            game.Type("click ChooseWizard", "seconds 1");
            Assert.Equal("charWizard", Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager.Player.TypeId);
        }
    }
}

/*
 * Two tests start matches with StartNewGame and menu clicks through GameSession, then compare the
 * friendly team's type ids and the HUD texts with a fresh village. The second test leaves through
 * the pause menu and starts again with different popup choices, checking that nothing from the
 * first match is left.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static GameSession;

/// <summary>J2, J4, J15, J22, J41: a new game sets up the village, the hero and the HUD; leaving returns to the menu.</summary>
public class NewGameTests
{
    /// <summary>
    /// Duplicates are kept, so callers can count villagers or fires by id.
    /// </summary>
    static List<string> Friendly()
    {
        return Living(TeamID.Friendly).Select(e => e.TypeId).ToList();
    }

    [Fact]
    public void NewGameSetsUpTheVillageTheHeroAndTheHud()
    {
        using (GameSession game = new GameSession())
        {
            game.StartNewGame();

            Assert.True(Context.Me.GameplayManager.HasGameStarted());
            Assert.False(IsShown("ScreenStartMenu"));
            Assert.True(IsShown("ScreenGameHUD"));
            // Each resource starts at 30 with a cap of 100; the population "2/5" matches the two
            // villagers counted below.
            Assert.Equal("30/100", TextOf("FoodValue", "ScreenResourceHUD"));
            Assert.Equal("30/100", TextOf("WoodValue", "ScreenResourceHUD"));
            Assert.Equal("30/100", TextOf("GoldValue", "ScreenResourceHUD"));
            Assert.Equal("2/5", TextOf("PopulationValue", "ScreenGameHUD"));
            Assert.Equal("days: 1/5", TextOf("ShipProgressText", "ScreenGameHUD"));

            List<string> ids = Friendly();
            Assert.Equal(1, ids.Count(id => id == "bldTownCenter"));
            Assert.Contains("bldTree", ids);
            Assert.Contains("bldFarm", ids);
            Assert.Contains("bldBuildingSite", ids);
            Assert.Equal(2, ids.Count(id => id.StartsWith("charVillager")));
            Entity hero = Hero;
            Assert.Equal("charPlayer", hero.TypeId);
            Assert.Equal(TeamID.Friendly, hero.TeamId);
            // The pet dog must spawn within 6 units of the hero.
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
            game.StartNewGame(then: "seconds 5");
            // Pausing first is needed to reach the Home button; sixty frames let the menu load.
            game.Type("click PauseButton", "frames 30", "click Home", "frames 60");

            Assert.True(IsShown("ScreenStartMenu"));
            Assert.True(IsShown("ContinueGame"));
            Assert.False(IsShown("ScreenGameHUD"));
            Assert.False(Context.Me.GameplayManager.HasGameStarted());

            // YesNewGame confirms replacing the match that was left; hard difficulty, fixed days
            // and the peasant hero are then picked in the popup.
            game.Type("click Start", "frames 30", "click YesNewGame", "frames 30", "click ToggleHard", "click FixedDays", "frames 30", "click ChoosePeasant", "seconds 5");

            Assert.True(Context.Me.GameplayManager.IsDifficultyHard());
            List<string> ids = Friendly();
            // Exactly one fire, two villagers and one player show that the first match's entities
            // are gone.
            Assert.Equal(1, ids.Count(id => id == "bldTownCenter"));
            Assert.Equal(2, ids.Count(id => id.StartsWith("charVillager")));
            Assert.Equal(1, ids.Count(id => id.StartsWith("charPlayer")));
            Assert.Equal("charPlayerPeasantWarrior", Hero.TypeId);
        }
    }
}

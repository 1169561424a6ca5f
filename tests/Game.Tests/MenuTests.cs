/*
 * Covers the menus and the outside services: pause and resume, option toggles kept across a
 * reboot, hero purchases and ad unlocks, developer support, the info popup, tips, the leaderboard,
 * rating and Twitter. The outside services report through the session's Output writer, so several
 * tests search the captured text. Store payments and ad results are set with SetPaidForTest and
 * SetReadyForTest before the click that uses them.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static GameSession;

/// <summary>J25-J32, J34, J35: pause, options, tutorial, info, tips, purchases, ad unlocks and the outside services from the menus.</summary>
public class MenuTests
{
    static void StartNewGame(GameSession game)
    {
        // Waits 30 frames after choosing the hero, then closes the info popup that opens by itself
        // in early games.
        game.StartNewGame(then: "frames 30");
        game.Type("click PopupInfo/Close", "frames 30");
    }

    [Fact]
    public void PauseStopsTheClockAndResumeRunsItAgain()
    {
        using (GameSession game = new GameSession())
        {
            StartNewGame(game);
            game.Type("click PauseButton", "frames 5");

            Assert.True(IsShown("PopupGamePause"));
            Assert.Equal(0f, Time.timeScale);
            // While paused, 40 s would cover the 20 s first day and more, yet the day counter
            // stays on day 1.
            game.Type("seconds 40");
            Assert.Equal("days: 1/5", TextOf("ShipProgressText"));

            // After resuming, the same 40 s carries the game past the first day and its 10 s night
            // into day 2.
            game.Type("click Resume", "frames 5", "seconds 40");
            Assert.False(IsShown("PopupGamePause"));
            Assert.Equal("days: 2/5", TextOf("ShipProgressText"));

            // In a running game Escape opens the pause popup, whereas in the menu it quits.
            game.Type("key Escape", "frames 5");
            Assert.True(IsShown("PopupGamePause"));
            Assert.Equal(0f, Time.timeScale);
        }
    }

    [Fact]
    public void OptionTogglesFlipTheirLabelsAndAreKeptAcrossARestart()
    {
        // Each of the six options is clicked once, so every option ends up flipped from its
        // default.
        string[] options = { "SFX", "Music", "Shadows", "AdvancedGraphics", "TutorialTips", "ThirdPersonControls" };
        using (GameSession game = new GameSession())
        {
            game.Type("frames 30", "click Options", "frames 30");
            foreach (string option in options)
            {
                string before = TextOf(option);
                game.Type("click " + option);
                Assert.NotEqual(before, TextOf(option));
            }
            Assert.Equal("shadows: off", TextOf("Shadows"));
            Assert.Equal("3rd person cam: on", TextOf("ThirdPersonControls"));

            // Rebooting inside the same session keeps its save folder, so the settings saved above
            // are loaded again.
            EnginePlayer.Reset();
            EnginePlayer.Boot("Scene");
            game.Type("frames 30", "click Options", "frames 30");

            Assert.Equal("sound fx: off", TextOf("SFX"));
            Assert.Equal("music: off", TextOf("Music"));
            Assert.Equal("shadows: off", TextOf("Shadows"));
            Assert.Equal("advanced graphics: off", TextOf("AdvancedGraphics"));
            Assert.Equal("show tutorial: off", TextOf("TutorialTips"));
            Assert.Equal("3rd person cam: on", TextOf("ThirdPersonControls"));
        }
    }

    [Fact]
    public void AnUnpaidPurchaseAndAnUnreadyAdLeaveEveryHeroLocked()
    {
        using (GameSession game = new GameSession())
        {
            // An unpaid premium hero starts no game.
            game.StartNewGame(then: "seconds 2", hero: "ChooseWizard");
            Assert.False(Context.Me.GameplayManager.HasGameStarted());
            Assert.False(IsShown("ScreenGameHUD"));
        }
        using (GameSession game = new GameSession())
        {
            // Tries a paid hero, an ad unlock and developer support in one pass; by default no ad
            // is ready.
            game.Type("frames 30", "click HeroesButton", "frames 30", "click ChooseKing", "click WatchAdsDruid", "click SupportButton", "frames 5");

            Assert.Contains("Purchase of Player_King not completed", game.Output.ToString());
            Assert.False(DebugEngine.Instance.IsIAPNonConsumableUnlocked(DebugEngine.IAP_TYPE_PLAYER_KING));
            // The price label stays in place because the purchase did not go through.
            Assert.Equal("get $1.99", TextOf("ChooseKing"));
            // Without a ready ad, the druid's ad count stays at 0.
            Assert.Equal("watch ad: 0/3", TextOf("WatchAdsDruid"));
            Assert.False(DebugEngine.Instance.HasRemovedAd());
        }
    }

    [Fact]
    public void DeveloperSupportGoesToTheStoreWhichAnswersUnpaid()
    {
        using (GameSession game = new GameSession())
        {
            game.Type("frames 30", "click SupportButton", "frames 30", "click Support1", "click Support2", "click WatchAd", "frames 5");

            // Both support purchases are sent to the store, and each is reported as not completed.
            Assert.Contains("Purchase of support_1 not completed", game.Output.ToString());
            Assert.Contains("Purchase of support_2 not completed", game.Output.ToString());
            Assert.Equal("developer support", TextOf("TitleText"));
            // Unpaid support and an unready ad do not remove ads.
            Assert.False(DebugEngine.Instance.HasRemovedAd());
        }
    }

    [Fact]
    public void InfoOpensFromItsButtonAndByItselfInTheFirstTwoGamesOnly()
    {
        using (GameSession game = new GameSession())
        {
            game.StartNewGame(then: "frames 30");
            // The first game opens the info popup by itself.
            Assert.True(IsShown("PopupInfo"));
            game.Type("click PopupInfo/Close", "frames 30");
            Assert.False(IsShown("PopupInfo"));
            game.Type("click InfoButton", "frames 30");
            Assert.True(IsShown("PopupInfo"));

            for (int games = 2; games <= 3; games++)
            {
                // Each pass leaves through pause and Home, then confirms a new game over the
                // running one.
                game.Type("click PopupInfo/Close", "frames 30", "click PauseButton", "frames 10", "click Home", "frames 30", "click Start", "frames 30",
                    "click YesNewGame", "frames 30", "click FixedDays", "frames 30", "click ChooseChief", "frames 30");
                // Only the second game opens the popup by itself; the third does not.
                Assert.Equal(games == 2, IsShown("PopupInfo"));
            }
        }
    }

    [Fact]
    public void TipsShowTheKillRewardsOfTheCostsSheet()
    {
        using (GameSession game = new GameSession())
        {
            game.Type("frames 30", "click ShowTipsButton", "frames 30");

            Assert.True(IsShown("PopupTipsStrategies"));
            GameObject captain = Utils.FindGameObject(Active("PopupTipsStrategies"), "PirateCaptainItem");
            GameObject minion = Utils.FindGameObject(Active("PopupTipsStrategies"), "BarbarianMinionItem");
            // Each item's value label must match its reward row in the costs sheet, read here
            // through BaseVO.
            Assert.Equal(BaseVO.GetVO<CostVO>("costRewardPirateCaptainDied").Gold.ToString(), TextOf("StoneValue", captain.name));
            Assert.Equal(BaseVO.GetVO<CostVO>("costRewardBarbarianCreepDied").Food.ToString(), TextOf("FoodValue", minion.name));
            // The captain's item hides its food row.
            Assert.False(Utils.FindGameObject(captain, "FoodContainer").activeSelf);
        }
    }

    [Fact]
    public void LeaderBoardInTheEditorWaitsForASignInThatNeverComes()
    {
        using (GameSession game = new GameSession())
        {
            // The editor flag is set only for the click and cleared straight after, so later code
            // in the session does not see it.
            Environment.SetEnvironmentVariable("UNITY_EDITOR", "1");
            game.Type("frames 30", "click LeaderBoard", "frames 30");
            Environment.SetEnvironmentVariable("UNITY_EDITOR", null);

            // The flag is non-public, so it is read by reflection from the engine's iOSManagers
            // instance.
            PropertyInfo requested = typeof(iOSManagers).GetProperty("IsLeaderboardRequested", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.True((bool)requested.GetValue(Engine.Instance.ManageriOS));
        }
    }

    [Fact]
    public void RateShowsTheRateBoxAndTwitterOpensItsPage()
    {
        using (GameSession game = new GameSession())
        {
            // The path prefix picks the RateGame button inside the start menu.
            game.Type("frames 30", "click ScreenStartMenu/RateGame", "click TwitterButton");

            Assert.Contains("Alert: Rate", game.Output.ToString());
            Assert.Contains("OpenURL: https://twitter.com/", game.Output.ToString());
        }
    }

    [Fact]
    public void APaidPurchaseUnlocksItsHeroAndRemovesAds()
    {
        using (GameSession game = new GameSession())
        {
            // Marks the wizard purchase as paid before its button is clicked.
            StoreStandIn.SetPaidForTest(DebugEngine.IAP_TYPE_PLAYER_WIZARD);
            game.Type("frames 30", "click HeroesButton", "frames 30", "click ChooseWizard", "frames 5");

            Assert.True(DebugEngine.Instance.IsIAPNonConsumableUnlocked(DebugEngine.IAP_TYPE_PLAYER_WIZARD));
            // Buying a hero also removes ads, and its buy button and remove-ads text are hidden.
            Assert.True(DebugEngine.Instance.HasRemovedAd());
            Assert.False(IsShown("ChooseWizard"));
            Assert.False(IsShown("RemoveAdsTextQueen"));

            game.Type("click PopupChooseCharacter/Exit", "frames 30", "click Start", "frames 30", "click FixedDays", "frames 30");
            // On the hero choice of a new game, the bought wizard offers "choose" instead of a
            // price.
            Assert.Equal("choose", TextOf("ChooseWizard"));
            game.Type("click ChooseWizard", "frames 30");
            Assert.Equal("charWizard", Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager.PlayerId);
        }
    }

    [Fact]
    public void FinishedAdsCountTowardAnUnlockAndSkippedOnesDoNot()
    {
        using (GameSession game = new GameSession())
        {
            game.Type("frames 30", "click HeroesButton", "frames 30");
            Advertisement.SetReadyForTest(true, ShowResult.Skipped);
            game.Type("click WatchAdsDruid");
            // A skipped ad does not count toward the unlock.
            Assert.Equal("watch ad: 0/3", TextOf("WatchAdsDruid"));

            Advertisement.SetReadyForTest(true, ShowResult.Finished);
            game.Type("click WatchAdsDruid", "click WatchAdsDruid");
            // Two finished ads count 2 of the 3 needed, and the druid is still locked.
            Assert.Equal("watch ad: 2/3", TextOf("WatchAdsDruid"));
            Assert.False(DebugEngine.Instance.IsIAPNonConsumableUnlocked(DebugEngine.IAP_TYPE_PLAYER_DRUID));

            game.Type("click WatchAdsDruid", "frames 5");
            // The third finished ad unlocks the druid and hides its choose and watch-ad buttons.
            Assert.True(DebugEngine.Instance.IsIAPNonConsumableUnlocked(DebugEngine.IAP_TYPE_PLAYER_DRUID));
            Assert.False(IsShown("ChooseDruid"));
            Assert.False(IsShown("WatchAdsDruid"));
        }
    }

    [Fact]
    public void TheTutorialMovesOnStepByStepWithTipsOnAndShowsNothingWithTipsOff()
    {
        using (GameSession game = new GameSession())
        {
            StartNewGame(game);
            game.Type("seconds 3");

            Assert.Equal("Click on a wooden stump and create a farm, tree or stone mine.", TextOf("TutorialText"));
            Assert.True(IsShown("TutorialSiteSelector"));

            // Taps the stump at x = -6, z = 0, builds a farm there and waits for the tutorial to
            // move to its next step.
            game.Type("tap -6 0", "frames 10", "click Farm", "seconds 12");
            Assert.StartsWith("Click the 'Train Unit' button", TextOf("TutorialText"));
        }
        using (GameSession game = new GameSession())
        {
            // Tutorial tips are switched off in the options before the game starts.
            game.Type("frames 30", "click Options", "frames 30", "click TutorialTips", "click PopupOptions/Exit");
            StartNewGame(game);
            game.Type("seconds 5");

            Assert.False(IsShown("TutorialSiteSelector"));
            // Active gives null for a hidden object, and the ?. and ?? turn that into an empty
            // string, so hidden and empty text both pass.
            Assert.Equal("", Active("TutorialText")?.GetComponent<Text>().text ?? "");
        }
    }
}

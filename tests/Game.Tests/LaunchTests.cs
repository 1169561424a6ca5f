/*
 * Boots the game without starting a match, then checks the start menu and the options popup. It
 * also checks the event manager when an observer unregisters itself during a send, asset lookup by
 * folder, and Escape quitting from the menu.
 */
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>J1: the program starts and shows its start menu.</summary>
public class LaunchTests
{
    [Fact]
    public void StartMenuShowsAndOptionsOpen()
    {
        using (GameSession game = new GameSession())
        {
            game.Type("frames 60");

            Assert.True(IsShown("ScreenStartMenu"));
            Assert.True(IsShown("Start"));
            Assert.True(IsShown("QuitGame"));
            Assert.False(IsShown("ContinueGame"));
            Assert.False(IsShown("PopupOptions"));
            // The menu music plays from the first launch (SFXEngine's music source).
            Assert.True(SFXEngine.Instance.GetComponents<AudioSource>()[1].isPlaying);

            game.Type("click Options", "frames 30");

            // Options replaces the menu, so the Start button is hidden while the popup is open.
            Assert.True(IsShown("PopupOptions"));
            Assert.True(IsShown("Music"));
            Assert.Equal("music: on", TextOf("Music"));
            Assert.False(IsShown("Start"));
        }
    }

    [Fact]
    public void AnObserverLeavingDuringASendSkipsNoOtherAndAssetsOfTwoTypesStayApart()
    {
        using (GameSession game = new GameSession())
        {
            game.Type("frames 2");
            int calls = 0;
            // The observer is declared first so that its own lambda can refer to it when it
            // unregisters itself.
            EventObserver once = null;
            once = (id, args) => Context.Me.EventManager.UnregisterObserver(EventId.WarriorNeeded, once);
            Context.Me.EventManager.RegisterObserver(EventId.WarriorNeeded, once);
            Context.Me.EventManager.RegisterObserver(EventId.WarriorNeeded, (id, args) => calls++);
            Context.Me.EventManager.SendEvent(EventId.WarriorNeeded);
            // The second observer must still run exactly once, even though the first one leaves
            // during the send.
            Assert.Equal(1, calls);

            GameObject bar = Context.Me.AssetManager.GetPrefab("Prefabs/UI/", "Healthbar");
            // The same name under two folders must give two different prefabs.
            Assert.NotSame(bar, Context.Me.AssetManager.GetPrefab("Prefabs/Entities/", "Healthbar"));
        }
    }

    [Fact]
    public void EscapeInTheMenuQuits()
    {
        using (GameSession game = new GameSession())
        {
            game.Type("frames 30");

            // Type would fail once the player loop ends, so Execute is called directly; it returns
            // false and records the quit request.
            Assert.False(EnginePlayer.Execute("key Escape"));
            Assert.True(EnginePlayer.QuitRequested);
        }
    }
}

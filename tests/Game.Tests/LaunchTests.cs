using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J1: the program starts and shows its start menu.</summary>
public class LaunchTests
{
    [Fact]
    public void StartMenuShowsAndOptionsOpen()
    {
        using (GameSession game = new GameSession())
        {
            game.Type("frames 60");

            Assert.True(GameSession.IsShown("ScreenStartMenu"));
            Assert.True(GameSession.IsShown("Start"));
            Assert.True(GameSession.IsShown("QuitGame"));
            Assert.False(GameSession.IsShown("ContinueGame"));
            Assert.False(GameSession.IsShown("PopupOptions"));

            game.Type("click Options", "frames 30");

            Assert.True(GameSession.IsShown("PopupOptions"));
            Assert.True(GameSession.IsShown("Music"));
            Assert.Equal("music: on", GameSession.Active("Music").GetComponentInChildren<Text>().text);
            Assert.False(GameSession.IsShown("Start"));
        }
    }

    [Fact]
    public void EscapeInTheMenuQuits()
    {
        using (GameSession game = new GameSession())
        {
            game.Type("frames 30");

            Assert.False(EnginePlayer.Execute("key Escape"));
            Assert.True(EnginePlayer.QuitRequested);
        }
    }
}

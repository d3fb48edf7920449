/*
 * Tests the title scene's start-up through Play. A first start writes GraphicSetting 1 and
 * TargetFramerate 45, while saved values are kept. Start Button leads to Mainmenu when a
 * PlayerLevel key exists and to MapTutorial when it does not.
 */
using UnityEngine;
using Xunit;

public class TitleTests
{
    [Fact]
    public void FirstStartWritesDefaultGraphicsSettings()
    {
        using Play play = new Play();
        Assert.Equal(1, PlayerPrefs.GetInt("GraphicSetting"));
        Assert.Equal(45, PlayerPrefs.GetInt("TargetFramerate"));
    }

    [Fact]
    public void SavedSettingsAreKept()
    {
        using Play play = new Play("GraphicSetting", 3, "TargetFramerate", 60);
        Assert.Equal(3, PlayerPrefs.GetInt("GraphicSetting"));
        Assert.Equal(60, PlayerPrefs.GetInt("TargetFramerate"));
    }

    [Fact]
    public void J1_PlayerWithASavedLevelGoesToTheMainmenu()
    {
        using Play play = new Play("PlayerLevel", 2);
        play.Do("click Start Button");
        Assert.Contains("text Loading Text: LOADING", play.Show());
        // After 1.5 of game time the loading screen has finished and the next scene is loaded.
        play.Do("wait 1.5");
        Assert.Equal("Mainmenu", Engine.SceneName);
    }

    [Fact]
    public void J1_NewPlayerIsSentToTheTutorialMap()
    {
        using Play play = new Play();
        Assert.Equal("MapTutorial", play.SceneAfter("click Start Button", "wait 1.5"));
        // Going to the tutorial does not create PlayerLevel, so the next start takes this route
        // again.
        Assert.False(PlayerPrefs.HasKey("PlayerLevel"));
    }
}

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
}

/*
 * Exercises the main menu scene end to end by seeding saved preferences, driving the UI through
 * scripted commands and checking PlayerPrefs, component state and the text dump of the screen.
 * Each test builds a Play session through Menu, which resets shared static state, clicks Start on
 * the title and waits until the Mainmenu scene is live. Tests then issue commands to Play.Do such
 * as click, type, key, press, release, wait and show. Most check the menu's state either with
 * Play.Show or by finding scene objects directly. Some tests edit preferences mid-run and call
 * Reload so the scene reads them again at load.
 */
using System;
using System.Globalization;
using System.Linq;
using GameHost.Scenes;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>The main menu's core, jobs J2-J8, played from the title.</summary>
public class MainmenuTests
{
    /// <summary>
    /// A named captain at level 3 on stage 3, so the name panel stays hidden and the first-stage
    /// walkthrough does not start; without Claimed, today's reward is still open.
    /// </summary>
    private static readonly object[] Captain = { "PlayerName", "Jack", "PlayerLevel", 3, "CurrentStage", 3 };

    /// <summary>Today's reward already claimed, so no daily hint or badge.</summary>
    private static readonly object[] Claimed = { "PlayDate", Convert.ToString(DateTime.Now, CultureInfo.InvariantCulture), "CurrentRewardDate", 1, "RecievedDate", 1 };

    /// <summary>
    /// Builds a session from alternating key/value pairs and brings it to the main menu; every test
    /// but the stage-unlock one starts here.
    /// </summary>
    private static Play Menu(params object[] saved)
    {
        // Static state outlives a test, so a leftover unlock would open the Campaign panel instead
        // of Mainmenu Panel, as J4_MenuOpensOnTheCampaignAfterAStageIsUnlocked shows.
        Campaign._StageUnlock = 0;
        // The listener volume is global and the sound tests leave it at 0, so it is restored
        // before each session.
        AudioListener.volume = 1f;
        Play play = new Play(saved);
        // The waits give the title 1.5 seconds and the menu 2 more to finish loading before the
        // scene name is checked.
        play.Do("click Start Button", "wait 1.5", "wait 2");
        Assert.Equal("Mainmenu", Engine.SceneName);
        return play;
    }

    /// <summary>
    /// Concatenates several key/value arrays into one argument list for Play, keeping their order.
    /// </summary>
    private static object[] With(params object[][] parts) { return parts.SelectMany(p => p).ToArray(); }

    /// <summary>
    /// GameObject.Find sees only active objects, so a missing or inactive name ends in a
    /// NullReferenceException here rather than a failed assertion.
    /// </summary>
    private static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    /// <summary>
    /// Looks the UI component up again on every read, so it stays valid after Reload replaces the
    /// scene.
    /// </summary>
    private static UI Ui { get { return Find<UI>("Canvas"); } }

    /// <summary>
    /// Reports which control the guide hint sits on, by the name of the Focus Panel's parent, or
    /// null while the panel is fully transparent.
    /// </summary>
    private static string Focus()
    {
        GameObject focus = GameObject.Find("Focus Panel");
        return focus.GetComponent<CanvasGroup>().alpha > 0f ? focus.transform.parent.name : null;
    }

    /// <summary>
    /// Loads Mainmenu directly without the title and runs two seconds, so preferences changed
    /// mid-test are read again at load.
    /// </summary>
    private static void Reload()
    {
        Engine.LoadSceneNow("Mainmenu");
        Engine.Run(2f);
    }

    [Fact]
    public void J2_NewPlayerGetsTheDefaultProfile()
    {
        using Play play = Menu("PlayerLevel", 1);
        // A save holding only PlayerLevel 1 gets the starting defaults filled in: stage 1, ship
        // 101 at level 1 and a gold key.
        Assert.Equal("", PlayerPrefs.GetString("PlayerName"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentStage"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayingStage"));
        Assert.Equal(101, PlayerPrefs.GetInt("ShipInUse"));
        Assert.Equal(1, PlayerPrefs.GetInt("ShipLevel101"));
        Assert.True(PlayerPrefs.HasKey("PlayerGold"));
        string screen = play.Show();
        Assert.Contains("text Player Level Text: 1", screen);
        Assert.Contains("text Player Gold Text: 0", screen);
    }

    [Fact]
    public void J2_SavedProfileFillsTheTopPanel()
    {
        using Play play = Menu("PlayerName", "Jack", "PlayerLevel", 3, "PlayerGold", 500, "PlayerDiamond", 20, "PlayerExperience", 65000, "CurrentStage", 3);
        string screen = play.Show();
        foreach (string line in new[] { "Player Name Text: JACK", "Player Level Text: 3", "Player Gold Text: 500", "Player Diamond Text: 20" })
            Assert.Contains("text " + line, screen);
        // Expects the level bar filled to 5000/30000, about 0.1667, checked to four decimals, for
        // 65000 experience at level 3.
        Assert.Equal(5000f / 30000f, Find<Image>("Player Level Bar").fillAmount, 4);
        // A saved name keeps the naming panel hidden.
        Assert.Equal(0f, Find<CanvasGroup>("Name Panel").alpha);
    }

    [Fact]
    public void J3_NameTheCaptain()
    {
        using Play play = Menu("PlayerLevel", 1);
        // With no saved name, the naming panel is shown at full alpha.
        Assert.Equal(1f, Find<CanvasGroup>("Name Panel").alpha);
        play.Do("type CaptainNameInput Jack7", "click Name Confirm Button", "wait 1");
        Assert.Equal("Jack7", PlayerPrefs.GetString("PlayerName"));
        Assert.Equal(0f, Find<CanvasGroup>("Name Panel").alpha);
        // The top panel shows the name in upper case, while the preference keeps the typed case.
        Assert.Contains("text Player Name Text: JACK7", play.Show());
    }

    /// <summary>
    /// One case per rule: fewer than 3 characters, and a character outside letters and digits.
    /// </summary>
    [Theory]
    [InlineData("Jo", "Captain name must contains at least 3 characters")]
    [InlineData("Jack_7", "Captain name must contains only a-z / A-Z / 0-9")]
    public void J3_InvalidNamesAreRefused(string name, string guide)
    {
        using Play play = Menu("PlayerLevel", 1);
        play.Do("type CaptainNameInput " + name, "click Name Confirm Button", "wait 1");
        Assert.Contains("text Name Guide Text: " + guide, play.Show());
        // A refused name leaves the preference empty and the panel open.
        Assert.Equal("", PlayerPrefs.GetString("PlayerName"));
        Assert.Equal(1f, Find<CanvasGroup>("Name Panel").alpha);
    }

    [Fact]
    public void J4_PanelsBackButtonAndEscape()
    {
        using Play play = Menu(Captain);
        play.Do("click Setting Button", "wait 1");
        string screen = play.Show();
        Assert.Contains("panel Setting Panel: PanelOn", screen);
        Assert.Contains("panel Mainmenu Panel: PanelOff", screen);
        Assert.Contains("button Back Button", screen);
        // While a sub-panel is open, the Back button replaces the Setting button.
        Assert.DoesNotContain("button Setting Button", screen);

        play.Do("click Back Button", "wait 1");
        screen = play.Show();
        Assert.Contains("panel Setting Panel: PanelOff", screen);
        Assert.Contains("panel Mainmenu Panel: PanelOn", screen);
        Assert.Contains("button Setting Button", screen);

        foreach (string panel in new[] { "Campaign", "Shipyard", "Black Market", "Mission" })
        {
            play.Do("click " + panel + " Button", "wait 1");
            Assert.NotEqual("Mainmenu Panel", Ui._CurrentPanelName);
            play.Do("key Escape", "wait 1");
            Assert.Equal("Mainmenu Panel", Ui._CurrentPanelName);
        }
        Assert.Equal(0f, Find<CanvasGroup>("Exit Panel").alpha);
    }

    [Fact]
    public void J4_ExitPanelAsksBeforeQuitting()
    {
        using Play play = Menu(Captain);
        // Escape on the main menu itself opens the exit prompt, and a second Escape closes it.
        play.Do("key Escape", "wait 1");
        Assert.Contains("text Exit Text: LEAVE THE GAME?", play.Show());
        play.Do("key Escape", "wait 1");
        Assert.Equal(0f, Find<CanvasGroup>("Exit Panel").alpha);
        play.Do("key Escape", "wait 1", "click Exit Cancel Button", "wait 1");
        Assert.Equal(0f, Find<CanvasGroup>("Exit Panel").alpha);
        Assert.False(play.Host.Quit);
        // There is no wait after the confirm click, so the quit request must be raised within that
        // same command.
        play.Do("key Escape", "wait 1", "click Exit Confirm Button");
        Assert.True(play.Host.Quit);
    }

    [Fact]
    public void J4_CameraFollowsThePanelsAndOrbitsInTheShipyard()
    {
        using Play play = Menu(Captain);
        GameObject camera = GameObject.Find("Main Camera");
        Vector3 campaignView = GameObject.Find("Campaign View").transform.position;
        float before = Vector3.Distance(camera.transform.position, campaignView);
        play.Do("click Campaign Button", "wait 2");
        // Two seconds after opening Campaign, the camera must be less than half its starting
        // distance from Campaign View.
        Assert.True(Vector3.Distance(camera.transform.position, campaignView) < before / 2);
        Assert.True(camera.GetComponent<Blur>().enabled);
        Assert.False(camera.GetComponent<DragMouseOrbit>().enabled);

        // Back and Shipyard are clicked with no wait between them, so the shipyard state must win
        // even while the campaign transition is still running.
        play.Do("click Back Button", "click Shipyard Button", "wait 1");
        DragMouseOrbit orbit = camera.GetComponent<DragMouseOrbit>();
        Assert.True(orbit.enabled);
        Assert.False(camera.GetComponent<Blur>().enabled);
        float yaw = Build.Get<float>(orbit, "rotationYAxis");
        // A 300-pixel drag to the right, from x 800 to 1100, must raise the orbit's rotationYAxis
        // by more than 20.
        play.Do("press 800 500", "press 1100 500", "release", "wait 1");
        Assert.True(Build.Get<float>(orbit, "rotationYAxis") > yaw + 20f);
    }

    [Fact]
    public void J4_AnObstacleNearTheOrbitCameraBringsItToTheObstacleAndKeepsTheZoom()
    {
        using Play play = Menu(Captain);
        play.Do("click Shipyard Button", "wait 3");
        Transform camera = GameObject.Find("Main Camera").transform;
        Vector3 ship = camera.GetComponent<DragMouseOrbit>().target.position;
        float clear = Vector3.Distance(ship, camera.position);
        GameObject obstacle = new GameObject("Obstacle");
        // Puts the obstacle's centre 80% of the way from the ship to the camera, so at a distance
        // of 0.8 × clear from the ship; its 10-unit box reaches further toward the ship.
        obstacle.transform.position = Vector3.Lerp(ship, camera.position, 0.8f);
        obstacle.AddComponent<BoxCollider>().size = new Vector3(10f, 10f, 10f);

        play.Do("wait 3");
        // The camera is expected pulled in to between 0.6 and 0.8 of its clear distance, and after
        // the obstacle is destroyed to come back within 1 unit of it.
        Assert.InRange(Vector3.Distance(ship, camera.position), clear * 0.6f, clear * 0.8f);
        UnityEngine.Object.Destroy(obstacle);
        play.Do("wait 3");
        Assert.InRange(Vector3.Distance(ship, camera.position), clear - 1f, clear + 1f);
    }

    [Fact]
    public void J4_StoreTabsSwitchTheMarketPanels()
    {
        using Play play = Menu(Captain);
        // Opening the Black Market and choosing Gold hides the Gold tab's own button and leaves
        // the other tabs' buttons.
        play.Do("click Black Market Button", "wait 1", "click Gold market Button");
        string screen = play.Show();
        Assert.Contains("panel Gold market Panel: PanelOn(Exchange)", screen);
        Assert.Contains("panel Treasure market Panel: PanelOff", screen);
        Assert.Contains("button Treasure market Button", screen);
        Assert.DoesNotContain("button Gold market Button", screen);

        // Back closes every market tab and the Store Panel together, even though the clicks come
        // with no wait.
        play.Do("click Diamond market Button", "click Back Button");
        screen = play.Show();
        Assert.Contains("panel Gold market Panel: PanelOff(Exchange)", screen);
        Assert.Contains("panel Diamond market Panel: PanelOff(Exchange)", screen);
        Assert.Contains("panel Store Panel: PanelOff", screen);
        Assert.Equal("Mainmenu Panel", Ui._CurrentPanelName);

        // Reopening the market starts again on the Treasure tab, not on the last tab used.
        screen = play.Do("wait 1", "click Black Market Button", "wait 1", "show");
        Assert.Contains("panel Treasure market Panel: PanelOn", screen);
        Assert.Contains("button Wooden Chest Button", screen);
        Assert.Contains("button Diamond market Button", screen);
        Assert.DoesNotContain("button Treasure market Button", screen);
    }

    [Fact]
    public void J4_MenuOpensOnTheCampaignAfterAStageIsUnlocked()
    {
        // Set before building Play directly, since Menu would reset it and also insist on landing
        // on Mainmenu.
        Campaign._StageUnlock = 4;
        using Play play = new Play("PlayerName", "Jack", "PlayerLevel", 3, "CurrentStage", 4);
        play.Do("click Start Button", "wait 1.5");
        Assert.Equal("Campaign Panel", Ui._CurrentPanelName);
        Assert.Contains("panel Campaign Panel: PanelOn", play.Show());
        // The unlock flag is consumed once the menu has opened on the campaign.
        Assert.Equal(0, Campaign._StageUnlock);
    }

    [Fact]
    public void J5_NewPlayerIsWalkedToTheFirstStage()
    {
        using Play play = Menu("PlayerName", "Jack", "PlayerLevel", 1, "CurrentStage", 1);
        // A level 1 player on stage 1 is guided to Campaign, and visiting Daily Login does not
        // move the hint away.
        Assert.Equal("Campaign Button", Focus());
        play.Do("click Daily Login Button", "wait 1");
        Assert.Equal("Campaign Button", Focus());
        play.Do("click Campaign Button", "wait 1");
        Assert.Equal("Stage Button 1", Focus());
        play.Do("click Stage Button 1", "wait 1");
        // The walkthrough then steps to Stage Button 1 and to Campaign Start Button.
        Assert.Equal("Campaign Start Button", Focus());
    }

    [Fact]
    public void J5_DailyRewardHintEndsWhenFollowed()
    {
        using Play play = Menu(Captain);
        // With today's reward unclaimed, the hint points at Daily Login; following it clears the
        // hint and stops its animator.
        Assert.Equal("Daily Login Button", Focus());
        play.Do("click Daily Login Button", "wait 1");
        Assert.Null(Focus());
        Assert.False(Find<Animator>("Focus Panel").enabled);
    }

    /// <summary>
    /// Claimed removes the daily hint so later hints can surface: stage 3 with one wooden chest
    /// points at the treasure screen, stage 6 with the same chest shows no hint, and stage 8 shows
    /// the survival hint at a 500 highscore but not at 900.
    /// </summary>
    [Theory]
    [InlineData(3, "WoodenChestOwned", 1, "Screen Treasure Button")]
    [InlineData(6, "WoodenChestOwned", 1, null)]
    [InlineData(8, "SurvivalHighscore", 500, "Survival Button")]
    [InlineData(8, "SurvivalHighscore", 900, null)]
    public void J5_LaterHintsFollowTheirOrder(int stage, string key, int value, string target)
    {
        using Play play = Menu(With(Claimed, new object[] { "PlayerName", "Jack", "PlayerLevel", 5, "CurrentStage", stage, key, value }));
        Assert.Equal(target, Focus());
    }

    [Fact]
    public void J6_BadgesLightForChestsRichesAndTodaysReward()
    {
        using Play play = Menu(With(Captain, new object[] { "BronzeChestOwned", 2, "PlayerGold", 700 }));
        string screen = play.Show();
        foreach (string badge in new[] { "Treasure", "Black Market", "Daily Login" })
            Assert.Contains("badge " + badge + " Notice Sign", screen);
        Assert.DoesNotContain("badge Mission Notice Sign", screen);
        screen = play.Do("click Daily Login Button", "wait 1", "click Daily Login Reward Button (1)", "click Reward Close Button", "wait 1.5", "show");
        Assert.DoesNotContain("badge Daily Login Notice Sign", screen);
        Assert.Contains("badge Treasure Notice Sign", screen);
    }

    /// <summary>
    /// Together with the 700-gold case above, these cases bracket the badge: 699 gold with 99
    /// diamonds stays dark, while 0 gold with 100 diamonds lights it.
    /// </summary>
    [Theory]
    [InlineData(699, 99, false)]
    [InlineData(0, 100, true)]
    public void J6_BlackMarketBadgeNeedsGoldOrDiamonds(int gold, int diamonds, bool lit)
    {
        using Play play = Menu(With(Captain, Claimed, new object[] { "PlayerGold", gold, "PlayerDiamond", diamonds }));
        string screen = play.Show();
        Assert.Equal(lit, screen.Contains("badge Black Market Notice Sign"));
        Assert.DoesNotContain("badge Treasure Notice Sign", screen);
        Assert.DoesNotContain("badge Daily Login Notice Sign", screen);
    }

    [Fact]
    public void J6_MissionBadgeLightsForAFinishedQuest()
    {
        using Play play = Menu(With(Captain, Claimed));
        // The mission badge is hidden by a clear colour rather than by deactivation.
        Assert.Equal(Color.clear, Find<Image>("Mission Notice Sign").color);
        // A large progress on the first quest marks it finished; Reload makes the menu read it,
        // turning the badge red and moving the hint to Mission.
        PlayerPrefs.SetInt("CurrentQuestProgress1", 100000);
        Reload();
        Assert.Equal(Color.red, Find<Image>("Mission Notice Sign").color);
        Assert.Equal("Mission Button", Focus());
    }

    [Fact]
    public void J7_ClaimTodaysReward()
    {
        using Play play = Menu(With(Captain, new object[] { "PlayerGold", 100 }));
        play.Do("click Daily Login Button", "wait 1", "click Daily Login Reward Button (1)", "wait 1");
        // 100 starting gold plus the 1500 of day one gives 1600, and day 1 is recorded as
        // received.
        Assert.Equal(1600, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(1, PlayerPrefs.GetInt("RecievedDate"));
        string screen = play.Show();
        Assert.Contains("text Item Name Text: GOLD", screen);
        Assert.Contains("text Item Quantity Text: 1500", screen);
        // The whole menu canvas fades to 0 while the reward panel is shown.
        Assert.Equal(0f, Find<CanvasGroup>("Canvas").alpha);

        play.Do("click Reward Close Button", "wait 1.5");
        // Closing destroys the spawned reward panel and brings the canvas back, with the new gold
        // shown.
        Assert.Null(GameObject.Find("Reward Panel(Clone)"));
        Assert.Equal(1f, Find<CanvasGroup>("Canvas").alpha);
        Assert.Contains("text Player Gold Text: 1600", play.Show());
    }

    [Fact]
    public void J7_OnlyTodaysDayCanBeClaimed()
    {
        using Play play = Menu(Captain);
        play.Do("click Daily Login Button", "wait 1");
        // The test expects Do to return this message rather than clicking a button that is not
        // interactable.
        Assert.Equal("Daily Login Reward Button (2) is not interactable", play.Do("click Daily Login Reward Button (2)"));
        play.Do("click Daily Login Reward Button (1)", "click Reward Close Button", "wait 1.5");
        Assert.Equal("Daily Login Reward Button (1) is not interactable", play.Do("click Daily Login Reward Button (1)"));
        // 1500 from a zero balance confirms that day 1 paid out only once.
        Assert.Equal(1500, PlayerPrefs.GetInt("PlayerGold"));
    }

    /// <summary>
    /// With the last play yesterday: (1,1) has day 1 claimed, so today is day 2; (2,1) leaves day 2
    /// unclaimed, so it stays day 2; (30,30) wraps to day 1.
    /// </summary>
    [Theory]
    [InlineData(1, 1, 2)]
    [InlineData(2, 1, 2)]
    [InlineData(30, 30, 1)]
    public void J7_TheCalendarAdvancesOnlyAfterAClaim(int current, int received, int today)
    {
        using Play play = Menu(With(Captain, new object[] { "PlayDate", Convert.ToString(DateTime.Now.AddDays(-1), CultureInfo.InvariantCulture),
            "CurrentRewardDate", current, "RecievedDate", received }));
        Assert.Equal(today, PlayerPrefs.GetInt("CurrentRewardDate"));
        Assert.True(Find<Button>("Daily Login Reward Button (" + today + ")").interactable);
        // A wrap to day 1 resets the received day to 0; otherwise it is kept.
        Assert.Equal(today == 1 ? 0 : received, PlayerPrefs.GetInt("RecievedDate"));
    }

    [Fact]
    public void J7_SecondDayGivesDiamonds()
    {
        using Play play = Menu(With(Captain, new object[] { "PlayDate", Convert.ToString(DateTime.Now.AddDays(-2), CultureInfo.InvariantCulture), "CurrentRewardDate", 1, "RecievedDate", 1 }));
        play.Do("click Daily Login Button", "wait 1", "click Daily Login Reward Button (2)", "wait 1");
        Assert.Equal(20, PlayerPrefs.GetInt("PlayerDiamond"));
        Assert.Contains("text Item Name Text: DIAMOND", play.Show());
    }

    [Fact]
    public void J8_GraphicsAndFramerateApplyAtTheNextScene()
    {
        using Play play = Menu(Captain);
        // 45 is the frame rate with nothing saved.
        Assert.Equal(45, Application.targetFrameRate);
        play.Do("click Setting Button", "wait 1", "click Fantastic Button", "click 60 FPS Button");
        // The choices are saved at once, but the running frame rate stays 45 until the scene loads
        // again.
        Assert.Equal(3, PlayerPrefs.GetInt("GraphicSetting"));
        Assert.Equal(60, PlayerPrefs.GetInt("TargetFramerate"));
        string screen = play.Show();
        // The chosen buttons are hidden while Performance stays offered.
        Assert.DoesNotContain("button Fantastic Button", screen);
        Assert.DoesNotContain("button 60 FPS Button", screen);
        Assert.Contains("button Performance Button", screen);
        Assert.Equal(45, Application.targetFrameRate);

        Reload();
        Assert.Equal(60, Application.targetFrameRate);
        // After reload, exactly one sea object is active, the one matching the saved quality.
        Assert.Equal(new[] { "Sea Fantastic" }, Engine.SceneObjects().Where(g => g.name.StartsWith("Sea ") && g.activeSelf).Select(g => g.name));
    }

    /// <summary>
    /// A saved 20 is applied as 30, and graphics levels 2 and 1 select Beautiful and Performance
    /// seas.
    /// </summary>
    [Theory]
    [InlineData(2, 20, 30, "Sea Beautiful")]
    [InlineData(1, 30, 30, "Sea Performance")]
    public void J8_SavedSettingsAreAppliedAtLoad(int graphic, int framerate, int applied, string sea)
    {
        using Play play = Menu(With(Captain, new object[] { "GraphicSetting", graphic, "TargetFramerate", framerate }));
        Assert.Equal(applied, Application.targetFrameRate);
        Assert.Equal(new[] { sea }, Engine.SceneObjects().Where(g => g.name.StartsWith("Sea ") && g.activeSelf).Select(g => g.name));
    }

    [Fact]
    public void J8_SoundAndMusicSwitches()
    {
        using Play play = Menu(Captain);
        // The menu music is expected to be playing by five seconds in.
        play.Do("wait 5");
        AudioSource music = Find<AudioSource>("BGM Source");
        Assert.True(music.isPlaying);
        Assert.Equal("menu theme", music.clip.name);

        play.Do("click Setting Button", "wait 1", "click Sound Switch Button", "click BGM Switch Button");
        string screen = play.Show();
        Assert.Contains("text Sound Status Text: SOUND OFF", screen);
        Assert.Contains("text BGM Status Text: BGM OFF", screen);
        // Both keys store 0 when off and 1 when on, despite the AudioMute name.
        Assert.Equal(0, PlayerPrefs.GetInt("AudioMute"));
        Assert.Equal(0, PlayerPrefs.GetInt("BGM"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0f, music.volume);

        play.Do("click Sound Switch Button", "click BGM Switch Button");
        Assert.Equal(1, PlayerPrefs.GetInt("AudioMute"));
        Assert.Equal(1, PlayerPrefs.GetInt("BGM"));
        Assert.Equal(1f, AudioListener.volume);
        // Switching music back on restores it to 0.3 volume, not to the listener's 1.
        Assert.Equal(0.3f, music.volume, 3);
    }

    [Fact]
    public void J8_MutedMusicStaysSilentAtTheNextSceneUntilUnmuted()
    {
        using Play play = Menu(With(Captain, new object[] { "BGM", 0, "AudioMute", 0 }));
        play.Do("wait 6");
        AudioSource music = Find<AudioSource>("BGM Source");
        Assert.False(music.isPlaying);
        Assert.Equal(0f, AudioListener.volume);
        string screen = play.Do("click Setting Button", "wait 1", "show");
        Assert.Contains("text Sound Status Text: SOUND OFF", screen);
        Assert.Contains("text BGM Status Text: BGM OFF", screen);

        // Turning music on starts the menu theme that was never started, at 0.3 volume.
        play.Do("click BGM Switch Button", "wait 1");
        Assert.True(music.isPlaying);
        Assert.Equal("menu theme", music.clip.name);
        Assert.Equal(0.3f, music.volume, 3);
    }
}

/*
 * Drives the main menu through a Play session that starts at the title scene, clicks named
 * buttons, waits in simulated seconds, and reads back the shown screen text and the PlayerPrefs
 * store. Every test seeds its save through Menu, which puts Captain's keys ahead of the test's own
 * pairs and checks that the Mainmenu scene was reached. MenuInThai runs the same steps under the
 * th-TH culture and puts the old culture back afterwards. The tests cover the shipyard, black
 * market, daily quests, campaign and bounty cards, survival panel, JSON save round trips, and the
 * leaderboard's cheat and reset buttons.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu's panels, jobs J9-J16, played from the title.</summary>
public class MainmenuPanelsTests
{
    /// <summary>
    /// Read once, in the invariant culture, so it is written month and day first with a Gregorian
    /// year. J11_ANewDayRollsFreshQuests compares only its first five characters, the month and
    /// day.
    /// </summary>
    private static readonly string Today = Convert.ToString(DateTime.Now, CultureInfo.InvariantCulture);

    /// <summary>A saved captain; today's daily reward and quests are already rolled (slot 1 levels a ship, slot 2 buys a chest).</summary>
    private static readonly object[] Captain = { "PlayerName", "Jack", "PlayerLevel", 3, "CurrentStage", 3,
        "PlayDate", Today, "CurrentRewardDate", 1, "RecievedDate", 1, "LastActiveDate", Today,
        "CurrentQuestType0", 0, "CurrentQuestType1", 9, "CurrentQuestType2", 17, "CurrentQuestType3", 1 };

    /// <summary>From the title into the menu; the game's mode flags are those of a fresh launch unless a test says otherwise.</summary>
    private static Play Menu(params object[] saved)
    {
        // These fields are static, so a value left by an earlier test would carry into this one.
        // They are cleared before the title loads.
        Campaign._StageUnlock = 0;
        GameController._CampaignMode = GameController._SurvivalMode = GameController._WantedMode = false;
        // Captain's pairs come first and the test's after them, so a key given in both takes the
        // test's value. J11_ANewDayRollsFreshQuests relies on this to override LastActiveDate with
        // yesterday.
        Play play = new Play(Captain.Concat(saved).ToArray());
        // Start leaves the title. The two waits, 3.5 seconds in all, cover the move into Mainmenu,
        // which is checked before any test step runs.
        play.Do("click Start Button", "wait 1.5", "wait 2");
        Assert.Equal("Mainmenu", Engine.SceneName);
        return play;
    }

    /// <summary>
    /// Used only for objects a test expects to exist. Where absence is the point, as with the
    /// danger panel, GameObject.Find is asserted false directly.
    /// </summary>
    private static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    /// <summary>The menu after the device region changed to Thai (Buddhist calendar) since Captain's dates were saved.</summary>
    private static void MenuInThai(Action<Play> steps, params object[] saved)
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // th-TH formats dates with the Buddhist calendar, whose years run 543 above the Gregorian
        // ones in Captain's strings. The tests expect today's saved state to be kept anyway.
        CultureInfo.CurrentCulture = new CultureInfo("th-TH");
        try
        {
            using Play play = Menu(saved);
            // play is disposed when the try block ends, still under th-TH, and only then does
            // finally restore the old culture. Errors logged while Thai is active are therefore
            // counted by the check below.
            steps(play);
            Assert.Empty(Engine.Errors);
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void J9_BrowseSelectAndLevelUpAShip()
    {
        using Play play = Menu("ShipLevel102", 2, "ShipParttier1", 10, "PlayerGold", 150);
        // Set after Menu, so the title and menu loaded with the flag off. The quest progress
        // checked below counts only in campaign or bounty mode, as
        // J11_MenuProgressCountsOnlyAfterACampaignOrBountyStage shows.
        GameController._CampaignMode = true;
        play.Do("click Shipyard Button", "wait 1");
        // From ship 101, Next moves to ship 102. It is owned at level 2 but not in use, so its
        // button reads USE until Select Ship makes it the ship in use.
        string screen = play.Do("click Next Ship Button", "show");
        Assert.Contains("text Ship Name Text: SHIP 102", screen);
        Assert.Contains("text Ship Level Text: 2", screen);
        Assert.Contains("text Select Text: USE", screen);
        Assert.Contains("text Select Text: USING", play.Do("click Select Ship Button", "show"));
        Assert.Equal(102, PlayerPrefs.GetInt("ShipInUse"));

        // Back to ship 101. The level-up costs 10 parts and 100 gold, so ShipParttier1 goes from
        // 10 to 0, gold from 150 to 50, and the ship reaches level 2.
        screen = play.Do("click Previous Ship Button", "click Level Up Button", "show");
        Assert.Equal(2, PlayerPrefs.GetInt("ShipLevel101"));
        Assert.Equal(0, PlayerPrefs.GetInt("ShipParttier1"));
        Assert.Equal(50, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Contains("text Ship Level Text: 2", screen);
        Assert.Contains("text Player Gold Text: 50", screen);
        Assert.Contains("text Level Up Ship Name Text: SHIP 101", screen);
        Assert.Contains("text Level Up Level Text: 2", screen);
        Assert.Contains("text Level Up Attack Text: 60.5", screen);
        Assert.Contains("text Level Up Health Text: 242", screen);
        // Captain's quest slot 1 has type 9, so this level-up raises CurrentQuestProgress1 to 1
        // and shows the SHIPWRIGHT alert. That happens only because campaign mode was set above.
        Assert.Contains("text Quest Alert Name Text: SHIPWRIGHT", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentQuestProgress1"));

        // The parts line is read after a further three-second wait, when it must show the 0 parts
        // left.
        Assert.Contains("text Level Up Parts Text: 0", play.Do("wait 3", "show"));
        // Closing the panel and waiting a second removes the level-up panel from the shown screen.
        Assert.DoesNotContain("Level Up Ship Name Text", play.Do("click Level Up Close Button", "wait 1", "show"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Each of the first two rows is one short of the level-1 cost of 10 parts and 100 gold. The
    /// third row asks for a level-up at level 50 with plenty of both. Every row expects its refusal
    /// text and no change to level, parts or gold.
    /// </summary>
    [Theory]
    [InlineData(1, 9, 5000, "NOT ENOUGH SHIP PARTS")]
    [InlineData(1, 10, 99, "NOT ENOUGH GOLD")]
    [InlineData(50, 1000, 50000, "THIS SHIP REACHED THE MAXIMUM LEVEL")]
    public void J9_LevelUpIsRefusedWithoutPartsOrGoldOrAtLevel50(int level, int parts, int gold, string refusal)
    {
        using Play play = Menu("ShipLevel101", level, "ShipParttier1", parts, "PlayerGold", gold);
        string screen = play.Do("click Shipyard Button", "wait 1", "click Level Up Button", "wait 1", "show");
        Assert.Contains("text Not Enough Text: " + refusal, screen);
        Assert.Equal(level, PlayerPrefs.GetInt("ShipLevel101"));
        Assert.Equal(parts, PlayerPrefs.GetInt("ShipParttier1"));
        Assert.Equal(gold, PlayerPrefs.GetInt("PlayerGold"));
        // After a refusal, no object carrying a ShipLevelUpPanel may be left in the scene.
        Assert.DoesNotContain(Engine.SceneObjects(), o => o.GetComponent<ShipLevelUpPanel>() != null);
    }

    /// <summary>
    /// Ship 102 is in use. At level 5 the ability panel shows (alpha 1) with HP +25%; at level 2 it
    /// stays hidden with empty text. Parts and gold are ample, so neither refusal gets in the way.
    /// </summary>
    [Theory]
    [InlineData(5, 1f, "HP +25%")]
    [InlineData(2, 0f, "")]
    public void J9_LevelUpPanelNamesTheAbilityOfTheShipInItsSlot(int level, float shown, string ability)
    {
        using Play play = Menu("ShipInUse", 102, "ShipLevel102", level, "ShipParttier1", 50, "PlayerGold", 1000);
        play.Do("click Shipyard Button", "wait 1", "click Level Up Button");
        // Read straight after the click, with no wait.
        Assert.Equal(shown, Find<CanvasGroup>("Ability Unlock Panel").alpha);
        Assert.Equal(ability, Find<Text>("Ability Unlock Text").text);
    }

    [Fact]
    public void J9_OnlyOwnedShipsAreBrowsedFromTheShipInUse()
    {
        using Play play = Menu("ShipInUse", 203, "ShipLevel203", 4, "ShipLevel105", 1, "ShipLevel102", 0);
        play.Do("click Shipyard Button", "wait 1");
        Shipyard shipyard = Find<Shipyard>("Parent Ship");
        // Skip(1) leaves out the first entry of _ShipModelOwned. The rest must start with the ship
        // in use, 203, followed by owned ships 101 and 105. Ship 102 is missing because level 0
        // counts as not owned.
        Assert.Equal(new[] { 203, 101, 105 }, shipyard._ShipModelOwned.Skip(1).Select(s => s.GetComponent<ShipData>()._ShipNumber));
        Assert.Contains("text Ship Name Text: SHIP 203", play.Show());
        // At the first browsed ship, Previous is refused.
        Assert.Contains("is not interactable", play.Do("click Previous Ship Button"));
        // Two Next clicks reach the last owned ship, 105. The third click is refused, and the
        // returned output of the whole sequence carries that refusal.
        Assert.Contains("is not interactable", play.Do("click Next Ship Button", "click Next Ship Button", "click Next Ship Button"));
        Assert.Contains("text Ship Name Text: SHIP 105", play.Show());
        // The current ship is parented under the Ship Model child of the third Ship Position
        // object.
        Assert.Same(GameObject.Find("Ship Position (3)").transform.Find("Ship Model"), shipyard._CurrentShip.transform.parent);
    }

    [Fact]
    public void J9_AnUnownedShipInUseIsBoughtNotLevelledUp()
    {
        using Play play = Menu("ShipInUse", 102, "RelicCollected", 4, "ShipParttier1", 20, "PlayerGold", 5000);
        play.Do("click Shipyard Button", "wait 1");
        // Ship 102 has no saved level, so it is in use without being owned, and the level-up
        // button is refused.
        Assert.Contains("is not interactable", play.Do("click Level Up Button"));
        Assert.Equal(0, PlayerPrefs.GetInt("ShipLevel102"));

        // Buying with gold costs 2000 (5000 to 3000), leaves the 20 parts alone and sets the ship
        // to level 1.
        string screen = play.Do("click Buy Gold Button", "wait 1", "show");
        Assert.Equal(1, PlayerPrefs.GetInt("ShipLevel102"));
        Assert.Equal(3000, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(20, PlayerPrefs.GetInt("ShipParttier1"));
        // The expected item name includes its trailing space.
        Assert.Contains("text Item Name Text: SHIP 102 ", screen);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J10_BuyAChestWithGold()
    {
        using Play play = Menu("PlayerGold", 700);
        GameController._CampaignMode = true;
        // The wooden chest costs 500 gold here, taking gold from 700 to 200.
        string screen = play.Do("click Black Market Button", "wait 1", "click Wooden Chest Button", "wait 0.5", "show");
        Assert.Equal(1, PlayerPrefs.GetInt("WoodenChestOwned"));
        Assert.Equal(200, PlayerPrefs.GetInt("PlayerGold"));
        // Captain's slot 2 is the chest-buying quest, and the campaign mode set above lets the
        // purchase count toward it.
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentQuestProgress2"));
        Assert.Contains("text Item Name Text: WOODEN CHEST", screen);
        Assert.Contains("text Player Gold Text: 200", screen);
        // The store panel is off while the reward shows, and it is back on 1.5 seconds after the
        // reward closes.
        Assert.Contains("panel Store Panel: PanelOff", screen);
        Assert.Contains("panel Store Panel: PanelOn", play.Do("click Reward Close Button", "wait 1.5", "show"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// With 200 gold and 100 diamonds, neither chest is affordable. Each row gives the expected
    /// alert head and description, and nothing may be spent or granted.
    /// </summary>
    [Theory]
    [InlineData("Bronze Chest Button", "NOT ENOUGH GOLD", "you need 1300 Gold")]
    [InlineData("Black Chest Button", "NOT ENOUGH DIAMOND", "you need 200 Diamond")]
    public void J10_ShortOfGoldOrDiamondsShowsTheAlert(string item, string head, string shortfall)
    {
        using Play play = Menu("PlayerGold", 200, "PlayerDiamond", 100);
        string screen = play.Do("click Black Market Button", "wait 1", "click " + item, "wait 1", "show");
        Assert.Contains("text Alert Head Text: " + head, screen);
        Assert.Contains("text Alert Description Text: " + shortfall, screen);
        Assert.Equal(200, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerDiamond"));
        Assert.Equal(0, PlayerPrefs.GetInt("BronzeChestOwned") + PlayerPrefs.GetInt("BlackChestOwned"));
    }

    [Fact]
    public void J10_DiamondPricedPackSpendsDiamonds()
    {
        using Play play = Menu("PlayerGold", 0, "PlayerDiamond", 15);
        // The gold market tab is opened first. The gold pack trades 10 diamonds for 1000 gold:
        // diamonds go from 15 to 5 and gold from 0 to 1000.
        play.Do("click Black Market Button", "wait 1", "click Gold market Button", "click Gold Pack Button", "wait 0.5");
        Assert.Equal(1000, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(5, PlayerPrefs.GetInt("PlayerDiamond"));
        // A gold pack is not a chest and no mode flag is set, so quest slot 2 stays at 0.
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentQuestProgress2"));
    }

    [Fact]
    public void J11_QuestProgressShowsAndAFinishedQuestIsClaimedOnce()
    {
        using Play play = Menu("ShipParttier1", 10, "PlayerGold", 100);
        GameController._CampaignMode = true;
        // One level-up in campaign mode meets slot 1's target of one. Gold goes from 100 to 0,
        // since the level-up costs 100.
        play.Do("click Shipyard Button", "wait 1", "click Level Up Button", "click Level Up Close Button", "click Back Button", "wait 1");
        string screen = play.Do("click Mission Button", "wait 1", "show");
        Assert.Contains("text Quest Description Text (1): Level up a ship 1/1", screen);
        Assert.Contains("text Quest Reward Text (1): 3500 Gold", screen);
        // Slot 2 (buy a chest) is untouched at 0/1, while finished slot 1 offers its receive
        // button.
        Assert.Contains("text Quest Completed Text (2): 0/1", screen);
        Assert.Contains("button Quest Receive Button (1)", screen);

        screen = play.Do("click Quest Receive Button (1)", "wait 0.5", "show");
        // Claiming adds the 3500 reward to the 0 gold left after the level-up.
        Assert.Equal(3500, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentQuestCompleted1"));
        // Finishing a daily quest also counts toward slot 0's quest of completing daily quests,
        // which shows as 1/3 below.
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentQuestProgress0"));
        Assert.Contains("text Item Quantity Text: 3500", screen);
        // Once the reward closes, the receive button is no longer interactable, and gold stays at
        // 3500.
        Assert.Contains("is not interactable", play.Do("click Reward Close Button", "wait 1.5", "click Quest Receive Button (1)"));
        Assert.Equal(3500, PlayerPrefs.GetInt("PlayerGold"));
        screen = play.Show();
        Assert.Contains("Quest Receive Button (1)/Quest Receive Text: RECEIVED", screen);
        Assert.Contains("text Quest Description Text (0): Complete the daily quests 1/3", screen);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J11_ANewDayRollsFreshQuests()
    {
        using Play play = Menu("LastActiveDate", Convert.ToString(DateTime.Now.AddDays(-1), CultureInfo.InvariantCulture),
            "CurrentQuestProgress1", 1, "CurrentQuestCompleted1", 1);
        // Entering the menu on a new day stamps LastActiveDate afresh. Only the month-and-day
        // prefix is compared, so the clock part cannot fail the check.
        Assert.Equal(Today.Substring(0, 5), PlayerPrefs.GetString("LastActiveDate").Substring(0, 5));
        // On a reroll, slot 0 keeps type 0. Slots 1 to 3 get types from 1 to 17, with progress and
        // completion cleared.
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentQuestType0"));
        for (int i = 1; i < 4; i++)
        {
            Assert.InRange(PlayerPrefs.GetInt("CurrentQuestType" + i), 1, 17);
            Assert.Equal(0, PlayerPrefs.GetInt("CurrentQuestProgress" + i));
            Assert.Equal(0, PlayerPrefs.GetInt("CurrentQuestCompleted" + i));
        }
        int type = PlayerPrefs.GetInt("CurrentQuestType1");
        // The mission panel shows slot 1's description, taken from QuestDatabase._QuestDescription
        // indexed by the rolled type.
        Assert.Contains("text Quest Description Text (1): " + Find<QuestDatabase>("Quest Alert Panel")._QuestDescription[type], play.Do("click Mission Button", "show"));
    }

    [Fact]
    public void J11_TodaysQuestsSurviveARegionChange()
    {
        MenuInThai(play =>
        {
            // Under th-TH, the saved Gregorian dates still count as today. Slot 1 keeps type 9 and
            // its progress of 1 instead of being rerolled.
            Assert.Equal(9, PlayerPrefs.GetInt("CurrentQuestType1"));
            Assert.Equal(1, PlayerPrefs.GetInt("CurrentQuestProgress1"));
            Assert.Contains("text Quest Description Text (1): Level up a ship 1/1", play.Do("click Mission Button", "wait 1", "show"));
        }, "CurrentQuestProgress1", 1);
    }

    [Fact]
    public void J11_MenuProgressCountsOnlyAfterACampaignOrBountyStage()
    {
        using Play play = Menu("SurvivalMissionType1", 9);
        // CheckQuestType is called directly instead of playing a stage, with the static mode flags
        // flipped between calls.
        QuestEvent quests = Find<QuestEvent>("Canvas");
        // With no mode flag set, no daily progress is counted.
        quests.CheckQuestType(9, 1);
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentQuestProgress1"));
        GameController._SurvivalMode = true;
        // Survival mode counts toward survival mission slot 1, which has type 9, but not toward
        // the daily quest.
        quests.CheckQuestType(9, 1);
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentQuestProgress1"));
        Assert.Equal(1, PlayerPrefs.GetInt("SurvivalMissionProgress1"));
        GameController._SurvivalMode = false;
        GameController._WantedMode = true;
        // Bounty mode counts toward the daily quest, and the amount passed, 2, is added in one
        // call.
        quests.CheckQuestType(9, 2);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentQuestProgress1"));
    }

    [Fact]
    public void J12_OpenAStageCardAndStartTheStage()
    {
        using Play play = Menu("ScoreStage2", 9000, "Relic5", 1, "DangerStage3", 2);
        string screen = play.Do("click Campaign Button", "wait 1", "click Stage Button 2", "wait 1", "show");
        Assert.Contains("text Stage Name Text: STAGE 2", screen);
        Assert.Contains("text Stage Highscore Text: 9000", screen);
        Assert.Contains("text Danger Stage Text: DANGER", screen);
        // A score of 9000 lies between the 8500 row (two stars) and the 10500 row (three stars) of
        // J12_StarsFollowTheStageReferenceScore. So stars 1 and 2 are yellow and star 3 is gray.
        Assert.Equal(new[] { Color.yellow, Color.yellow, Color.gray }, Enumerable.Range(1, 3).Select(i => Find<Image>("Star Sign (" + i + ")").color));
        // With Relic5 saved, only the second relic sign is white.
        Assert.Equal(new[] { Color.black, Color.white, Color.black }, Enumerable.Range(1, 3).Select(i => Find<Image>("Relic Sign (" + i + ")").color));
        // Opening stage 2's card scrolls the map content to x = -600.
        Assert.Equal(new Vector3(-600f, 0f, 0f), GameObject.Find("Map Content").transform.localPosition);
        Assert.Empty(Engine.Errors);

        // Starting loads Map002 and records stage 2 with PlayingMode 1. Bounty and survival starts
        // record 3 and 2 instead.
        Assert.Equal("Map002", play.SceneAfter("click Campaign Start Button", "wait 1.5"));
        Assert.Equal(2, PlayerPrefs.GetInt("PlayingStage"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayingMode"));
    }

    /// <summary>
    /// Four scores with the expected count of yellow stars, from none at 0 up to all three at
    /// 10500.
    /// </summary>
    [Theory]
    [InlineData(0, 0)]
    [InlineData(6600, 1)]
    [InlineData(8500, 2)]
    [InlineData(10500, 3)]
    public void J12_StarsFollowTheStageReferenceScore(int score, int stars)
    {
        using Play play = Menu("ScoreStage2", score);
        play.Do("click Campaign Button", "wait 1", "click Stage Button 2", "wait 0.5");
        Assert.Equal(stars, Enumerable.Range(1, 3).Count(i => Find<Image>("Star Sign (" + i + ")").color == Color.yellow));
        // No DangerStage key is saved for stage 2, so the danger panel must not be found. A
        // missing object converts to false.
        Assert.False(GameObject.Find("Danger Stage Panel"));
    }

    [Fact]
    public void J12_LockedStagesAndTheBackButtonClosesTheCard()
    {
        using Play play = Menu();
        play.Do("click Campaign Button", "wait 1");
        // Captain's CurrentStage of 3 opens stages up to 3, so stage 4 is refused.
        Assert.Contains("is not interactable", play.Do("click Stage Button 4"));
        play.Do("click Stage Button 3", "wait 0.5", "click Back Button", "wait 0.5");
        // Back hides the stage card (alpha 0) but leaves the current panel on the campaign map.
        Assert.Equal(0f, Find<CanvasGroup>("Stage Info Panel").alpha);
        Assert.Equal("Campaign Panel", Find<UI>("Canvas")._CurrentPanelName);
    }

    [Fact]
    public void J13_BountyCardStartsInWantedMode()
    {
        using Play play = Menu("Wanted2", 40);
        // A saved Wanted2 of 40 shows as 40% and as a bar fill of 0.4, which is compared to four
        // decimals.
        string screen = play.Do("click Campaign Button", "wait 1", "click Wanted Button 2", "wait 1", "show");
        Assert.Contains("text Wanted Head Text: WANTED 2", screen);
        Assert.Contains("text Wanted Progress Text: 40%", screen);
        Assert.Contains("text Wanted Gold Text: x1600", screen);
        Assert.Contains("text Wanted Token Text: x6", screen);
        Assert.Equal(0.4f, Find<Image>("Wanted Progress Bar").fillAmount, 4);

        // A bounty start loads stage 2's map and records PlayingMode 3.
        Assert.Equal("Map002", play.SceneAfter("click Wanted Start Button", "wait 1.5"));
        Assert.Equal(2, PlayerPrefs.GetInt("PlayingStage"));
        Assert.Equal(3, PlayerPrefs.GetInt("PlayingMode"));
    }

    [Fact]
    public void J13_AFinishedBountyIsRefusedButOthersStillStart()
    {
        using Play play = Menu("Wanted1", 100, "Wanted2", 40);
        play.Do("click Campaign Button", "wait 1", "click Wanted Button 1", "wait 1");
        // Wanted1 is at 100, so it is finished: its start button is refused and no bounty mode is
        // recorded.
        Assert.Contains("is not interactable", play.Do("click Wanted Start Button"));
        Assert.NotEqual(3, PlayerPrefs.GetInt("PlayingMode"));
        play.Do("click Back Button", "wait 1", "click Wanted Button 2", "wait 1");
        // An unfinished bounty still lists its start as a clickable button.
        Assert.Contains("button Wanted Start Button", play.Show());
    }

    [Fact]
    public void J14_ContinueASurvivalRun()
    {
        using Play play = Menu("CurrentStage", 7, "SurvivalHighscore", 1234, "SurvivalWaveCleared", 3, "SurvivalScore", 500,
            "SurvivalEntry", 1, "SurvivalMaxEntry", 3, "SurvivalEntryLastActiveDate", Today);
        // CurrentStage 7 opens survival, while the next test refuses 6. The saved wave 3 and score
        // 500 show as a run to continue.
        string screen = play.Do("click Survival Button", "wait 1", "show");
        Assert.Contains("panel Survival Panel: PanelOn", screen);
        Assert.Contains("text Survival Start Text: CONTINUE", screen);
        Assert.Contains("text Last Save Text: LAST SAVE / WAVE: 3 SCORE: 500", screen);
        Assert.Contains("text Survival Highscore Text: 1234", screen);
        Assert.Contains("text Entry Text: 1/3", screen);
        Assert.Contains("text Mission Name Text (3): ", screen);
        // Powerup 2 is priced 800, the amount refunded in
        // J14_PowerupsAreBoughtRefundedAndRefundedOnTheNextVisit.
        Assert.Contains("text Powerup Price Text (2): 800", screen);
        Assert.Empty(Engine.Errors);

        // Starting uses one entry (1 to 0) and records PlayingMode 2. Only the Map0 prefix of the
        // loaded scene is checked.
        Assert.StartsWith("Map0", play.SceneAfter("click Survival Start Button", "wait 1.5"));
        Assert.Equal(0, PlayerPrefs.GetInt("SurvivalEntry"));
        Assert.Equal(2, PlayerPrefs.GetInt("PlayingMode"));
    }

    [Fact]
    public void J14_LockedBelowStage7AndAFinishedRunStartsAnew()
    {
        // A separate session for the locked case, disposed before the second Menu call starts a
        // new one.
        using (Play locked = Menu("CurrentStage", 6))
        {
            Assert.Contains("is not interactable", locked.Do("click Survival Button"));
            Assert.Contains("text Survival Lock Label: UNLOCK AT STAGE 7", locked.Show());
        }
        using Play play = Menu("CurrentStage", 7, "SurvivalEnd", 1, "SurvivalWaveCleared", 5, "SurvivalScore", 900);
        string screen = play.Do("click Survival Button", "wait 1", "show");
        Assert.Contains("text Survival Start Text: START", screen);
        Assert.Contains("text Last Save Text: NEW ADVENTURE", screen);
        Assert.DoesNotContain("Survival Lock Label", screen);
        Assert.Equal(0, PlayerPrefs.GetInt("SurvivalEnd"));
        Assert.Equal(0, PlayerPrefs.GetInt("SurvivalWaveCleared") + PlayerPrefs.GetInt("SurvivalScore"));
    }

    [Fact]
    public void J14_AFinishedMissionIsClaimedOnce()
    {
        // Three missions of types 1 to 3, none received yet. Only slot 1 has progress, 40, which
        // meets its target of 40.
        object[] missions = Enumerable.Range(1, 3).SelectMany(i => new object[] { "SurvivalMissionType" + i, i,
            "SurvivalMissionProgress" + i, i == 1 ? 40 : 0, "SurvivalMissionReceived" + i, 0 }).ToArray();
        using Play play = Menu(missions.Concat(new object[] { "CurrentStage", 7, "PlayerGold", 100, "SurvivalMissionLastActiveDate", Today }).ToArray());
        string screen = play.Do("click Survival Button", "wait 1", "show");
        Assert.Contains("text Mission Progress Text (1): 40/40", screen);
        Assert.Contains("button Mission Receive Button (1)", screen);
        // Slot 2 has no progress, so it offers no receive button.
        Assert.DoesNotContain("button Mission Receive Button (2)", screen);

        Assert.Contains("text Item Quantity Text: 2000", play.Do("click Mission Receive Button (1)", "wait 0.5", "show"));
        // The mission reward is 2000 gold, taking gold from 100 to 2100.
        Assert.Equal(2100, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(1, PlayerPrefs.GetInt("SurvivalMissionReceived1"));
        // Once claimed, a second receive is refused, and the progress text reads COMPLETED instead
        // of a count.
        Assert.Contains("is not interactable", play.Do("click Reward Close Button", "wait 1.5", "click Mission Receive Button (1)"));
        Assert.Contains("text Mission Progress Text (1): COMPLETED", play.Show());
        Assert.Equal(2100, PlayerPrefs.GetInt("PlayerGold"));
    }

    [Fact]
    public void J14_PowerupsAreBoughtRefundedAndRefundedOnTheNextVisit()
    {
        using Play play = Menu("CurrentStage", 7, "PlayerGold", 600, "PowerupSelected2", 1);
        // Powerup 2 is saved as selected and gold is 600. Choosing powerup 1 refunds powerup 2's
        // 800 and charges powerup 1's 500, so 600 + 800 - 500 = 900, and powerup 1's price text
        // becomes USE.
        Assert.Contains("text Powerup Price Text (1): USE", play.Do("click Survival Button", "wait 1", "click Powerup Button (1)", "show"));
        Assert.Equal(900, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(0, PlayerPrefs.GetInt("PowerupSelected2"));
        Assert.Equal(1, PlayerPrefs.GetInt("PowerupSelected1"));

        // Powerup 3 costs 1200, more than the 900 left, so nothing is bought and its price still
        // shows.
        Assert.Contains("text Powerup Price Text (3): 1200", play.Do("click Powerup Button (3)", "show"));
        Assert.Equal(900, PlayerPrefs.GetInt("PlayerGold"));
        // Clicking the selected powerup 1 again deselects it and returns its 500, taking gold from
        // 900 to 1400.
        Assert.Contains("text Powerup Price Text (1): 500", play.Do("click Powerup Button (1)", "show"));
        Assert.Equal(1400, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(0, PlayerPrefs.GetInt("PowerupSelected1"));
    }

    [Fact]
    public void J14_NoRunStartsWithoutAnEntryAndEntriesAreRefilled()
    {
        using Play play = Menu("CurrentStage", 7, "SurvivalEntry", 0, "SurvivalMaxEntry", 3, "SurvivalEntryLastActiveDate", Today);
        // With no entry left, Survival Start does not leave Mainmenu and uses nothing.
        Assert.Equal("Mainmenu", play.SceneAfter("click Survival Button", "wait 1", "click Survival Start Button", "wait 1.5"));
        Assert.Equal(0, PlayerPrefs.GetInt("SurvivalEntry"));
        Assert.Contains("text Entry Text: 0/3", play.Show());

        // Add Entry opens the refill panel. Refilling sets entries to the maximum of 3 and closes
        // the panel.
        Assert.Contains("panel Refill Entry Panel: PanelOn", play.Do("click Add Entry Button", "show"));
        string screen = play.Do("click Refill Entry Button", "show");
        Assert.Equal(3, PlayerPrefs.GetInt("SurvivalEntry"));
        Assert.Contains("text Entry Text: 3/3", screen);
        Assert.Contains("panel Refill Entry Panel: PanelOff", screen);

        // The entries are emptied and the refill date is set two days back, so the next visit
        // falls on a later day.
        PlayerPrefs.SetInt("SurvivalEntry", 0);
        PlayerPrefs.SetString("SurvivalEntryLastActiveDate", Convert.ToString(DateTime.Now.AddDays(-2), CultureInfo.InvariantCulture));
        play.Do("click Back Button", "wait 1", "click Survival Button", "wait 1");
        // Reopening the survival panel on that later day refills the entries to 3.
        Assert.Equal(3, PlayerPrefs.GetInt("SurvivalEntry"));
    }

    [Fact]
    public void J14_TodaysEntriesSurviveARegionChange()
    {
        // Under th-TH, entries used up today are not refilled and still read 0/3.
        MenuInThai(play =>
        {
            Assert.Contains("text Entry Text: 0/3", play.Do("click Survival Button", "wait 1", "show"));
            Assert.Equal(0, PlayerPrefs.GetInt("SurvivalEntry"));
        }, "CurrentStage", 7, "SurvivalEntry", 0, "SurvivalMaxEntry", 3, "SurvivalEntryLastActiveDate", Today);
    }

    [Fact]
    public void J15_ProgressRoundTripsThroughJson()
    {
        using Play play = Menu("PlayerGold", 4321, "PlayerDiamond", 65, "ShipLevel205", 7, "Relic10", 1, "ScoreStage3", 9999);
        // Exporting also stores the same JSON under AllPlayerData.
        string json = PlayerDataEncoding.Instance.GetJsonFromPlayerData();
        Assert.Equal(json, PlayerPrefs.GetString("AllPlayerData"));
        // GetSampleDataFromJson gives four ints; with this save they are 0, 3, 4321 and 65.
        Assert.Equal(new[] { 0, 3, 4321, 65 }, PlayerDataEncoding.Instance.GetSampleDataFromJson(json));

        // Every key to be restored is overwritten with 1 and the name is changed. Values read back
        // after the restore can therefore only come from the JSON.
        foreach (string key in new[] { "PlayerGold", "PlayerDiamond", "ShipLevel205", "Relic10", "ScoreStage3", "CurrentQuestType1" }) PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.SetString("PlayerName", "Someone");
        PlayerDataEncoding.Instance.GetPlayerDataFromJson(json);
        // Half a second after the restore, the scene must still be Mainmenu.
        play.Do("wait 0.5");
        Assert.Equal("Mainmenu", Engine.SceneName);
        Assert.Equal("Jack", PlayerPrefs.GetString("PlayerName"));
        // CurrentQuestType1 comes back as Captain's 9.
        Assert.Equal(new[] { 4321, 65, 7, 1, 9999, 9 },
            new[] { "PlayerGold", "PlayerDiamond", "ShipLevel205", "Relic10", "ScoreStage3", "CurrentQuestType1" }.Select(k => PlayerPrefs.GetInt(k)));
        // The gold text shows the restored 4321 after a further two seconds.
        Assert.Contains("text Player Gold Text: 4321", play.Do("wait 2", "show"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J15_JsonWithFewerStageScoresIsRestored()
    {
        using Play play = Menu("PlayerGold", 4321, "ScoreStage1", 5000, "ScoreStage3", 9999);
        PlayerInfo[] data = JsonHelper.FromJson<PlayerInfo>(PlayerDataEncoding.Instance.GetJsonFromPlayerData());
        // The JSON keeps only two stage scores. Index 1 restores ScoreStage1 to 5000, and a stage
        // with no entry, such as 3, comes back as 0.
        data[0].ScoreStage = new[] { 0, 5000 };
        PlayerPrefs.SetInt("PlayerGold", 1);
        // RecievedDate is set to 5 here and comes back from the JSON as Captain's 1.
        PlayerPrefs.SetInt("RecievedDate", 5);
        PlayerDataEncoding.Instance.GetPlayerDataFromJson(JsonHelper.ToJson(data));
        play.Do("wait 0.5");
        Assert.Equal(new[] { 4321, 5000, 0, 1 }, new[] { "PlayerGold", "ScoreStage1", "ScoreStage3", "RecievedDate" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J16_LeaderboardCheatAndReset()
    {
        using Play play = Menu("ScoreStage1", 5000, "ScoreStage16", 7000);
        play.Do("click Leaderboard Button");
        // Opening the leaderboard sums the stage scores into TotalScore: 5000 + 7000 = 12000.
        Assert.Equal(12000, PlayerPrefs.GetInt("TotalScore"));

        // The cheat sets level 100, stage 16 and ship 308 at level 50, and the scene stays
        // Mainmenu.
        play.Do("click Cheat Button", "wait 0.5");
        Assert.Equal("Mainmenu", Engine.SceneName);
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerLevel"));
        Assert.Equal(16, PlayerPrefs.GetInt("CurrentStage"));
        Assert.Equal(50, PlayerPrefs.GetInt("ShipLevel308"));
        // After the cheat, the shipyard opens on a ship shown at level 50.
        Assert.Contains("text Ship Level Text: 50", play.Do("wait 2", "click Shipyard Button", "show"));

        play.Do("wait 2", "click Reset Data Button");
        // After the reset, exactly these ten keys remain, listed in the ordinal order that
        // PlayerPrefs.All sorts by. Level is back to 1 and gold to 0.
        Assert.Equal(new[] { "CurrentStage", "PlayerDiamond", "PlayerExperience", "PlayerGold", "PlayerLevel", "PlayerName",
            "PlayingStage", "RelicCollected", "ShipInUse", "ShipLevel101" }, PlayerPrefs.All().Select(p => p.Key));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerLevel"));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerGold"));
    }
}

/*
 * Tests the Treasure scene. Each test saves a player through Play, loads the scene with three
 * quest slots and runs one engine step, then clicks buttons, waits and reseeds Random so the drawn
 * reward is fixed. Checks read the printed screen, PlayerPrefs keys, scene objects and
 * Engine.Errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TreasureTests
{
    /// <summary>
    /// A saved player with these keys, in the "Treasure" scene, with quests of three slots. The scene
    /// takes the chest counts as saved once the "WoodenChestOwned" key exists.
    /// </summary>
    private static Play Treasure(params object[] saved)
    {
        // Play writes the pairs in order, so a key repeated in saved, such as WoodenChestOwned 2,
        // overwrites the 0 written here.
        return Enter(new Play(new object[] { "PlayerName", "JACK", "PlayerLevel", 3, "WoodenChestOwned", 0 }.Concat(saved).ToArray()));
    }

    private static Play Enter(Play play)
    {
        // Set before the scene loads so that the scene's quest handling sees three slots.
        QuestGroup.QuestController._QuestSize = 3;
        Engine.LoadSceneNow("Treasure");
        // One step runs the new scene once before the test reads its screen.
        Engine.Step();
        return play;
    }

    [Fact]
    public void J17_OpenAChestTakeTheRewardAndGoBackToTheMenu()
    {
        using Play play = Treasure("WoodenChestOwned", 2, "BronzeChestOwned", 1, "CurrentQuestType1", 13);
        // The scene opens on Wooden, the lowest tier owned, so Next moves to Bronze.
        Assert.Contains("Chest Name Text: Bronze Chest", play.Do("click Next Treasure Button", "show"));
        string screen = play.Do("click Back Treasure Button", "show");
        Assert.Contains("Chest Name Text: Wooden Chest", screen);
        Assert.Contains("Chest Owned Text: 2", screen);

        // Reseeding right before the click makes the draw independent of any Random calls made
        // while loading; with seed 7 the Wooden chest gives tier 1 ship parts.
        Random.InitState(7);
        play.Do("click Open Chest Button");
        Assert.Equal(1, PlayerPrefs.GetInt("WoodenChestOwned"));
        // Slot 1 has quest type 13, so opening moves its progress from 0 to 1 and shows the quest
        // alert before any wait.
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentQuestProgress1"));
        Assert.Contains("text Quest Alert Name Text: CHEST OPENER", play.Show());
        screen = play.Do("wait 1.5", "show");
        Assert.Contains("Item Name Text: SHIP PARTS TIER 1", screen);
        Assert.Contains("Item Quantity Text: " + PlayerPrefs.GetInt("ShipParttier1"), screen);
        Assert.InRange(PlayerPrefs.GetInt("ShipParttier1"), 25, 99);

        // After the reward is closed the view shows the remaining count of 1, and the chest model
        // is closed again.
        screen = play.Do("click Reward Close Button", "wait 1.5", "show");
        Assert.Contains("Chest Owned Text: 1", screen);
        Assert.Contains("button Open Chest Button", screen);
        Assert.DoesNotContain("Item Name Text", screen);
        Assert.Contains(Engine.SceneObjects(), o => o.name == "Wooden Chest(Clone)" && !o.GetComponent<Animator>().GetBool("ChestIsOpen"));
        Assert.Empty(Engine.Errors);

        Assert.Equal("Mainmenu", play.SceneAfter("click Back Button", "wait 1.5"));
    }

    [Theory]
    [InlineData(0, 0, 2, "Silver Chest", true)]
    [InlineData(0, 0, 0, "Wooden Chest", false)]
    [InlineData(3, 1, 0, "Wooden Chest", true)]
    public void TheSceneOpensOnTheLowestTierOwned(int wooden, int bronze, int silver, string shown, bool modelShown)
    {
        using Play play = Treasure("WoodenChestOwned", wooden, "BronzeChestOwned", bronze, "SilverChestOwned", silver);
        string screen = play.Show();
        Assert.Contains("Chest Name Text: " + shown, screen);
        // With all counts at zero, Wooden is named, but the tap hint, the chest model and the
        // shadow are all absent.
        Assert.Equal(modelShown, screen.Contains("TAP TO OPEN"));
        Assert.Equal(modelShown, Engine.SceneObjects().Any(o => o.name.EndsWith("Chest(Clone)")));
        Assert.Equal(modelShown, GameObject.Find("Shadow Projector") != null);
    }

    [Fact]
    public void NextAndBackStepThroughTheFiveTypesWithTheirOwnCounts()
    {
        using Play play = Treasure("WoodenChestOwned", 1, "BronzeChestOwned", 2, "SilverChestOwned", 3, "GoldenChestOwned", 4, "BlackChestOwned", 5);
        Assert.Contains("button Next Treasure Button", play.Show());
        Assert.DoesNotContain("button Back Treasure Button", play.Show());
        string[] names = { "Wooden", "Bronze", "Silver", "Golden", "Black" };
        for (int i = 1; i < 5; i++)
        {
            string screen = play.Do("click Next Treasure Button", "show");
            Assert.Contains("Chest Name Text: " + names[i] + " Chest", screen);
            Assert.Contains("Chest Owned Text: " + (i + 1), screen);
        }
        // Black is the last type, so Next stops responding and the host prints this message in
        // place of a screen.
        Assert.Equal("Next Treasure Button is not interactable", play.Do("click Next Treasure Button"));
        Assert.Contains("button Back Treasure Button", play.Show());
        Assert.Contains("Chest Name Text: Golden Chest", play.Do("click Back Treasure Button", "show"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AFirstVisitSavesAllCountsAtZeroAndAnEmptyChestIsRefused()
    {
        using Play play = Enter(new Play("PlayerName", "JACK", "PlayerLevel", 3, "GoldenChestOwned", 2, "CurrentQuestType1", 13));
        foreach (string type in new[] { "Wooden", "Bronze", "Silver", "Golden", "Black" })
            Assert.Equal("0", PlayerPrefs.All().Single(p => p.Key == type + "ChestOwned").Value);

        // Next moves to Bronze, which has 0 chests; the alert appears within 0.6 of game time.
        string screen = play.Do("click Next Treasure Button", "click Open Chest Button", "wait 0.6", "show");
        Assert.Contains("Alert Head Text: OUT OF TREASURE", screen);
        Assert.Contains("Alert Description Text: Find more in CAMPAIGN.", screen);
        Assert.Contains("button Open Chest Button", screen);
        Assert.Equal(0, PlayerPrefs.GetInt("BronzeChestOwned"));
        // A refused opening neither spends a chest nor counts toward the type 13 quest.
        Assert.False(PlayerPrefs.HasKey("CurrentQuestProgress1"));
        // After a further 2.5 the alert has gone.
        Assert.DoesNotContain("Alert Head Text", play.Do("wait 2.5", "show"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheLastChestOfATypeLeavesTheTypeEmpty()
    {
        using Play play = Treasure("BlackChestOwned", 1);
        // With seed 11 the Black chest gives tier 3 ship parts, from 1000 to 1999.
        Random.InitState(11);
        string screen = play.Do("click Open Chest Button", "wait 1.5", "show");
        Assert.Contains("Item Name Text: SHIP PARTS TIER 3", screen);
        Assert.InRange(PlayerPrefs.GetInt("ShipParttier3"), 1000, 1999);

        // With the count at 0 the scene stays on Black but removes the model, and a further click
        // is refused.
        screen = play.Do("click Reward Close Button", "wait 2.5", "show");
        Assert.Contains("Chest Name Text: Black Chest", screen);
        Assert.Contains("Chest Owned Text: 0", screen);
        Assert.DoesNotContain("TAP TO OPEN", screen);
        Assert.DoesNotContain(Engine.SceneObjects(), o => o.name.EndsWith("Chest(Clone)"));
        Assert.Contains("OUT OF TREASURE", play.Do("click Open Chest Button", "wait 0.6", "show"));
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(0, 1, true)]
    [InlineData(1, 2, false)]
    public void AShipRewardUnlocksTheShipOrRaisesItsLevel(int savedLevel, int level, bool newLabel)
    {
        using Play play = Treasure("WoodenChestOwned", 1, "ShipLevel103", savedLevel);
        // Seed 4 makes the Wooden chest give ship 103. A saved level of 0 becomes 1 and shows the
        // NEW label; a saved level of 1 becomes 2 without it.
        Random.InitState(4);
        string screen = play.Do("click Open Chest Button", "wait 1.5", "show");
        Assert.Contains("Item Name Text: SHIP 103 Ship", screen);
        Assert.Equal(level, PlayerPrefs.GetInt("ShipLevel103"));
        Assert.Equal(newLabel, screen.Contains("New Label: NEW"));
        Assert.Contains("Ship Type Text: NORMAL TIER 1", screen);
        Assert.Contains("Special Ability Head Text (1): SPD +25%", screen);
        Assert.Equal("Ship Model", GameObject.Find("Ship103(Clone)").transform.parent.name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OnlyTheQuestSlotsOfTypeThirteenCountAnOpenedChest()
    {
        using Play play = Treasure("SilverChestOwned", 1, "CurrentQuestType1", 5, "CurrentQuestType2", 13,
            "CurrentQuestType3", 13, "CurrentQuestProgress3", 4);
        play.Do("click Open Chest Button");
        // Slot 1 has type 5, so its progress key stays unwritten and reads as 0; slots 2 and 3
        // each rise by one, from 0 to 1 and from 4 to 5.
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentQuestProgress1"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentQuestProgress2"));
        Assert.Equal(5, PlayerPrefs.GetInt("CurrentQuestProgress3"));
    }

    [Fact]
    public void LeavingDuringTheOpeningKeepsTheChestSpent()
    {
        using Play play = Treasure("GoldenChestOwned", 2);
        play.Do("click Open Chest Button", "wait 0.5");
        // Half-way through the opening the Back button is locked, but the Escape key still leaves,
        // and the count has already dropped from 2 to 1.
        Assert.Equal("Back Button is not interactable", play.Do("click Back Button"));
        Assert.Equal("Mainmenu", play.SceneAfter("key Escape", "wait 1.5"));
        Assert.Equal(1, PlayerPrefs.GetInt("GoldenChestOwned"));
    }
}

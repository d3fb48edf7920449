/*
 * Drives the tutorial voyage, survival runs and wanted bounties through the Play harness, then
 * checks the scene, PlayerPrefs and component fields. Each test builds a Play from alternating key
 * and value save pairs and disposes it with using. It then reaches a map either by scripted menu
 * clicks or with Engine.LoadSceneNow. Game state only moves on "wait" commands, so asserts follow
 * waits of a chosen length. PlayUntil and Find are shared by most tests: one polls the game a
 * second at a time, the other fetches a component by object name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The other ways of playing a map: the tutorial voyage, survival runs and wanted hunts (J28-J30).</summary>
public class MapModesTests
{
    /// <summary>
    /// Alternating key and value pairs: a level-10 captain whose ship in use is 308, with that
    /// ship's level saved under "ShipLevel308".
    /// </summary>
    private static readonly object[] Captain = { "PlayerName", "Ann", "PlayerLevel", 10, "CurrentStage", 8, "ShipInUse", 308, "ShipLevel308", 50 };

    /// <summary>
    /// Extra pairs are appended after the captain's, so a test adds mode or run state without
    /// repeating the profile.
    /// </summary>
    private static Play Saved(params object[] more) { return new Play(Captain.Concat(more).ToArray()); }

    /// <summary>Plays on, tapping the story lines away, until the condition holds; false when it never does.</summary>
    private static bool PlayUntil(Play play, Func<bool> done, int seconds)
    {
        // The condition is checked before each pass, so nothing is played if it already holds.
        // Otherwise there is at most one one-second wait and one story click per allowed second.
        for (int i = 0; i < seconds && !done(); i++) play.Do("wait 1", "click Story Panel");
        // Checked once more so that a condition first met during the last second still counts as
        // success.
        return done();
    }

    /// <summary>
    /// GameObject.Find yields null when no active object has that name, so calling GetComponent on
    /// it throws and fails the test.
    /// </summary>
    private static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

    [Fact]
    public void J28_FirstStartSailsTheTutorialAndReturnsToTheMenuWithNothingSaved()
    {
        using Play play = new Play();
        // A Play with no saved pairs is a first start, so the Start Button leads into the tutorial
        // map rather than the menu.
        play.Do("click Start Button", "wait 1.5");
        Assert.Equal("MapTutorial", Engine.SceneName);
        // The tutorial ship is 304 even though no ship was saved.
        Assert.Equal(304, GameObject.Find("Player Ship Model").GetComponent<ShipData>()._ShipNumber);
        play.Do("wait 5");
        Assert.Contains("panel Controls Selection Panel: PanelOn=True", play.Show());
        // The game stays frozen while the controls choice is open, and confirming option 2 both
        // resumes it and saves ControlsType 2.
        Assert.Equal(0f, Time.timeScale);
        play.Do("click Controls Selection Option Button 2", "click Controls Selection Confirm Button");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(2, PlayerPrefs.GetInt("ControlsType"));
        play.Do("wait 1.2");
        Assert.Contains("Having been with you for 3 years", play.Show());

        List<string> seen = new List<string>();
        int prompts = 0, pauses = 0, left = 0;
        // Up to 80 one-second passes; the loop stops as soon as the tutorial hands over to another
        // scene.
        for (int i = 0; i < 80 && Engine.SceneName == "MapTutorial"; i++)
        {
            play.Do("wait 1");
            seen.Add(play.Show());
            int shown = Engine.SceneObjects().Count(g => g.name == "Focus Image(Clone)");
            // At most one Focus Image clone may be on screen at once.
            Assert.True(shown <= 1);
            // A prompt counts as new only when there are more clones than were left after last
            // pass's click, so a lingering prompt is not counted twice.
            if (shown > left)
            {
                prompts++;
                // Each new prompt that arrives with time stopped is a pause; the assert below
                // demands that every prompt pauses.
                if (Time.timeScale == 0f) pauses++;
            }
            if (shown > 0)
            {
                play.Do("click Focus Image(Clone)");
                // Clicking the prompt away must restart time at normal speed.
                Assert.Equal(1f, Time.timeScale);
                seen.Add(play.Show());
            }
            left = Engine.SceneObjects().Count(g => g.name == "Focus Image(Clone)");
            // Clicking the tutorial panel each pass moves its lines on.
            play.Do("click Tutorial Panel");
        }
        // All snapshots are joined so that a prompt shown at any moment of the voyage can be
        // searched for.
        string all = string.Join("\n", seen);
        Assert.True(prompts >= 7);
        Assert.Equal(prompts, pauses);
        foreach (string prompt in new[] { "Defeat them all", "Restore HP 25%", "Increase cannon fire rate", "Don't touch it!", "Destroy to get treasure",
            "Defeat the boss to pass stage", "Captain! A TOOL CRATE", "Beware!! RED CRATE", "Hey! Chief of the red pirate." })
            Assert.Contains(prompt, all);
        Assert.Equal("Mainmenu", Engine.SceneName);
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerExperience"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentStage"));
        // && binds tighter than ||, so the digit check after "Relic" (index 5) applies only to
        // relic keys; any score or reward key fails the test outright.
        Assert.DoesNotContain(PlayerPrefs.All(), p => p.Key.StartsWith("Relic") && char.IsDigit(p.Key[5]) || p.Key.StartsWith("ScoreStage") || p.Key.StartsWith("StageReward"));
    }

    [Fact]
    public void J28_LowHealthAlertInTheTutorialSpeaksItsLine()
    {
        using Play play = new Play();
        Engine.LoadSceneNow("MapTutorial");
        // The low-health handler is called directly, without lowering the ship's health.
        Find<Tutorial>("Tutorial Panel").TutirialLowHealthPoint();
        Assert.Contains("text Tutorial Sentence Text: Careful! Our ship is going to wreck.", play.Show());
    }

    [Fact]
    public void J29_SurvivalWaveEndsWithItsBossAndTheNextMapKeepsHealthCrewAndScore()
    {
        using Play play = Saved();
        play.Do("click Start Button", "wait 2.5", "click Survival Button", "click Survival Start Button", "wait 3");
        Assert.StartsWith("Map0", Engine.SceneName);
        // PlayingMode 2 marks a survival run.
        Assert.Equal(2, PlayerPrefs.GetInt("PlayingMode"));
        Assert.Null(GameObject.Find("Finish Line"));
        Assert.Equal("WAVE 1", Find<UnityEngine.UI.Text>("Stage Info Text").text);
        EnemyManager enemies = Find<EnemyManager>("Enemy Manager");
        // The boss must be called within 50 played seconds, after at least ten enemies have been
        // generated.
        Assert.True(PlayUntil(play, () => enemies._BossCalled, 50));
        Assert.True(enemies._EnemyAmountGenerated >= 10);
        string firstMap = Engine.SceneName;
        Assert.True(PlayUntil(play, () => PlayerPrefs.GetInt("SurvivalWaveCleared") == 1, 30));
        int health = PlayerPrefs.GetInt("SurvivalHealthPoint"), crew = PlayerPrefs.GetInt("SurvivalSailor"), score = PlayerPrefs.GetInt("SurvivalScore");
        // The bound is 3000 + 5000 = 8000 points by the end of the first wave.
        Assert.True(score >= 3000 + 10 * 500);
        Assert.True(PlayUntil(play, () => Engine.SceneName != firstMap, 10));
        Player player = Find<Player>("Player");
        // Health carries over, plus at most 1% of max rounded up; e.g. a max of 1234 allows up to
        // 13 more.
        Assert.InRange(player._HealthPoint, health, health + Mathf.CeilToInt(player._MaxHealthPoint * 0.01f));
        Assert.Equal(crew, player._Sailor);
        Assert.Equal(score, Find<GameController>("UI")._Score);
        Assert.Equal("WAVE 2", Find<UnityEngine.UI.Text>("Stage Info Text").text);
        // The second wave needs 20 enemies before its boss, against 30 for the third wave tested
        // below.
        Assert.Equal(20, Find<EnemyManager>("Enemy Manager")._SurvivalCurrentEnemyAmountUntilBossPerWave);
    }

    [Fact]
    public void J29_DeathShowsTheSurvivalResultPaysEachWaveBucketItsWaveCountAndTheMenuOffersANewRun()
    {
        using Play play = new Play("PlayerName", "Ann", "PlayerLevel", 10, "CurrentStage", 8, "ShipInUse", 101, "PlayingMode", 2,
            "SurvivalWaveCleared", 6, "SurvivalHealthPoint", 20, "SurvivalSailor", 100, "SurvivalScore", 5000, "SurvivalHighscore", 4000,
            "PlayerDiamond", 10, "ShipParttier1", 0, "ShipParttier2", 0, "ShipParttier3", 0);
        // The saved run resumes with 20 health, 6 waves cleared and a score of 5000 above the 4000
        // highscore, so the ship sinks quickly.
        Engine.LoadSceneNow("Map005");
        Assert.True(PlayUntil(play, () => Find<Player>("Player")._PlayerDie, 40));
        play.Do("wait 3.5");
        string screen = play.Show();
        Assert.Contains("DEFEAT", screen);
        Assert.Contains("text Survival High Score Text: 4000", screen);
        Assert.Contains("text Survival New Score Text: 5000", screen);
        Assert.Contains("text Survival Wave Cleared Text: 6", screen);
        // 5000 beats the saved 4000, so the result panel flags a new highscore and saves it.
        Assert.Contains("panel Survival Result Panel: isNewHighscore=1", screen);
        Assert.Equal(5000, PlayerPrefs.GetInt("SurvivalHighscore"));
        Assert.Equal(1, PlayerPrefs.GetInt("SurvivalEnd"));
        play.Do("wait 4.5");
        int collected = Find<GameController>("UI")._DiamondCollected;
        // The diamond total is the 10 saved, plus those picked up in the run, plus 3 more.
        Assert.Equal(10 + collected + 3, PlayerPrefs.GetInt("PlayerDiamond"));
        // All three part counts start at 0, so these values are exactly what six cleared waves
        // paid.
        Assert.Equal(2, PlayerPrefs.GetInt("ShipParttier1"));
        Assert.Equal(1, PlayerPrefs.GetInt("ShipParttier2"));
        Assert.Equal(0, PlayerPrefs.GetInt("ShipParttier3"));
        // Wave count and score are reset, which is why the menu then offers "NEW ADVENTURE".
        Assert.Equal(0, PlayerPrefs.GetInt("SurvivalWaveCleared"));
        Assert.Equal(0, PlayerPrefs.GetInt("SurvivalScore"));
        play.Do("click Survival Menu Button", "wait 3.1");
        Assert.Equal("Mainmenu", Engine.SceneName);
        // Do accepts several commands in a row and returns the text of the last one, here the
        // "show" screen.
        screen = play.Do("wait 2", "click Survival Button", "wait 1", "show");
        Assert.Contains("text Survival Start Text: START", screen);
        Assert.Contains("text Last Save Text: NEW ADVENTURE", screen);
        Assert.Contains("text Survival Highscore Text: 5000", screen);
    }

    [Fact]
    public void SurvivalMapStartsTheSavedWaveWithTenEnemiesAWaveAndSetsTheSunByTheHour()
    {
        using Play play = Saved("PlayingMode", 2, "SurvivalWaveCleared", 2, "SurvivalHealthPoint", 900, "SurvivalSailor", 250, "SurvivalScore", 7000);
        // The scene is loaded straight from a save with 2 waves cleared, 900 health and 250 crew.
        Engine.LoadSceneNow("Map009");
        Player player = Find<Player>("Player");
        // On load the saved 900 health gains 1% of max rounded up.
        Assert.Equal(900 + Mathf.CeilToInt(player._MaxHealthPoint * 0.01f), player._HealthPoint);
        Assert.Equal(250, player._Sailor);
        play.Do("wait 0.1");
        EnemyManager enemies = Find<EnemyManager>("Enemy Manager");
        // The wave number is the cleared count plus one, and its enemy quota is 30.
        Assert.Equal(3, enemies._SurvivalCurrentWave);
        Assert.Equal(30, enemies._SurvivalCurrentEnemyAmountUntilBossPerWave);
        Assert.Equal("WAVE 3", Find<UnityEngine.UI.Text>("Stage Info Text").text);
        Assert.Null(GameObject.Find("Enemy Pirate 1"));
        // Neither the campaign's Enemy Pirate 1 nor the Restart Button exists on a survival map.
        Assert.Null(GameObject.Find("Restart Button"));

        // This uses the machine's local hour. Angle = hour/24*360 - 90, so hour 6 gives 0 and hour
        // 18 gives 180.
        float hour = DateTime.Now.Hour;
        LightController light = Find<LightController>("Sun");
        Assert.Equal(hour / 24 * 360 - 90, light._SunAngleX, 3);
        // Hour 6 gives 6/12*0.7+0.5 = 0.85; hour 18 gives (24-18-3)/12*1.5+0.5 = 0.875; hour 23
        // gives 0.25.
        float intensity = hour <= 12 ? hour / 12 * 0.7f + 0.5f : (24 - hour - 3) / 12 * 1.5f + 0.5f;
        Assert.Equal(intensity, Find<Light>("Sun").intensity, 3);
        Assert.Equal(light._AmbientIntensity, RenderSettings.ambientIntensity);
    }

    [Fact]
    public void J29_ResumedCrewIsShownOnTheSailorBarAndSignsAndSetsTheSpeed()
    {
        using Play play = Saved("PlayingMode", 2, "SurvivalWaveCleared", 2, "SurvivalHealthPoint", 900, "SurvivalSailor", 250, "SurvivalScore", 7000);
        Engine.LoadSceneNow("Map009");
        play.Do("wait 0.1");
        // 250 of 400 crew fills the sailor bar to 0.625.
        Assert.Equal(250f / 400, Find<UnityEngine.UI.Image>("Sailor Bar").fillAmount, 3);
        // With 250 crew the second cannon-power sign is lit white and the third stays black.
        Assert.Equal(Color.white, Find<UnityEngine.UI.Image>("Cannon Power Sign 2").color);
        Assert.Equal(Color.black, Find<UnityEngine.UI.Image>("Cannon Power Sign 3").color);
        Player player = Find<Player>("Player");
        // 0.3f*250 is computed first (75), then /400 gives 0.1875, so speed is speed × tier ×
        // 0.8875.
        Assert.Equal(player._ShipSpeed * player._ShipTier * (0.7f + 0.3f * 250 / 400), Find<PlayerMoving>("Player")._Speed, 2);
    }

    [Fact]
    public void CampaignLeavesTheSunAlone()
    {
        using Play play = Saved("PlayingMode", 1, "PlayingStage", 2);
        // In campaign mode the sun keeps intensity 1 and angle 0 whatever the hour.
        Engine.LoadSceneNow("Map002");
        play.Do("wait 0.1");
        Assert.Equal(1f, Find<Light>("Sun").intensity);
        Assert.Equal(0f, Find<LightController>("Sun")._SunAngleX);
    }

    [Fact]
    public void J30_BountyWinRaisesWantedByTenAndPaysGoldDiamondsAndTheTimeBonus()
    {
        using Play play = Saved("Wanted2", 20, "PlayerGold", 100, "PlayerDiamond", 10);
        // Choosing wanted target 2 starts its bounty on Map002 in PlayingMode 3.
        play.Do("click Start Button", "wait 2.5", "click Campaign Button", "click Wanted Button 2", "wait 1", "click Wanted Start Button", "wait 3.5");
        Assert.Equal("Map002", Engine.SceneName);
        Assert.Equal(3, PlayerPrefs.GetInt("PlayingMode"));
        Assert.Null(GameObject.Find("Enemy Pirate 1"));
        Assert.Null(GameObject.Find("Boss Line"));
        play.Do("wait 1.5");
        Assert.Contains("text Score Head Text: TIME LEFT", play.Show());
        // "02:5" means between 2:50 and 2:59 left a few seconds after the start.
        Assert.Contains("text Score Text: 02:5", play.Show());
        GameController game = Find<GameController>("UI");
        Assert.True(PlayUntil(play, () => GameController._GameEnd, 60));
        Assert.True(game._IsWin);
        // The win raises Wanted2 from the saved 20 to 30.
        Assert.Equal(30, PlayerPrefs.GetInt("Wanted2"));
        Assert.True(PlayUntil(play, () => GameObject.Find("Wanted Result Panel") != null, 15));
        // Bonus = ceil(seconds left × 10); e.g. 123.45 s left gives 1235.
        int bonus = Mathf.CeilToInt(game._TimeCountdown * 10);
        string screen = play.Show();
        Assert.Contains("VICTORY", screen);
        Assert.Contains("text Wanted Result Progress Text: 30%", screen);
        Assert.Contains("text Time Left Text: " + game._FinalTimeLeft, screen);
        Assert.Contains("text Time Left Bonus Text: +" + bonus, screen);
        int gold = PlayerPrefs.GetInt("PlayerGold"), diamonds = PlayerPrefs.GetInt("PlayerDiamond");
        // By the time the result panel shows, the time bonus has already been added to the saved
        // 100 gold.
        Assert.True(gold >= 100 + bonus);
        play.Do("wait 3");
        // Three seconds later a further 1600 gold and 6 diamonds arrive.
        Assert.Equal(gold + 2 * 800, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(diamonds + 2 * 3, PlayerPrefs.GetInt("PlayerDiamond"));
        play.Do("click Wanted Continue Button", "wait 3.1");
        Assert.Equal("Mainmenu", Engine.SceneName);
    }

    [Fact]
    public void J30_RunningOutOfTimeFailsTheBountyWithoutPayout()
    {
        using Play play = Saved("PlayingMode", 3, "PlayingStage", 16, "Wanted16", 90, "PlayerGold", 100);
        // The bounty on stage 16 is 90% done, with 100 gold saved.
        Engine.LoadSceneNow("Map016");
        GameController game = Find<GameController>("UI");
        play.Do("wait 12");
        // The boss that has appeared by 12 s is passed to Play.HoldOff, and the test expects the
        // bounty to end only when time runs out.
        Play.HoldOff(GameObject.Find("Enemy Boss Type (Nav)(Clone)"));
        play.Do("wait 160");
        // At 172 s the game is still running with under ten seconds shown; by 181 s it has ended
        // in a loss.
        Assert.False(GameController._GameEnd);
        Assert.Contains("text Score Text: 00:0", play.Show());
        play.Do("wait 9");
        Assert.True(GameController._GameEnd);
        Assert.False(game._IsWin);
        play.Do("wait 7");
        string screen = play.Show();
        Assert.Contains("MISSION FAILED", screen);
        Assert.Contains("text Time Left Text: FAILED", screen);
        Assert.Contains("text Time Left Bonus Text: -", screen);
        Assert.Contains("text Wanted Result Progress Text: 90%", screen);
        Assert.Equal(90, PlayerPrefs.GetInt("Wanted16"));
        // Progress stays 90 and only gold picked up during the run is added, with no time bonus.
        Assert.Equal(100 + game._GoldCollected, PlayerPrefs.GetInt("PlayerGold"));
    }
}

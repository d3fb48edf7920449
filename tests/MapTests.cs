/*
 * Plays the campaign maps through the Play harness and checks scenes, screen text, PlayerPrefs and
 * component fields. Stage saves a level-1 captain in campaign mode at a given stage and loads that
 * map directly. SailUntil then advances a second at a time, clicking dialogue away, and fails the
 * test if its condition never holds. Tap and SteerTo turn world points into screen presses the way
 * a player steers. B.Get reads non-public fields by name. The numbered job tests play whole
 * situations; the rules tests afterwards spawn objects or call methods directly to check single
 * formulas.
 */
using System;
using System.Linq;
using GameHost.Scenes;
using UnityEngine;
using Xunit;
using B = GameHost.Scenes.Build;

/// <summary>The battle maps "Map001".."Map016" in campaign play: jobs J18-J27, then the rules they rest on.</summary>
public class MapTests
{
    /// <summary>A seasoned captain's ship (tier 3, level 10) that beats the stage-1 boss in a few broadsides.</summary>
    private static readonly object[] Strong = { "ShipInUse", 301, "ShipLevel301", 10 };

    /// <summary>A saved game that starts a campaign stage, loaded as the stage card loads it.</summary>
    private static Play Stage(int stage, params object[] more)
    {
        // Pairs in more are appended after the starter profile, so a test can add a ship, quest or
        // item flags.
        object[] saved = new object[] { "PlayerName", "Jack", "PlayerLevel", 1, "CurrentStage", stage, "PlayingMode", 1, "PlayingStage", stage,
            "ShipInUse", 101, "ShipLevel101", 1 }.Concat(more).ToArray();
        Play play = new Play(saved);
        // The scene name comes from the stage number, e.g. stage 2 loads "Map002" as the Next
        // Button test below confirms.
        Engine.LoadSceneNow(Map.SceneName(stage));
        return play;
    }

    private static GameObject Find(string name) { return GameObject.Find(name); }
    private static Player Ship() { return Find("Player").GetComponent<Player>(); }
    private static GameController Game() { return Find("UI").GetComponent<GameController>(); }
    /// <summary>
    /// True while the story panel is showing a line of dialogue.
    /// </summary>
    private static bool Talking() { return Find("Story Panel").GetComponent<DialogueManager>()._DialogueShowing; }

    /// <summary>Sails on a second at a time, reading each line of dialogue away, until the condition holds or time runs out.</summary>
    private static void SailUntil(Play play, Func<bool> done, float seconds = 60)
    {
        for (float t = 0; t < seconds && !done(); t += 1)
        {
            play.Do("wait 1");
            // The story is clicked only while the condition is still unmet, so no click is spent
            // after it is reached.
            if (!done() && Talking()) play.Do("click Story Panel");
        }
        // Reaching the time limit without the condition fails the test here.
        Assert.True(done());
    }

    /// <summary>A new captain with the starter ship 101 at level 1 sails on and beats the boss within a minute.</summary>
    [Fact]
    public void J18_BossIsFoughtInPlayAndItsFallWinsTheStage()
    {
        using Play play = Stage(1, "PlayerExperience", 29000);
        // 29000 experience is saved so that the stage win raises the captain to level 2.
        play.Do("wait 6");
        Assert.Contains("This is my first journey", play.Show());
        SailUntil(play, () => Find("Enemy Boss Type (Nav)(Clone)") != null);
        Enemy boss = Find("Enemy Boss Type (Nav)(Clone)").GetComponent<Enemy>();
        SailUntil(play, () => boss._EnemyDie);
        Assert.Contains("Who are you and what are you here for?", play.Show());
        // The boss's death alone does not end the game; its dialogue has to be clicked through
        // first.
        Assert.False(GameController._GameEnd);
        play.Do("click Story Panel", "click Story Panel", "click Story Panel", "wait 9");
        string screen = play.Show();
        // The whole stage, boss included, must be won inside 60 seconds of game time.
        Assert.True(Time.time < 60);
        Assert.Contains("VICTORY", screen);
        Assert.Contains("button Next Button", screen);
        Assert.DoesNotContain("Retry Button", screen);
        // Stage 1 was the newest unlocked stage, so the win moves CurrentStage from 1 to 2.
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentStage"));
        Assert.True(PlayerPrefs.GetInt("ScoreStage1") >= 3000);
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerLevel"));
        Assert.Contains("LEVEL UP", screen);
        play.Do("click Next Button", "wait 3.1");
        Assert.Equal("Map002", Engine.SceneName);
        Assert.Contains("text Stage Info Text: STAGE 2", play.Do("wait 5", "show"));
        Assert.Equal(2, PlayerPrefs.GetInt("PlayingStage"));
    }

    [Fact]
    public void J18_TheShipModelIsScaledByItsOwnTier()
    {
        using Play play = Stage(1, Strong);
        // Ship 301 from the Strong save is expected to show at a scale of 1.6.
        Assert.Equal(1.6f, Find("Player Ship Model").transform.localScale.x, 3);
    }

    [Fact]
    public void J18_SinkingLosesAndRetryReplays()
    {
        using Play play = Stage(2, "CurrentStage", 3);
        play.Do("wait 1");
        // Health is forced down to 10 after a second so the ship sinks within the next 16 s.
        Ship()._HealthPoint = 10;
        play.Do("wait 16");
        string screen = play.Show();
        Assert.True(Ship()._PlayerDie);
        Assert.Contains("DEFEAT", screen);
        Assert.Contains("button Retry Button", screen);
        Assert.DoesNotContain("Next Button", screen);
        // A loss leaves CurrentStage at 3 and pays no StageReward2.
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentStage"));
        Assert.Equal(0, PlayerPrefs.GetInt("StageReward2"));
        play.Do("click Retry Button", "wait 3.1");
        Assert.Equal("Map002", Engine.SceneName);
        Assert.False(Ship()._PlayerDie);
    }

    [Fact]
    public void J19_SteeringOnTheSeaAndWithTheHoldButtons()
    {
        using Play play = Stage(1);
        // Do returns the harness message rather than clicking when the option button is not
        // interactable.
        Assert.Equal("Controls Selection Option Button 1 is not interactable", play.Do("wait 5", "click Controls Selection Option Button 1"));
        Assert.Equal(1f, Time.timeScale);
        // Holding a press at screen point (1700, 500) for 2 s steers the ship past x = 5.
        play.Do("press 1700 500", "wait 2", "release", "wait 1");
        Assert.True(Find("Player").transform.position.x > 5);
        play.Do("click Pause Button", "click Controls Option Button 2", "click Resume Button");
        Assert.Equal(2, PlayerPrefs.GetInt("ControlsType"));
        Assert.Contains("Moving Button Left", play.Show());
        Transform target = Find("Player Target").transform;
        float x = target.position.x;
        // With button controls, holding Left for 3 s moves the steering target more than 5 units
        // toward -x.
        play.Do("down Moving Button Left", "wait 3", "up Moving Button Left");
        Assert.True(target.position.x < x - 5);
    }

    [Fact]
    public void J20_PowerupCrateRaisesFireRateAndBroadsidesHitEnemies()
    {
        using Play play = Stage(1);
        PlayerCannonController cannons = Find("Player").GetComponent<PlayerCannonController>();
        // The private fire rate is read before the powerup crate is reached and must be lower 6 s
        // later.
        float rate = B.Get<float>(cannons, "_CannonFireRate");
        play.Do("wait 6");
        Assert.True(B.Get<float>(cannons, "_CannonFireRate") < rate);
        Enemy pirate = Find("Enemy Pirate 1").GetComponent<Enemy>();
        SailUntil(play, () => pirate._HealthPoint < pirate._MaxHealthPoint, 15);
    }

    [Fact]
    public void J21_EnemiesChaseFireAndDieForScoreCrewLootAndQuest_ACivilianIsCaptured()
    {
        using Play play = Stage(1, Strong.Concat(new object[] { "CurrentQuestType1", 2 }).ToArray());
        // A quest size of 4 is set on the static quest controller before sailing.
        QuestGroup.QuestController._QuestSize = 4;
        GameObject pirate = Find("Enemy Pirate 1");
        Vector3 placed = pirate.transform.position;
        bool fired = false;
        // fired is or-assigned on every poll, so once any enemy cannonball has been seen it stays
        // true even if none is in flight when the pirate dies.
        SailUntil(play, () => (fired |= GameObject.FindGameObjectsWithTag("EnemyCannonball").Length > 0) && pirate.GetComponent<Enemy>()._EnemyDie, 25);
        Assert.NotEqual(placed, pirate.transform.position);
        Assert.True(Game()._Score >= 500);
        Assert.Contains("SAILOR +30", play.Show());
        Assert.True(Game()._GoldCollected > 0);
        Assert.True(PlayerPrefs.GetInt("CurrentQuestProgress1") >= 1);
        Enemy civilian = Find("Enemy Civilian 1").GetComponent<Enemy>();
        // A capture is recorded by setting the captured ship's level key, built from its ship
        // number, to 1.
        string key = "ShipLevel" + civilian.GetComponentInChildren<EnemyShipManager>()._EnemyShip.GetComponent<ShipData>()._ShipNumber;
        SailUntil(play, () => PlayerPrefs.GetInt(key) == 1, 15);
        Assert.Contains("Capture Status Text: SUCCESS", play.Show());
        Assert.Contains("Receive SHIP", Find("Ship Description Text").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void J21_OnlyAShipSunkByTheCannonsAdvancesTheCannonballQuest()
    {
        using Play play = Stage(1, "CurrentQuestType1", 6);
        QuestGroup.QuestController._QuestSize = 4;
        Enemy pirate = Find("Enemy Pirate 1").GetComponent<Enemy>();
        SailUntil(play, () => pirate._EnemyDie, 25);
        // The quest progress must equal the number of dead Enemy objects in the scene.
        Assert.Equal(Engine.SceneObjects().Count(o => o.GetComponent<Enemy>() != null && o.GetComponent<Enemy>()._EnemyDie), PlayerPrefs.GetInt("CurrentQuestProgress1"));
    }

    [Fact]
    public void J21_RammedCivilianLosesAPiratesShareOfItsHull()
    {
        using Play play = Stage(1);
        play.Do("wait 1");
        Enemy civilian = Find("Enemy Civilian 1").GetComponent<Enemy>();
        // The civilian is warped 20 units ahead of the player so the two hulls meet; it then loses
        // 20% of its max health without sinking.
        civilian.GetComponent<UnityEngine.AI.NavMeshAgent>().Warp(Find("Player").transform.position + new Vector3(0, 0, 20));
        play.Do("wait 0.1");
        Assert.Equal(civilian._MaxHealthPoint * 0.8f, civilian._HealthPoint, 2);
        Assert.False(civilian._EnemyDie);
    }

    [Fact]
    public void J21_AShipSlippingOutOfTheFireAuraAndBackKeepsOneBurn()
    {
        using Play play = Stage(1, "ShipInUse", 212, "ShipLevel212", 6);
        play.Do("wait 1");
        Transform player = Find("Player").transform;
        Enemy pirate = Find("Enemy Pirate 1").GetComponent<Enemy>();
        UnityEngine.AI.NavMeshAgent agent = pirate.GetComponent<UnityEngine.AI.NavMeshAgent>();
        // Ship 212 at level 6 burns an enemy 40 units away for 50. Moving it 200 away and back
        // within 0.08 s must not add a second burn.
        agent.Warp(player.position + new Vector3(0, 0, 40));
        play.Do("wait 0.1");
        Assert.Equal(pirate._MaxHealthPoint - 50, pirate._HealthPoint);
        agent.Warp(player.position + new Vector3(0, 0, 200));
        play.Do("wait 0.04");
        agent.Warp(player.position + new Vector3(0, 0, 40));
        play.Do("wait 0.04");
        Assert.Equal(pirate._MaxHealthPoint - 50, pirate._HealthPoint);
    }

    [Fact]
    public void J21_AnEnemyAfloatWhenItsChaseEndsSailsForTheExit()
    {
        using Play play = Stage(1, "DangerStage1", 1);
        Enemy pirate = Find("Enemy Pirate 1").GetComponent<Enemy>();
        // With DangerStage1 saved, the test waits for the private _StopBeat flag and then expects
        // the living pirate to move over 30 units toward -z within 2 s.
        SailUntil(play, () => B.Get<bool>(pirate.GetComponent<EnemyMoving>(), "_StopBeat"), 30);
        Assert.False(pirate._EnemyDie);
        float z = pirate.transform.position.z;
        play.Do("wait 2");
        Assert.True(pirate.transform.position.z < z - 30);
    }

    [Fact]
    public void J22_OwnedSpecialItemsShowSkillButtonsThatWork()
    {
        using Play play = Stage(1, "SpecialItem001", 1, "SpecialItem003", 1);
        // SpecialItem001 shows Skill Button 1 and SpecialItem003 shows Skill Button 3; no button 2
        // appears.
        string screen = play.Do("wait 5", "show");
        Assert.Contains("Skill Button 1", screen);
        Assert.DoesNotContain("Skill Button 2", screen);
        play.Do("click Skill Button 1");
        // Skill 1 turns the player's collider into a trigger.
        Assert.True(Find("Player").GetComponent<Collider>().isTrigger);
        play.Do("wait 6", "click Skill Button 3");
        float hp = Ship()._HealthPoint;
        // After Skill 3, a direct 50-point hit leaves health unchanged.
        Ship().DecreaseHealthPoint(50, 0);
        Assert.Equal(hp, Ship()._HealthPoint);
    }

    [Fact]
    public void J23_BombCrateHurtsHealthBarrelHealsChestBreaksIntoGoldSharkTakesCrew()
    {
        using Play play = Stage(1);
        Player ship = Ship();
        SailUntil(play, () => Find("Bomb Crate") == null, 12);
        // Stage 1's layout puts the bomb crate first: hitting it leaves health between 160 and
        // 170. The barrel then restores 55, and the chest yields 50 gold.
        Assert.InRange(ship._HealthPoint, 160f, 170f);
        SailUntil(play, () => Find("Health Barrel Size S") == null, 5);
        Assert.Contains("Restore Point Text: +55", play.Show());
        SailUntil(play, () => Find("Chest Size S") == null, 5);
        play.Do("wait 3.5");
        Assert.Equal(50, Game()._GoldCollected);
        // The private shark prefab is spawned 30 units ahead of the player, costing 100 crew and
        // some health within 2 s.
        GameObject shark = B.Get<GameObject>(Find("Obstacle Generator").GetComponent<ObstacleGenerator>(), "_SharkSpawn");
        UnityEngine.Object.Instantiate(shark, Find("Player").transform.position + new Vector3(0, 0, 30), Quaternion.identity);
        float hp = ship._HealthPoint;
        play.Do("wait 2");
        Assert.Contains("SAILOR -100", play.Show());
        Assert.True(ship._HealthPoint < hp);
    }

    /// <summary>On stage 16, with the boss held off, the second shark follows the first within 30 s (stage 0 waits 30 to 49 s).</summary>
    [Fact]
    public void J23_SharksComeSoonerOnLaterStages()
    {
        using Play play = Stage(16, "ShipInUse", 308, "ShipLevel308", 50);
        var spawned = new System.Collections.Generic.List<float>();
        // Each shark object is recorded only the first time it is seen, so spawned holds the times
        // of the first two sharks.
        var seen = new System.Collections.Generic.HashSet<GameObject>();
        for (float t = 0; t < 70 && spawned.Count < 2; t += 0.5f)
        {
            play.Do("wait 0.5");
            foreach (GameObject shark in Engine.SceneObjects().Where(o => o.name == "Shark(Clone)"))
                if (seen.Add(shark)) spawned.Add(Time.time);
            GameObject boss = Find("Enemy Boss Type (Nav)(Clone)");
            // The boss is held off once it stops idling, so the stage keeps running while sharks
            // are counted.
            if (boss != null && !boss.GetComponent<EnemyMoving>()._IdleType) Play.HoldOff(boss);
        }
        Assert.Equal(2, spawned.Count);
        // The two sharks must appear less than 30 s apart on stage 16.
        Assert.True(spawned[1] - spawned[0] < 30);
    }

    /// <summary>Taps the screen where that point of the world is seen.</summary>
    private static void Tap(Play play, Vector3 world)
    {
        Vector3 at = Camera.main.WorldToScreenPoint(world);
        // Invariant formatting keeps a dot as the decimal separator whatever the machine's
        // culture, so the harness can read the press command.
        play.Do(FormattableString.Invariant($"press {at.x} {at.y}"), "release");
    }

    /// <summary>Taps the sea at x, dz ahead of the ship, as a player steers.</summary>
    private static void SteerTo(Play play, float x, float dz)
    {
        // x is an absolute world position and dz is measured from the ship, on the y = -4 plane
        // that is tapped.
        Tap(play, new Vector3(x, -4, Find("Player").transform.position.z + dz));
    }

    [Fact]
    public void J23_SteeredIntoTheDockOntoTheShoreAndIntoAWall()
    {
        using Play play = Stage(1, "CurrentQuestType1", 8, "SpecialItem003", 1);
        QuestGroup.QuestController._QuestSize = 4;
        Transform player = Find("Player").transform, dock = Find("Rickety Dock").transform;
        play.Do("wait 3");
        SailUntil(play, () =>
        {
            // The steer is re-aimed at the dock every second until the dock object is gone.
            SteerTo(play, dock.position.x, dock.position.z - player.position.z);
            return Find("Rickety Dock") == null;
        }, 15);
        string screen = play.Do("wait 0.5", "show");
        Assert.Contains("text Alert Text: Beware the ground", screen);
        // Hitting the dock shows an 11-point damage number and advances quest type 8 by one.
        Assert.Contains("Damage Text(Clone): 11", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentQuestProgress1"));

        SteerTo(play, 68, 30);
        SailUntil(play, () => player.position.x > 67, 5);
        // Even after Skill Button 3, running onto the shore at x > 67 keeps lowering health,
        // though the ship must not sink within 3 s.
        play.Do("click Skill Button 3");
        float hp = Ship()._HealthPoint;
        play.Do("wait 3");
        Assert.True(Ship()._HealthPoint < hp);
        Assert.False(Ship()._PlayerDie);

        SailUntil(play, () => player.position.z > 155, 10);
        SailUntil(play, () =>
        {
            // Past z = 155 the ship is steered 60 units further right each second until the "Back
            // to mission area" alert appears.
            SteerTo(play, player.position.x + 60, 30);
            return play.Show().Contains("text Alert Text: Back to mission area");
        }, 15);
    }

    [Fact]
    public void J24_TappedRelicIsFound_BeatenShipDropsCoinsAndAnItem()
    {
        using Play play = Stage(1);
        play.Do("wait 12");
        // Tapping Relic 1 after 12 s saves Relic1 as 1.
        Tap(play, Find("Relic 1").transform.position);
        play.Do("wait 3");
        Assert.Equal(1, PlayerPrefs.GetInt("Relic1"));
        Assert.Contains("Relic found", play.Show());
        Enemy pirate = Find("Enemy Pirate 1").GetComponent<Enemy>();
        SailUntil(play, () => pirate._EnemyDie, 15);
        int gold = Game()._GoldCollected;
        Assert.NotNull(Find("Item(Clone)"));
        // The beaten pirate leaves an item and at least 9 gold drops, worth at least 45 gold once
        // picked up.
        Assert.True(Engine.SceneObjects().Count(o => o.name == "Gold Drop(Clone)") >= 9);
        play.Do("wait 3.5");
        Assert.True(Game()._GoldCollected >= gold + 45);
    }

    [Fact]
    public void J25_PauseResumeAndLeaveToTheMenu()
    {
        using Play play = Stage(1);
        // Escape toggles the pause: time stops with the panel on, and a second press resumes.
        play.Do("wait 5.1", "key Escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("PanelOn=True", play.Show());
        play.Do("key Escape");
        Assert.Equal(1f, Time.timeScale);
        play.Do("click Hide Canvas Button");
        Assert.DoesNotContain("Pause Button", play.Show());
        Transform view = Find("Main Camera Parent").transform;
        float near = view.position.y;
        // The second Hide click brings the canvas back; the camera button then lifts the view over
        // 20 units within 2 s.
        play.Do("click Hide Canvas Button", "click Camera Button", "wait 2");
        Assert.True(view.position.y > near + 20);
        play.Do("click Pause Button", "click Leave Button", "wait 3.1");
        Assert.Equal("Mainmenu", Engine.SceneName);
    }

    [Fact]
    public void J26_BonusPaysTheCollectedLootOnceMore()
    {
        using Play play = Stage(1);
        play.Do("wait 1");
        Ship()._HealthPoint = 10;
        play.Do("wait 16");
        // Collected gold is set to 100 after the defeat, so the single bonus payout must be
        // exactly 100.
        Game()._GoldCollected = 100;
        int gold = PlayerPrefs.GetInt("PlayerGold");
        play.Do("click Bonus Button");
        // The bonus button can pay only once; a second click finds no active button.
        Assert.Equal("no active button Bonus Button", play.Do("click Bonus Button"));
        Assert.Equal(gold + 100, PlayerPrefs.GetInt("PlayerGold"));
    }

    [Fact]
    public void J27_DangerStageSpawnsWavesAndAWinPaysDoubleAndClearsIt()
    {
        using Play play = Stage(1, Strong.Concat(new object[] { "DangerStage2", 1 }).ToArray());
        // With DangerStage2 saved, wave enemies spawn. The win is forced with GameEnd(true) once
        // the pirate is down.
        SailUntil(play, () => Find("Enemy Wave Type (Nav)(Clone)") != null, 12);
        SailUntil(play, () => Find("Enemy Pirate 1").GetComponent<Enemy>()._EnemyDie, 15);
        play.Do("wait 3.5");
        Game().GameEnd(true);
        int collected = Game()._GoldCollected;
        play.Do("wait 8");
        // Clear bonuses: 1500 when the enemy-destroy panel shows and 3000 when the health-left
        // panel shows; collected gold is paid twice.
        int bonus = (Find("Enemy Destroy Clear Panel") != null ? 1500 : 0) + (Find("Health Point Left Clear Panel") != null ? 3000 : 0);
        Assert.Equal(2 * collected + bonus, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(0, PlayerPrefs.GetInt("DangerStage2"));
    }

    // ---- rules ----

    [Fact]
    public void Rules_BroadsideDamageFallsWithDistanceFromTheHull()
    {
        using Play play = Stage(1);
        play.Do("wait 0.1");
        EnemyManager manager = Find("Enemy Manager").GetComponent<EnemyManager>();
        // A wild enemy is spawned far away at z = -400, made idle and given its ship system by
        // hand so it stays put as a target.
        GameObject wild = UnityEngine.Object.Instantiate(B.Get<GameObject>(manager, "_EnemyWildType"), new Vector3(0, 0, -400), Quaternion.identity);
        wild.GetComponent<EnemyMoving>()._IdleType = true;
        manager.getChildGameObject(wild, "Enemy Ship").GetComponent<EnemyShipManager>().StartEnemyShipSystem();
        Enemy enemy = wild.GetComponent<Enemy>();
        GameObject ball = B.Get<GameObject[]>(Find("Player").GetComponent<PlayerCannonController>(), "_Cannonball")[0];
        // A 100-damage ball lands 12 units above the enemy: 10 units off deals 100, 20 units off
        // 75, 30 units off 50, so each 10 units costs 25.
        foreach (var (dz, damage) in new[] { (10f, 100f), (20f, 75f), (30f, 50f) })
        {
            float hp = enemy._HealthPoint;
            UnityEngine.Object.Instantiate(ball, wild.transform.position + new Vector3(0, 12, dz), Quaternion.identity).GetComponent<PlayerCannonball>()._Damage = 100;
            play.Do("wait 0.05");
            Assert.Equal(damage, hp - enemy._HealthPoint, 2);
        }
    }

    [Fact]
    public void Rules_CrewBandsPickTheCannonballThatMultipliesAttack()
    {
        using Play play = Stage(1);
        play.Do("wait 0.1");
        PlayerCannonController cannons = Find("Player").GetComponent<PlayerCannonController>();
        GameObject[] balls = B.Get<GameObject[]>(cannons, "_Cannonball");
        // Crew of 100 picks ball 0, 101 to 200 ball 1, 201 ball 2 and 301 ball 3.
        foreach (var (crew, band) in new[] { (100f, 0), (101f, 1), (200f, 1), (201f, 2), (301f, 3) })
        {
            Ship()._Sailor = crew;
            cannons.ChangeCannonball();
            Assert.Same(balls[band], B.Get<GameObject>(cannons, "_CurrentCannonball"));
        }
        PlayerCannonball ball = balls[3].GetComponent<PlayerCannonball>();
        // The band-3 ball fired from the player with 11 is expected to deal 44 damage.
        ball.GetSourceShip(Find("Player"), 11);
        Assert.Equal(44f, ball._Damage);
    }

    [Fact]
    public void Rules_OnlyAWinOnTheNewestStageUnlocksTheNext_UpToStage16()
    {
        using Play play = Stage(3, "CurrentStage", 5);
        play.Do("wait 0.1");
        // Winning stage 3 while stage 5 is the newest changes nothing: CurrentStage stays 5 and
        // _StageUnlock is -1.
        Game().GameEnd(true);
        Assert.Equal(5, PlayerPrefs.GetInt("CurrentStage"));
        Assert.Equal(-1, Campaign._StageUnlock);
        PlayerPrefs.SetInt("PlayingStage", 16);
        PlayerPrefs.SetInt("CurrentStage", 16);
        Engine.LoadSceneNow(Map.SceneName(16));
        play.Do("wait 0.1");
        Game().GameEnd(true);
        // Winning the newest stage, 16, does not raise CurrentStage beyond 16.
        Assert.Equal(16, PlayerPrefs.GetInt("CurrentStage"));
    }

    [Fact]
    public void Rules_WinRewards_UntouchablePaysEachTime_RelicsAndStageItemOnce()
    {
        using Play play = Stage(1, "Relic1", 1, "Relic2", 1, "Relic3", 1);
        string item = null;
        for (int win = 1; win <= 2; win++)
        {
            play.Do("wait 0.1");
            // The stage item is the name one past the first tier-1 ship item.
            item = Database.Instance._ItemPlayerPrefsName[Database.Instance.ShipItemStartNumberTier1 + 1];
            Game().GameEnd(true);
            play.Do("wait 8");
            // Each win adds 3000 gold, while diamonds stay at 10 and the item count at 5 after the
            // second win too.
            Assert.Equal(3000 * win, PlayerPrefs.GetInt("PlayerGold"));
            Assert.Equal(10, PlayerPrefs.GetInt("PlayerDiamond"));
            Assert.Equal(5, PlayerPrefs.GetInt(item));
            // The map is reloaded so the second pass wins a fresh copy of stage 1.
            Engine.LoadSceneNow(Map.SceneName(1));
        }
    }
}

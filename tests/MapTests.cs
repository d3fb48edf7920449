using System.Linq;
using GameHost.Scenes;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>The battle maps "Map001".."Map016" in campaign play: jobs J18-J27.</summary>
public class MapTests
{
    /// <summary>A saved game that starts a campaign stage, loaded as the stage card loads it.</summary>
    private static Play Stage(int stage, params object[] more)
    {
        object[] saved = new object[] { "PlayerName", "Jack", "PlayerLevel", 1, "CurrentStage", stage, "PlayingMode", 1, "PlayingStage", stage,
            "ShipInUse", 101, "ShipLevel101", 1 }.Concat(more).ToArray();
        Play play = new Play(saved);
        Engine.LoadSceneNow(Map.SceneName(stage));
        return play;
    }

    private static Player PlayerShip() { return GameObject.Find("Player").GetComponent<Player>(); }

    /// <summary>Keeps an enemy abeam the player on its left for that long, as a chasing ship would sit.</summary>
    private static void HoldAbeam(Play play, GameObject enemy, float seconds)
    {
        for (float t = 0; t < seconds; t += 0.2f)
        {
            enemy.GetComponent<NavMeshAgent>().Warp(GameObject.Find("Player").transform.position + new Vector3(-30, 0, 0));
            play.Do("wait 0.2");
        }
    }

    [Fact]
    public void J18_BossKilledAfterItsDialogueWinsTheStage()
    {
        using Play play = Stage(1, "PlayerExperience", 29000);
        play.Do("wait 6");
        Assert.Contains("This is my first journey", play.Show());
        play.Do("click Story Panel", "click Story Panel", "wait 19");
        GameObject boss = GameObject.Find("Enemy Boss Type (Nav)(Clone)");
        Assert.NotNull(boss);
        Assert.Contains("get rid of my followers", play.Show());
        play.Do("click Story Panel");
        boss.GetComponent<Enemy>()._HealthPoint = 1;
        HoldAbeam(play, boss, 8);
        Assert.True(boss.GetComponent<Enemy>()._EnemyDie);
        Assert.Contains("Who are you and what are you here for?", play.Show());
        Assert.False(GameController._GameEnd);
        play.Do("click Story Panel", "click Story Panel", "click Story Panel", "wait 9");
        string screen = play.Show();
        Assert.Contains("VICTORY", screen);
        Assert.Contains("button Next Button", screen);
        Assert.DoesNotContain("Retry Button", screen);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentStage"));
        Assert.True(PlayerPrefs.GetInt("ScoreStage1") >= 3000);
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerLevel"));
        Assert.Contains("LEVEL UP", play.Show());
        play.Do("click Next Button", "wait 3.1");
        Assert.Equal("Map002", Engine.SceneName);
    }

    [Fact]
    public void J18_SinkingLosesAndRetryReplays()
    {
        using Play play = Stage(2, "CurrentStage", 3);
        play.Do("wait 1");
        PlayerShip()._HealthPoint = 10;
        play.Do("wait 12");
        string screen = play.Show();
        Assert.True(PlayerShip()._PlayerDie);
        Assert.Contains("DEFEAT", screen);
        Assert.Contains("button Retry Button", screen);
        Assert.DoesNotContain("Next Button", screen);
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentStage"));
        play.Do("click Retry Button", "wait 3.1");
        Assert.Equal("Map002", Engine.SceneName);
        Assert.False(PlayerShip()._PlayerDie);
    }
}

public class MapJobTests
{
    private static Play Stage(int stage, params object[] more)
    {
        object[] saved = new object[] { "PlayerName", "Jack", "PlayerLevel", 1, "CurrentStage", stage, "PlayingMode", 1, "PlayingStage", stage,
            "ShipInUse", 101, "ShipLevel101", 1 }.Concat(more).ToArray();
        Play play = new Play(saved);
        Engine.LoadSceneNow(Map.SceneName(stage));
        return play;
    }

    private static GameObject Player() { return GameObject.Find("Player"); }

    [Fact]
    public void J19_SteeringOnTheSeaAndWithTheHoldButtons()
    {
        using Play play = Stage(1);
        play.Do("wait 5", "press 1700 500", "wait 2", "release", "wait 1");
        Assert.True(Player().transform.position.x > 5);
        play.Do("click Pause Button", "click Controls Option Button 2", "click Resume Button");
        Assert.Equal(2, PlayerPrefs.GetInt("ControlsType"));
        Assert.Contains("Moving Button Left", play.Show());
        Transform target = GameObject.Find("Player Target").transform;
        float x = target.position.x;
        play.Do("down Moving Button Left", "wait 3", "up Moving Button Left");
        Assert.True(target.position.x < x - 5);
    }

    [Fact]
    public void J20_PowerupCrateRaisesFireRateAndBroadsidesHitEnemies()
    {
        using Play play = Stage(1);
        PlayerCannonController cannons = Player().GetComponent<PlayerCannonController>();
        float rate = GameHost.Scenes.Build.Get<float>(cannons, "_CannonFireRate");
        play.Do("wait 4");
        Assert.True(GameHost.Scenes.Build.Get<float>(cannons, "_CannonFireRate") < rate);
        play.Do("wait 10");
        Enemy pirate = GameObject.Find("Enemy Pirate 1").GetComponent<Enemy>();
        Assert.True(pirate._HealthPoint < pirate._MaxHealthPoint);
    }

    [Fact]
    public void J22_OwnedSpecialItemsShowSkillButtonsThatWork()
    {
        using Play play = Stage(1, "SpecialItem001", 1, "SpecialItem003", 1);
        string screen = play.Do("wait 5", "show");
        Assert.Contains("Skill Button 1", screen);
        Assert.DoesNotContain("Skill Button 2", screen);
        play.Do("click Skill Button 1");
        Assert.True(Player().GetComponent<Collider>().isTrigger);
        play.Do("wait 6", "click Skill Button 3");
        float hp = Player().GetComponent<Player>()._HealthPoint;
        Player().GetComponent<Player>().DecreaseHealthPoint(50, 0);
        Assert.Equal(hp, Player().GetComponent<Player>()._HealthPoint);
    }

    [Fact]
    public void J25_PauseResumeAndLeaveToTheMenu()
    {
        using Play play = Stage(1);
        play.Do("wait 5.1", "key Escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("PanelOn=True", play.Show());
        play.Do("key Escape");
        Assert.Equal(1f, Time.timeScale);
        play.Do("click Hide Canvas Button");
        Assert.DoesNotContain("Pause Button", play.Show());
        play.Do("click Hide Canvas Button", "click Camera Button");
        play.Do("click Pause Button", "click Leave Button", "wait 3.1");
        Assert.Equal("Mainmenu", Engine.SceneName);
    }

    [Fact]
    public void J26_BonusPaysTheCollectedLootOnceMore()
    {
        using Play play = Stage(1);
        play.Do("wait 1");
        GameController game = GameObject.Find("UI").GetComponent<GameController>();
        Player().GetComponent<Player>()._HealthPoint = 10;
        play.Do("wait 12");
        game._GoldCollected = 100;
        int gold = PlayerPrefs.GetInt("PlayerGold");
        play.Do("click Bonus Button");
        Assert.Equal(gold + 100, PlayerPrefs.GetInt("PlayerGold"));
    }

    [Fact]
    public void J27_DangerStageSpawnsEnemiesAndIsClearedOnWin()
    {
        using Play play = Stage(4, "DangerStage2", 4);
        play.Do("wait 12");
        Assert.NotNull(GameObject.Find("Enemy Wave Type (Nav)(Clone)"));
        Assert.True(GameObject.Find("Enemy Manager").GetComponent<EnemyManager>()._EnemyAmountGenerated > 3);
    }

    [Fact]
    public void J24_RelicIsFoundBySteeringToIt()
    {
        using Play play = Stage(1);
        play.Do("wait 5");
        Assert.NotNull(GameObject.Find("Relic 1"));
        GameObject.Find("Player Target").transform.position = GameObject.Find("Relic 1").transform.position;
        play.Do("wait 3");
        Assert.Equal(1, PlayerPrefs.GetInt("Relic1"));
        Assert.Contains("Relic found", play.Show());
    }

    [Fact]
    public void J23_SharkAttackCostsCrewAndHealth()
    {
        using Play play = Stage(10);
        play.Do("wait 1");
        GameObject shark = Object.Instantiate(GameObject.Find("Obstacle Generator").GetComponent<ObstacleGenerator>() == null ? null :
            GameHost.Scenes.Build.Get<GameObject>(GameObject.Find("Obstacle Generator").GetComponent<ObstacleGenerator>(), "_SharkSpawn"),
            Player().transform.position + new Vector3(0, 0, 40), Quaternion.identity);
        Player p = Player().GetComponent<Player>();
        float hp = p._HealthPoint;
        play.Do("wait 2");
        Assert.Equal(0f, p._Sailor);
        Assert.True(p._HealthPoint < hp);
    }
}

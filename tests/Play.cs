using System;
using System.IO;
using GameHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh game through the start's host: a new PlayerPrefs file and a fixed Random seed.</summary>
public sealed class Play : IDisposable
{
    private readonly string _Prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");

    public Host Host { get; }

    /// <summary>Starts at "Title"; saved keys given as pairs are written first, as a saved game.</summary>
    public Play(params object[] saved)
    {
        Engine.Reset(_Prefs);
        for (int i = 0; i + 1 < saved.Length; i += 2)
        {
            if (saved[i + 1] is string s) PlayerPrefs.SetString((string)saved[i], s);
            else PlayerPrefs.SetInt((string)saved[i], (int)saved[i + 1]);
        }
        PlayerPrefs.Save();
        UnityEngine.Random.InitState(7);
        Host = new Host(_Prefs);
    }

    /// <summary>Runs the commands in turn and returns what the last one printed.</summary>
    public string Do(params string[] commands)
    {
        string output = "";
        foreach (string c in commands) output = Host.Execute(c);
        return output;
    }

    public string Show() { return Host.Execute("show"); }

    /// <summary>Plays the commands that change the scene and returns the name of the scene they load.</summary>
    public string SceneAfter(params string[] commands)
    {
        Do(commands);
        return Engine.SceneName;
    }

    /// <summary>Holds the boss off: idle, as the game's idle type allows, and 300 ahead of the player.</summary>
    public static void HoldOff(GameObject boss)
    {
        boss.GetComponent<EnemyMoving>()._IdleType = true;
        boss.GetComponent<UnityEngine.AI.NavMeshAgent>().Warp(GameObject.Find("Player").transform.position + new Vector3(0, 0, 300));
    }

    public void Dispose() { File.Delete(_Prefs); }
}

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the program does, from the loader with the example's scenes, on a prefs file
/// of its own, drives it with the example's commands, and fails when the game logged an error.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.GetTempFileName();

    protected GameTest() => PlayerPrefs.path = prefs;

    /// <summary>Starts with the given scene and level progress saved, or nothing saved.</summary>
    protected static void Start(string scene = null, int level = 0)
    {
        if (scene != null)
        {
            PlayerPrefs.SetString("scene", scene);
            PlayerPrefs.SetInt("level", level);
        }
        Example.Start();
    }

    protected static string Do(params string[] commands) => string.Concat(commands.Select(Example.Do));

    protected static void Throw() => Do("touch 540 300", "release 540 900");

    /// <summary>Throws the last balls onto the floor, each after the one before has come out.</summary>
    protected static void Miss(int balls)
    {
        for (int i = 0; i < balls; i++)
        {
            Throw();
            Do("hit Floor", "wait 1");
        }
    }

    /// <summary>Throws a ball into each bucket in turn, then waits for the next scene to open.</summary>
    protected static void WinLevel()
    {
        for (int i = 0, buckets = Manager.bucketsRemaining; i < buckets; i++)
        {
            Throw();
            Do($"enter Bucket {i}/Bucket Sensor", "wait 2.5");
        }
        Do("wait 8");
    }

    protected static GameObject CurrentBall => Get<PerfectCamera>("Main Camera").ball;

    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static GameManager Manager => Get<GameManager>("Game Manager");
    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static bool Logged(string line) => Engine.log.Contains(line);

    public void Dispose()
    {
        File.Delete(prefs);
        Assert.DoesNotContain(Engine.log, line => line.StartsWith("ERROR"));
    }
}

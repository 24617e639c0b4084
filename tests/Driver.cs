using System;
using System.IO;
using System.Reflection;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example on a prefs file of the test's own and types its commands.</summary>
public abstract class Driver : IDisposable
{
    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected Driver() => PlayerPrefs.FilePath = prefsFile;

    protected void Start(string enemy = "EnemyT1", int seed = 1)
    {
        PlayerPrefs.FilePath = prefsFile;
        UnityEngine.Random.InitState(seed);
        Game.Start(enemy);
    }

    /// <summary>Writes a save to the test's prefs file before the game starts.</summary>
    protected void Save(params (string key, object value)[] values)
    {
        PlayerPrefs.FilePath = prefsFile;
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in values)
            if (value is float f) PlayerPrefs.SetFloat(key, f);
            else PlayerPrefs.SetInt(key, (int)value);
        PlayerPrefs.Save();
    }

    /// <summary>Runs the commands in order and returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        string printed = "";
        foreach (string command in commands) printed += Game.Execute(command);
        return printed;
    }

    protected static GameObject Find(string path)
    {
        foreach (GameObject o in EngineHost.Objects)
            if (Game.PathOf(o.transform).EndsWith(path) && o.activeInHierarchy) return o;
        return null;
    }

    /// <summary>Starts on a fresh save (or the one given) and plays "Map one".</summary>
    protected void Play(params (string key, object value)[] save)
    {
        if (save.Length > 0) Save(save);
        Start();
        Run("click Play", "wait 0.1");
    }

    /// <summary>Picks a building from the build menu, places it at each tile, and leaves build mode.</summary>
    protected void Build(string building, params (int x, int y)[] tiles)
    {
        Run("click " + building);
        foreach (var (x, y) in tiles) Run($"mouse {x} {y}", "left");
        Run("right", "wait 0.1");
    }

    /// <summary>Places a copy of the map's enemy prefab, as the spawner does, and sets its pace.</summary>
    protected static GameObject SpawnEnemy(float x, float y, float speed = 1.5f)
    {
        GameObject prefab = null;
        foreach (GameObject o in EngineHost.Objects)
            if (o.tag == "Enemy" && o.transform.parent != null && o.transform.parent.name == "Prefabs") prefab = o;
        GameObject enemy = UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
        enemy.GetComponent<Pathfinding.AIPath>().maxSpeed = speed;
        return enemy;
    }

    protected static void StopSpawner() => Find("EnemySpawner").SetActive(false);

    protected static T Field<T>(object target, string name)
        => (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    protected static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    protected static int Amount(string resource) => int.Parse(TextOf("ResourceTable/" + resource));
    protected static string Warning => TextOf("WarningSystem/Warning");

    protected static string TextOf(string path) => Find(path)?.GetComponent<Text>().text;

    public void Dispose()
    {
        Assert.Equal(0, EngineHost.ExceptionCount);
        EngineHost.Quit();
        Time.timeScale = 1;
        File.Delete(prefsFile);
    }
}

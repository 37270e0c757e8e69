using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's world is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes with the example's commands; no frame of a test may throw.
/// </summary>
public abstract class Play : IDisposable
{
    // A fresh Game, its opening text read.
    protected static void Boot(string scene = "Game")
    {
        Commands.Boot(scene);
        if (scene == "Game")
        {
            Do("press Continue");
        }
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
    }

    // Plays frames until done, for at most that many seconds.
    protected static void Until(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds / 0.02f && !done(); i++)
        {
            Engine.Step();
        }
        Assert.True(done());
    }

    protected static T Find<T>(string name, int n = 1) where T : Component
    {
        return Commands.Find<T>(name, n);
    }

    protected static string Text(string name)
    {
        return Find<Text>(name).text;
    }

    protected static int Count(string name)
    {
        return Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == name);
    }

    protected static bool Shown(string name)
    {
        return Count(name) > 0;
    }

    protected static bool At(string name, float x, float z, float within = 0.05f)
    {
        Vector3 position = Find<Transform>(name).position;
        return Vector3.Distance(new Vector3(position.x, 0, position.z), new Vector3(x, 0, z)) < within;
    }

    protected static PlayerStats Player
    {
        get { return Find<PlayerStats>("Player"); }
    }

    protected static int Health()
    {
        return int.Parse(Text("Health").Split(' ')[0]);
    }

    protected static void Add(string pickup, int times = 1)
    {
        Item item = Find<Transform>(pickup).GetComponent<ItemPickup>()?.item ?? Find<ItemPickupSpecial>(pickup).item;
        for (int i = 0; i < times; i++)
        {
            Assert.True(PlayerManager.instance.addToInventory(item));
        }
    }

    public void Dispose()
    {
        Assert.Equal(0, Engine.exceptions);
    }
}

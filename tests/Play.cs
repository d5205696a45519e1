using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the program as the host does: a fresh engine, both scenes, typed commands, and what it printed.
/// </summary>
public sealed class Play : IDisposable
{
    static readonly TextWriter Console0 = Console.Out;
    readonly StringWriter output = new StringWriter();
    public readonly string Prefs;

    public Play(string prefs = null)
    {
        Prefs = prefs ?? Path.GetTempFileName();
        Console.SetOut(output);
        Scenes.Start(Prefs);
    }

    /// <summary>What the program printed since the last call.</summary>
    public string Out()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    public void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Run(line);
        }
    }

    public void Wait(float seconds)
    {
        Engine.Run(seconds);
    }

    public GameObject Find(string name)
    {
        return Commands.Find(name);
    }

    public T Get<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    /// <summary>Takes an object from the game's pool, placed at x, y, as the scripts do.</summary>
    public static GameObject Take(string pool, float x, float y)
    {
        ObjectPoolManager.Instance.objectPoolTable[pool].TryGetNextObject(new Vector3(x, y, 0), Quaternion.identity, out GameObject g);
        return g;
    }

    /// <summary>Presses start in the menu and waits until the game scene runs.</summary>
    public void StartGame()
    {
        Do("click StartButton");
        Wait(1.3f);
        Assert.NotNull(GameManager.Instance);
    }

    public void Dispose()
    {
        Console.SetOut(Console0);
        Assert.Empty(Engine.Errors);
    }
}

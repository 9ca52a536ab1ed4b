using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh PlayerPrefs file and a fresh world, booted as the player boots it.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
    }

    /// <summary>Boots to Battle; a second call restarts the game on the same saved data. setup runs
    /// on the clean world, before the first frame.</summary>
    protected static void Boot(Action setup = null)
    {
        Host.Reset();
        setup?.Invoke();
        Player.Start();
    }

    protected static void Play(params string[] lines)
    {
        foreach (var line in lines)
        {
            Player.Run(line);
        }
    }

    protected static T Get<T>(string path) => Player.Find(path).GetComponent<T>();
    protected static string TextAt(string path) => Get<Text>(path).text;
    protected static bool Active(string path) => Player.Find(path).activeInHierarchy;
    protected static int Printed(string part) => Host.Output.Count(l => l.Contains(part));

    public void Dispose()
    {
        Assert.DoesNotContain(Host.Output, l => l.StartsWith("error:") || l.StartsWith("not active"));
        File.Delete(prefs);
    }
}

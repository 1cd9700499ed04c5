// Shared by the tests: a fresh game through the example's scenes, with its own data folder.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    /// <summary>
    /// A new, empty data folder; prepare may write PlayerPrefs or files into it before the start.
    /// </summary>
    public static string Start(Action<string> prepare = null, int seed = 1)
    {
        string data = Path.Combine(Path.GetTempPath(), "brick-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);

        if (prepare != null)
        {
            EngineHost.Reset();
            EngineHost.SetDataPath(data);
            prepare(data);
            PlayerPrefs.Save();
        }

        UnityEngine.Random.InitState(seed);
        Player.Start(data);
        return data;
    }

    /// <summary>
    /// Starts again on the same data folder, as after quitting the app.
    /// </summary>
    public static void Restart(string data)
    {
        Player.Start(data);
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.Equal(string.Empty, Player.Do(line));
        }
    }

    public static T Find<T>(string name = null) where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectsOfType<T>(true).First(o => name == null || o.name == name);
    }

    public static string Text(string name)
    {
        return Find<UnityEngine.UI.Text>(name).text;
    }

    public static string Scene
    {
        get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
    }
}

using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a cleared engine and the game's statics as at launch, plays the scene
/// that the example builds, and reads what the game shows, stores or prints.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(log);
        Engine.Clear();
        foreach (FieldInfo field in typeof(GameConstants).GetFields())
        {
            if (field.FieldType == typeof(int) || field.FieldType == typeof(bool)) field.SetValue(null, Activator.CreateInstance(field.FieldType));
        }
        GameConstants.activeLevel = GameConstants.toggleAdCheck = GameConstants.activeCharacter = 1;
        TsAdsManager.FirstTimeFlag = false;
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected string Log { get { return log.ToString(); } }

    protected static GamePlayManager Play(int level, Action<GamePlayManager> beforeStart = null)
    {
        Scenes.Open(level.ToString());
        GamePlayManager gpm = Find("GameManager").GetComponent<GamePlayManager>();
        beforeStart?.Invoke(gpm);
        Engine.Run(0);
        return gpm;
    }

    protected static GameObject Find(string name) { return Scenes.Find(name); }

    protected static bool Shown(string name) { return Find(name).activeInHierarchy; }

    protected static string TextOf(string name) { return Find(name).GetComponent<Text>().text; }

    protected static int Cash { get { return PlayerPrefs.GetInt(GameConstants.currency); } }

    protected static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

    protected static int Count(string line, string text) { return line.Split(text).Length - 1; }
}

using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the game: opens the level given as the argument (or CharacterSelection),
/// then reads typed commands until the input ends, and quits.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Open(args.Length > 0 ? args[0] : "1");
        Engine.Run(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
        Engine.Quit();
    }

    /// <summary>
    /// Class.method [args], wait S, show, touch A B, part A B, hit A B, spawn PREFAB AT.
    /// </summary>
    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        int loads = Scenes.Loads;
        try
        {
            switch (words[0])
            {
                case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "show": Show(); break;
                case "touch": Engine.Touch(Scenes.Named(words[1]), Scenes.Named(words[2])); break;
                case "part": Engine.Part(Scenes.Named(words[1]), Scenes.Named(words[2])); break;
                case "hit": Engine.Collide(Scenes.Named(words[1]), Scenes.Named(words[2])); break;
                case "spawn": Console.WriteLine("Spawned " + Scenes.Spawn(words[1], words[2]).name + " at " + words[2]); break;
                default: Call(words); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is IndexOutOfRangeException
            || e is ArgumentException || e is TargetInvocationException)
        {
            Console.WriteLine("Cannot do '" + line + "': " + (e.InnerException ?? e).Message);
        }
        // A scene that the command loaded gets its first frame, as Unity starts it before the player can press anything.
        if (Scenes.Loads != loads) Engine.Run(0);
    }

    /// <summary>Calls a public method on the scene's component, as a button's OnClick does.</summary>
    static void Call(string[] words)
    {
        string[] parts = words[0].Split('.');
        Type type = new[] { typeof(GamePlayManager).Assembly, typeof(Engine).Assembly }
            .Select(a => a.GetType(parts[0])).FirstOrDefault(t => t != null);
        Component target = type == null || parts.Length != 2 ? null : Scenes.FindComponent(type);
        if (target == null) throw new ArgumentException("no component " + parts[0] + " in the scene, or no method named");
        MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == words.Length - 1)
            ?? throw new ArgumentException("no public method " + parts[1] + " with " + (words.Length - 1) + " arguments");
        object[] args = method.GetParameters().Select((p, i) => Convert(p.ParameterType, words[i + 1])).ToArray();
        method.Invoke(target, args);
    }

    static object Convert(Type type, string word)
    {
        if (type == typeof(GameObject)) return Scenes.Named(word);
        if (type == typeof(string)) return word;
        return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }

    /// <summary>Prints the scene's name and each active panel, text and button image.</summary>
    static void Show()
    {
        Console.WriteLine("Scene " + SceneManager.GetActiveScene().name + ", level " + GameConstants.activeLevel + ", enemies dead "
            + GameConstants.enemyDeadCount + ", civilians dead " + GameConstants.civilianDeadCount + ", stars " + GameConstants.starCount);
        foreach (string root in new[] { "Canvas", "Cameras", "Mission" })
        {
            GameObject found = Scenes.Find(root);
            if (found) Show(found.transform, "");
        }
    }

    static void Show(Transform t, string indent)
    {
        if (!t.gameObject.activeSelf) return;
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        Console.WriteLine(indent + t.name + (text != null ? ": " + text.text : "") + (image != null ? ": " + image.sprite : ""));
        foreach (Transform child in t)
        {
            Show(child, indent + "  ");
        }
    }
}

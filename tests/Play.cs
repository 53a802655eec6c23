using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the start does, with its own save folder and a seeded Random.</summary>
public abstract class Play : IDisposable
{
    readonly string saves = Directory.CreateTempSubdirectory().FullName;
    readonly TextWriter standardOut = Console.Out;
    readonly StringWriter log = new StringWriter();

    protected Play()
    {
        Console.SetOut(log);
        Scenes.Boot(saves, 1);
    }

    public void Dispose()
    {
        Console.SetOut(standardOut);
        Directory.Delete(saves, true);
    }

    protected string Log => log.ToString();

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Commands.Run(command);
    }

    /// <summary>In the game: three balls run out; the last one ends the game.</summary>
    protected static void LoseAllLives()
    {
        for (int i = 0; i < 3; i++) Do("click", "wait 5.1");
        Do("wait 0.1");
    }

    protected string SavePath(string file) => Path.Combine(saves, "Highscore." + file);

    /// <summary>The text on screen under that object name; null when none is shown.</summary>
    protected static string Text(string name) =>
        Object.FindObjectsOfType<TextMeshProUGUI>().FirstOrDefault(t => t.gameObject.name == name)?.text;

    protected static bool Shown(string name) => Object.FindObjectsOfType<Transform>().Any(t => t.gameObject.name == name);

    protected static T Get<T>(string word) => Commands.Find(word).GetComponent<T>();

    protected static int Count<T>() where T : Component => Object.FindObjectsOfType<T>().Length;

    protected static float Pending => float.Parse(Text("PendingScore").TrimStart('+'), CultureInfo.InvariantCulture);

    protected static float Total => float.Parse(Text("TotalScore"), CultureInfo.InvariantCulture);

    protected static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
}

/*
 * Reads one command line, drives the running scene through input flags, button listeners, contact
 * messages or moved transforms, then advances the engine one 60th-of-a-second frame (or many for
 * wait) and prints every active text and the time scale. Argument, format and index errors are
 * reported and the screen is still printed, so one bad line does not end the run. The returned
 * flag combines the quit command with Engine.Quit, and the read loop stops on false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>The start's commands: each runs frames and then prints the screen.</summary>
public static class Commands
{
    /// <summary>Runs one command line; false once the start should end.</summary>
    public static bool Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        try
        {
            switch (w[0])
            {
                // Returns before the screen is printed, so quit prints nothing.
                case "quit": return false;
                case "wait":
                    // Seconds become whole frames: "wait 0.5" gives Math.Round(30) = 30 steps,
                    // while "wait 0.005" rounds 0.3 to 0 and runs none.
                    for (int i = (int)Math.Round(Number(w[1]) * 60); i > 0; i--) Engine.Step(Scenes.Frame);
                    break;
                // The flag is cleared at the end of Step, so the click is seen for exactly one
                // frame.
                case "click": Input.mouseButton0Down = true; Engine.Step(Scenes.Frame); break;
                case "tap": Input.touchBegan = true; Engine.Step(Scenes.Frame); break;
                // Case is ignored; an unknown key name throws ArgumentException, which is reported
                // below.
                case "key": Input.keyDown = Enum.Parse<KeyCode>(w[1], true); Engine.Step(Scenes.Frame); break;
                case "press":
                    // Inactive buttons are searched too, so a hidden button is found but not
                    // pressed. Sorting by "not active" puts active ones first when names repeat,
                    // such as the Restart in both pause and game-over windows.
                    Button button = Object.FindObjectsOfType<Button>(true).Where(b => b.gameObject.name == w[1])
                        .OrderBy(b => !b.gameObject.activeInHierarchy).FirstOrDefault();
                    if (button == null) throw new ArgumentException("no button " + w[1]);
                    if (button.interactable && button.gameObject.activeInHierarchy) button.onClick.Invoke();
                    Engine.Step(Scenes.Frame);
                    break;
                case "hit":
                case "enter":
                    // Names match by prefix, so "Ball" finds "Ball(Clone)"; a missing second word
                    // throws IndexOutOfRangeException, which is caught.
                    GameObject a = Find(w[1]), b = Find(w[2]);
                    if (w[0] == "hit")
                    {
                        // Each side gets the message with a contact built from the other object.
                        a.SendMessage("OnCollisionEnter2D", new Collision2D(b));
                        b.SendMessage("OnCollisionEnter2D", new Collision2D(a));
                    }
                    else
                    {
                        // The argument is the other object's Collider2D, or null if it has none.
                        a.SendMessage("OnTriggerEnter2D", b.GetComponent<Collider2D>());
                        b.SendMessage("OnTriggerEnter2D", a.GetComponent<Collider2D>());
                    }
                    Engine.Step(Scenes.Frame);
                    break;
                case "move":
                    Transform moved = Find(w[1]).transform;
                    moved.position = new Vector3(Number(w[2]), Number(w[3]), moved.position.z);
                    Engine.Step(Scenes.Frame);
                    break;
                // Unlike the other commands, look runs no frame.
                case "look": Console.WriteLine(Look(Find(w[1]))); break;
                default: throw new ArgumentException("unknown command");
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            // Only argument, format and index errors land here; any other exception leaves Run.
            Console.WriteLine($"cannot do '{line}': {e.Message}");
        }
        PrintScreen();
        return !Engine.Quit;
    }

    /// <summary>Every active text, by its object's name, and the time scale.</summary>
    public static void PrintScreen()
    {
        foreach (TextMeshProUGUI text in Object.FindObjectsOfType<TextMeshProUGUI>())
            Console.WriteLine($"  {text.gameObject.name}: {text.text}");
        Console.WriteLine($"  time scale: {Time.timeScale}");
    }

    /// <summary>The first active object whose name starts with the word.</summary>
    public static GameObject Find(string word) =>
        Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name.StartsWith(word))
        ?? throw new ArgumentException("no active object " + word);

    /// <summary>
    /// InvariantCulture makes "0.5" parse on any locale; "0,5" throws FormatException and is
    /// reported.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static string Look(GameObject g)
    {
        var parts = new List<string> { $"{g.name}: active {g.activeInHierarchy}", "position " + g.transform.position,
                                        "rotation " + g.transform.eulerAngles.z.ToString("0.0") };
        // Each part is added only when the object has that component.
        if (g.GetComponent<SpriteRenderer>() is SpriteRenderer r) parts.Add($"colour {r.color}, sprite {r.sprite}");
        if (g.GetComponent<Image>() is Image image) parts.Add($"sprite {image.sprite}");
        if (g.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text) parts.Add($"text '{text.text}'");
        if (g.GetComponent<AudioSource>() is AudioSource audio) parts.Add($"audio {audio.clip}, pitch {audio.pitch:0.00}, playing {audio.isPlaying}");
        if (g.GetComponent<Animator>() is Animator animator)
            parts.Add("animator " + string.Join(" ", animator.parameters.Select(p => p.Key + "=" + p.Value)));
        return string.Join(", ", parts);
    }
}

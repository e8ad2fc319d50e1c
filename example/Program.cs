/*
 * Starts the engine on the build scenes from Scenes, then reads standard input one line at a time
 * and turns each line into engine calls: frames, button and axis input, collider contacts,
 * messages or a printout of an object. Main skips blank lines and lines starting with #. Any
 * exception from a command is printed as an error line that quotes the trimmed command, and the
 * loop then goes on to the next line. Time passes only in Wait and Press, since they are the only
 * callers of Engine.Step. The loop ends at end of input or once the engine's quit flag is set.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the Unity player's part on the engine stand-in: loads build scene 0, then runs frames, input and
/// contacts as commands come on standard input, one a line.
/// </summary>
public static class Program
{
    /// <summary>
    /// Real seconds per frame. Engine.Step scales this by Time.timeScale, so with timeScale 0.5
    /// each frame moves the clock by 0.01.
    /// </summary>
    public const double FrameTime = 0.02;

    public static void Main()
    {
        Engine.Start(Scenes.Build);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces count as one separator, so "wait  1" still parses; tabs are not
            // separators.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                // A missing argument arrives here as an IndexOutOfRangeException, a bad number as
                // a FormatException and an unknown object name as the ArgumentException from
                // Named.
                Console.WriteLine("error: " + line.Trim() + ": " + e.Message);
            }
        }
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                Wait(Number(words[1]));
                break;
            case "hold":
            case "release":
                // SetButton marks the change for the next frame number, so a held button first
                // reads as pressed down in the next frame that Wait or Press steps.
                Input.SetButton(words[1], words[0] == "hold");
                break;
            case "press":
                Press(words[1]);
                break;
            case "axis":
                Input.SetAxis(words[1], (float)Number(words[2]));
                break;
            case "touch":
                Engine.Touch(Named(words[1]), Named(words[2]));
                break;
            case "part":
                Engine.Part(Named(words[1]), Named(words[2]));
                break;
            case "click":
                Named(words[1]).SendMessage(words[2]);
                break;
            case "show":
                Show(Named(words[1]));
                break;
            default:
                throw new ArgumentException("unknown command");
        }
    }

    // Frames of FrameTime for that many seconds.
    public static void Wait(double seconds)
    {
        // The seconds are rounded to whole frames with Math.Round, which rounds halves to even:
        // "wait 1" gives 50 frames, "wait 0.01" gives 0.5 and so 0 frames, and a negative time
        // gives none. A quit stops the loop early.
        for (long frames = (long)Math.Round(seconds / FrameTime); frames > 0 && !Engine.QuitRequested; frames--)
        {
            Engine.Step(FrameTime);
        }
    }

    public static void Press(string button)
    {
        Input.SetButton(button, true);
        // Takes two frames in all: GetButtonDown is true in the first frame and GetButtonUp in the
        // second.
        Engine.Step(FrameTime);
        Input.SetButton(button, false);
        Engine.Step(FrameTime);
    }

    /// <summary>
    /// Objects passed to Engine.Prefab are taken out of the engine's list, so a template can't be
    /// named here, but a clone of one can.
    /// </summary>
    public static GameObject Named(string name) => Engine.FindAny(name) ?? throw new ArgumentException("no object named " + name);

    static double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);

    static void Show(GameObject shown)
    {
        Console.WriteLine(shown.name + " in " + SceneManager.GetActiveScene().name + " at " + shown.transform.position
            + ", rotation z " + Format(shown.transform.rotation.eulerAngles.z) + ", " + (shown.activeSelf ? "active" : "inactive")
            + ", timeScale " + Format(Time.timeScale));
        // Walks from the component's own type up to, but not including, Component, so it lists
        // private and static fields from every level. Each line is labelled with the runtime type
        // name, inherited fields included.
        foreach (Component component in shown.GetComponents<Component>())
        {
            for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public
                    | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Console.WriteLine("  " + component.GetType().Name + "." + field.Name + " = " + Format(field.GetValue(field.IsStatic ? null : component)));
                }
            }
        }
    }

    /// <summary>
    /// The order of the cases matters: string comes before IEnumerable because a string is a
    /// sequence of chars, and IDictionary comes before IEnumerable so that entries print as key:
    /// value. A float such as 1.23456 prints as "1.235".
    /// </summary>
    static string Format(object value) => value switch
    {
        null => "null",
        UnityEngine.Object named => named == null ? "null" : named.name,
        string text => text,
        float number => number.ToString("0.###", CultureInfo.InvariantCulture),
        Quaternion rotation => rotation.eulerAngles.ToString(),
        IDictionary items => "{" + string.Join(", ", items.Keys.Cast<object>().Select(k => Format(k) + ": " + Format(items[k]))) + "}",
        IEnumerable items => "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]",
        _ => Convert.ToString(value, CultureInfo.InvariantCulture),
    };
}

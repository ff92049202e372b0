// The host program: does Unity's part for the game. It starts the login server stand-in (unless the settings name
// another server), registers the scenes and prefabs (Scenes.cs), loads scene 0 and runs the player loop at a fixed
// frame time, taking a user's clicks, typing and keys as commands on standard input, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Runs until Engine.hasQuit is set, standard input ends, or a quit command arrives.
    /// </summary>
    public static void Main()
    {
        LoginServer server = LoginServer.FromSettings();
        // The server is started before Host.Start, so it is already listening when scene 0 loads
        // and runs its first half second.
        if (server != null) server.Start();
        Host.Start();
        string line;
        while (!Engine.hasQuit && (line = Console.ReadLine()) != null)
            if (!Host.Command(line)) break;
        // Reached on each of the three ways out of the loop, so a started server is stopped in all
        // of them.
        if (server != null) server.Stop();
    }
}

/// <summary>
/// Turns command lines into engine input and writes its findings to standard output; it keeps no
/// state of its own, so each command works on the scene as it is at that moment.
/// </summary>
public static class Host
{
    /// <summary>
    /// Game time run after start-up, after each command, and in place of an unreadable wait value.
    /// </summary>
    public const float CommandTime = 0.5f;

    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        // Runs half a second before the first command is read, so scene 0's start-up has happened
        // by then.
        Engine.Run(CommandTime);
    }

    /// <summary>Runs one command, then half a second of game time; false for quit.</summary>
    public static bool Command(string line)
    {
        // At most three parts, so the third keeps its inner spaces: "type Name hello world" gives
        // "type", "Name" and "hello world".
        string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return true;
        string verb = parts[0], name = parts.Length > 1 ? parts[1] : string.Empty, rest = parts.Length > 2 ? parts[2] : string.Empty;
        // Only wait changes this, so every other command is followed by half a second.
        float seconds = CommandTime;
        switch (verb)
        {
            case "quit": return false;
            case "show": Console.Write(Show()); break;
            case "wait": if (!float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) { Console.WriteLine("not a number: " + name); seconds = CommandTime; } break;
            // A click sends down, up and click to the same object in that order.
            case "click": Pointer(name, rest, PointerEvent.Down, PointerEvent.Up, PointerEvent.Click); break;
            case "press": Pointer(name, rest, PointerEvent.Down); break;
            case "release": Pointer(name, rest, PointerEvent.Up); break;
            case "type": Type(name, rest); break;
            case "submit": Submit(name); break;
            // Name and rest are joined again so that typed text with spaces arrives whole.
            case "keyboard": if (!TouchScreenKeyboard.Type((name + " " + rest).Trim())) Console.WriteLine("no keyboard is open"); break;
            // The key goes down, one Engine.Step runs, then it goes up, so the down state lasts
            // for that step before the release.
            case "key": Key(name, true); Engine.Step(); Key(name, false); break;
            case "keydown": Key(name, true); break;
            case "keyup": Key(name, false); break;
            default: Console.WriteLine("unknown command: " + verb); break;
        }
        // Also runs after unknown or failed commands, so time moves on after any line but quit.
        Engine.Run(seconds);
        return true;
    }

    static void Key(string name, bool down)
    {
        KeyCode key;
        // Case is ignored, so "space" and "Space" both parse; a digit string also parses, as its
        // numeric value.
        if (Enum.TryParse(name, true, out key)) Input.SetKey(key, down);
        else Console.WriteLine("no such key: " + name);
    }

    /// <summary>
    /// Arguments are an optional x y pair, then an optional tap count, told apart by parity: "3" is
    /// three taps at the object, "10 20" one tap at (10, 20), "10 20 2" two taps there; a tap count
    /// of zero or less sends nothing.
    /// </summary>
    static void Pointer(string name, string arguments, params PointerEvent[] events)
    {
        GameObject go = Find(name);
        if (go == null) return;
        // The default point is the object's position with z dropped.
        Vector2 at = go.transform.position;
        string[] numbers = arguments.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        float x = 0f, y = 0f;
        int taps = 1;
        if ((numbers.Length >= 2 && !(float.TryParse(numbers[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(numbers[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)))
            || (numbers.Length % 2 == 1 && !int.TryParse(numbers[numbers.Length - 1], out taps))) { Console.WriteLine("not numbers: " + arguments); return; }
        if (numbers.Length >= 2) at = new Vector2(x, y);
        for (int tap = 0; tap < taps; tap++)
        {
            // Taps after the first are 0.1 seconds of game time apart.
            if (tap > 0) Engine.Run(0.1f);
            bool taken = false;
            // The non-short-circuit |= sends every event of the tap even after one has been taken.
            foreach (PointerEvent e in events) taken |= EventSystem.Send(go, e, at);
            // If no event of a tap is taken, the remaining taps are not sent.
            if (!taken) { Console.WriteLine(name + " does not take it"); return; }
        }
    }

    /// <summary>
    /// Null when the object is missing or cannot take text; Find has already reported the first
    /// case.
    /// </summary>
    static InputField Field(string name)
    {
        GameObject go = Find(name);
        InputField field = go == null ? null : go.GetComponent<InputField>();
        // go != null keeps a missing object from getting a second message.
        if (go != null && (field == null || !field.isActiveAndEnabled || !field.IsInteractable() || !Visible(go)))
        {
            Console.WriteLine("cannot type into " + name);
            return null;
        }
        return field;
    }

    static void Type(string name, string text)
    {
        InputField field = Field(name);
        // The whole text is replaced at once.
        if (field != null) field.text = text;
    }

    static void Submit(string name)
    {
        InputField field = Field(name);
        if (field != null) field.OnSubmit(new BaseEventData(null));
    }

    /// <summary>The active object with this name, path ending or text, a visible one first.</summary>
    public static GameObject Find(string name)
    {
        GameObject found = null;
        foreach (GameObject go in Objects())
        {
            Text text = go.GetComponent<Text>();
            // An object matches by its own name, by a path ending after a slash (so "Panel/OK"
            // picks a nested OK), or by the exact content of its Text.
            if (go.name != name && !Path(go).EndsWith("/" + name) && (text == null || text.text != name)) continue;
            if (Visible(go)) return go;
            // A hidden match is kept only as a fallback, so a visible match later in the order
            // still wins.
            if (found == null) found = go;
        }
        if (found == null) Console.WriteLine("no such object: " + name);
        return found;
    }

    static List<GameObject> Objects()
    {
        // Roots go by canvas sorting order, lowest first, and OrderBy is stable, so equal orders
        // keep the engine's root order; each root is followed by its descendants from
        // GetComponentsInChildren, the root itself included.
        return Engine.GetRootObjects().OrderBy(Order).SelectMany(root => root.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).ToList();
    }

    static int Order(GameObject root)
    {
        Canvas canvas = root.GetComponent<Canvas>();
        // A root without a Canvas sorts as if its order were 0.
        return canvas == null ? 0 : canvas.sortingOrder;
    }

    static string Path(GameObject go)
    {
        Transform parent = go.transform.parent;
        // Builds the slash-joined name path from the root down, such as "Canvas/Panel/OK".
        return parent == null ? go.name : Path(parent.gameObject) + "/" + go.name;
    }

    static bool Visible(GameObject go)
    {
        if (!go.activeInHierarchy) return false;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            // A CanvasGroup on the object or on any ancestor with alpha at or below 0.001 hides
            // it, so a group faded nearly to zero already counts as hidden.
            if (group != null && group.alpha <= 0.001f) return false;
        }
        return true;
    }

    /// <summary>The screen: each visible object with a text, field, toggle, slider or pointer handler.</summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject go in Objects())
        {
            if (!Visible(go)) continue;
            List<string> parts = new List<string>();
            InputField field = go.GetComponent<InputField>();
            Toggle toggle = go.GetComponent<Toggle>();
            Slider slider = go.GetComponent<Slider>();
            Text text = go.GetComponent<Text>();
            // A field shows its text and is marked locked when it is disabled or not interactable.
            if (field != null) parts.Add("[input \"" + field.text + "\"" + (field.isActiveAndEnabled && field.IsInteractable() ? "]" : " locked]"));
            else if (toggle != null) parts.Add(toggle.isOn ? "[on]" : "[off]");
            else if (slider != null) parts.Add("[" + slider.value + " of " + slider.maxValue + "]");
            else if (go.GetComponent<IEventSystemHandler>() != null)
            {
                Selectable selectable = go.GetComponent<Selectable>();
                parts.Add(selectable != null && !selectable.IsInteractable() ? "[button off]" : "[button]");
            }
            // Rich-text tags are stripped and line breaks become " | ": "Hi<b>!</b>\n" becomes
            // "Hi! | ", then the trailing separator is trimmed to "Hi!".
            if (text != null && text.isActiveAndEnabled) parts.Add(Regex.Replace(text.text, "<[^>]*>", string.Empty).Replace("\n", " | ").TrimEnd(' ', '|'));
            // Objects with no tag and no active text are left off the screen.
            if (parts.Count > 0) screen.AppendLine(Path(go) + ": " + string.Join(" ", parts));
        }
        return screen.ToString();
    }
}

// The start: loads main_menu and plays the scenes on typed lines, doing the engine's part (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Last text printed for each text component, so Print writes only changes. A component not yet
    /// in the map counts as "", so a text that starts empty is not printed until it gets content.
    /// </summary>
    static readonly Dictionary<Component, string> shown = new Dictionary<Component, string>();
    /// <summary>
    /// Object last hovered, kept so that the next hover first sends it pointer-exit and then sends
    /// pointer-enter to the new object.
    /// </summary>
    static GameObject hovered;

    public static void Main()
    {
        Start("main_menu");
        string line;
        // Ends at end of input or once Application.Quit has set quitRequested.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Run(line);
            Print();
        }
    }

    /// <summary>Loads the scene and runs its first frame.</summary>
    public static void Start(string scene)
    {
        // Must come before Load, which looks up the scene's builder by name. Registering again
        // overwrites the same two entries, so calling Start twice is harmless.
        Scenes.Register();
        Engine.Load(scene);
        // The first frame runs Start on every active behaviour before their first updates.
        Engine.Frame();
    }

    /// <summary>Plays one typed line: [N] keys and axes, click Method, or hover Name.</summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // "click Play" calls the public parameterless method of that name on the first
        // MainMenuButtons among active objects, then runs one frame.
        if (words.Length == 2 && words[0] == "click")
        {
            // As the menu's button would, during a frame.
            typeof(MainMenuButtons).GetMethod(words[1]).Invoke(UnityEngine.Object.FindObjectsOfType<MainMenuButtons>()[0], null);
            Engine.Frame();
            return;
        }
        if (words.Length == 2 && words[0] == "hover")
        {
            // Handlers get null as event data.
            if (hovered != null) foreach (IPointerExitHandler h in hovered.GetComponents<IPointerExitHandler>()) h.OnPointerExit(null);
            // Find searches only active objects, by name or path.
            hovered = GameObject.Find(words[1]);
            foreach (IPointerEnterHandler h in hovered.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(null);
            Engine.Frame();
            return;
        }
        // A first word made only of digits is a frame count. For example, "30 Space Horizontal=1"
        // holds Space and Horizontal at 1 for 30 frames. "0 Space" sets the input but runs no
        // frame. An empty line runs one frame with nothing held.
        bool counted = words.Length > 0 && words[0].All(char.IsDigit);
        int frames = counted ? int.Parse(words[0]) : 1;
        var keys = new List<KeyCode>();
        var axes = new Dictionary<string, float>();
        foreach (string word in words.Skip(counted ? 1 : 0))
        {
            string[] axis = word.Split('=');
            // Invariant culture makes "0.5" parse in any locale. A word without '=' must be an
            // exact KeyCode name, or Enum.Parse throws.
            if (axis.Length == 2) axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
            else keys.Add(Enum.Parse<KeyCode>(word));
        }
        // Replaces the whole held set, so any key not on this line is released.
        Input.Hold(keys, axes);
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    /// <summary>The player's position, then each UI text that changed.</summary>
    static void Print()
    {
        GameObject player = GameObject.Find("PlayerContainer");
        if (player != null) Console.WriteLine("Player: " + player.transform.position);
        // Texts on active objects only. World-space TextMeshPro texts also show their colour, so a
        // hover tint prints as a change.
        var texts = UnityEngine.Object.FindObjectsOfType<Text>().Select(t => ((Component)t, t.text))
            .Concat(UnityEngine.Object.FindObjectsOfType<TMP_Text>().Select(t => ((Component)t, t is TextMeshPro ? $"{t.text} ({t.color})" : t.text)));
        foreach ((Component text, string value) in texts)
        {
            if (shown.GetValueOrDefault(text, "") == value) continue;
            shown[text] = value;
            // Newlines become " | " so each text stays on one output line.
            Console.WriteLine(text.name + ": " + value.Replace("\n", " | "));
        }
    }
}

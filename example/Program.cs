/*
 * Drives the simulated game from the console. Start resets the engine, registers the ReleaseScene
 * builder and adds one scene for the host and one for each phone. Main then reads lines and hands
 * each one to Do. Do turns a command into a click, a tap, a key press, text entry, a dropdown
 * value or a run of frames; click, tap and key each run one frame afterwards so scripts react to
 * them. Show and ScreenPoint turn a scene's active objects back into text and tap coordinates. Log
 * lines reach the console through Print, which drops repeats.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds ReleaseScene for the host screen and each phone, runs the frames and
/// turns typed lines into clicks, taps and keys. The log is printed as it goes.
/// </summary>
public static class Program
{
    const string Help = "commands: run <seconds> | click <device> <button> | tap <device> <x> <y> | key <device> <key>\n"
        + "          type <device> <name> | mode <0-2> | show <device> | quit      (devices: host, phone1, ...)";

    public static int Main(string[] args)
    {
        // When an argument is given, it is the phone count; without one, three phones are added
        // besides the host.
        int phones = args.Length > 0 ? int.Parse(args[0]) : 3;
        Start(phones);
        // Engine.Reset inside Start clears Logged, so the printer is attached only afterwards. Log
        // lines written while the scenes are built stay in Engine.Log but aren't printed.
        Engine.Logged = Print;
        Console.WriteLine(Help);
        string line;
        // The loop ends when a script sets QuitRequested, when input reaches end of stream
        // (ReadLine returns null), or on quit.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            if (line.Trim().Length == 0) continue;
            string answer = Do(line);
            // Lines that Print suppressed while the command ran are reported as one count before
            // its answer, then the count starts over.
            if (repeats > 0) Console.WriteLine("(" + repeats + " repeated log lines not shown)");
            repeats = 0;
            Console.WriteLine(answer);
        }
        return 0;
    }

    /// <summary>
    /// The last 16 distinct lines printed, oldest first.
    /// </summary>
    static readonly System.Collections.Generic.Queue<string> recent = new System.Collections.Generic.Queue<string>();
    static int repeats;

    /// <summary>Prints a log line, but not one that stands among the last few printed.</summary>
    static void Print(string line)
    {
        // A suppressed line is not queued again. A line logged every frame therefore stays hidden
        // until 16 newer distinct lines have pushed its earlier copy out.
        if (recent.Contains(line)) { repeats++; return; }
        recent.Enqueue(line);
        if (recent.Count > 16) recent.Dequeue();
        Console.WriteLine(line);
    }

    /// <summary>A fresh engine with the host screen and that many phones.</summary>
    public static void Start(int phones, int seed = 1)
    {
        // Reset empties Builders as well as the scenes. Register must follow it and come before
        // AddScene, which builds the scene at once.
        Engine.Reset(seed);
        ReleaseScene.Register();
        Engine.AddScene("host", "ReleaseScene");
        // Devices are named host, phone1, phone2 and so on, and each builds its own full
        // ReleaseScene.
        for (int i = 1; i <= phones; i++) Engine.AddScene("phone" + i, "ReleaseScene");
    }

    public static Scene Device(string name)
    {
        // Null for an unknown name; the commands then throw NullReferenceException, which Do turns
        // into the help text.
        return Engine.Scenes.FirstOrDefault(s => s.device == name);
    }

    /// <summary>Finds a component among a device's active objects.</summary>
    public static T Find<T>(string device, string name) where T : Component
    {
        // Takes the first object in the scene's list with that name that is active in the
        // hierarchy and has a T. Inactive panels are skipped, so a button on a hidden menu counts
        // as absent.
        var go = Device(device)?.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && o.GetComponent<T>() != null);
        return go == null ? null : go.GetComponent<T>();
    }

    /// <summary>Runs one typed line and tells what came of it.</summary>
    public static string Do(string line)
    {
        // Runs of spaces are dropped, so extra spaces between words do no harm. A line of spaces
        // gives no words, and words[0] then throws IndexOutOfRangeException, which is caught
        // below.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                case "run":
                    // Numbers are read with the invariant culture, so the decimal separator is a
                    // dot: run 1.5 runs Math.Round(1.5 * 60) = 90 frames.
                    Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return "t = " + Engine.Now.ToString("0.00") + " s";
                case "click":
                    return Click(words[1], words[2]);
                case "tap":
                    // The tap goes into that device's input state, and one frame is run so the
                    // device's scripts can read it.
                    Device(words[1]).input.Tap(new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)));
                    Engine.Frame();
                    return "tapped";
                case "key":
                    // Key names match KeyCode members ignoring case; an unknown name throws
                    // ArgumentException and gets the help text.
                    Device(words[1]).input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[2], true));
                    Engine.Frame();
                    return "pressed " + words[2];
                case "type":
                    // Everything after the device name, joined with single spaces, becomes the
                    // NameField text. No frame runs, so scripts first see it on the next command
                    // that runs one.
                    Find<Text>(words[1], "NameField").text = string.Join(" ", words.Skip(2));
                    return "name field: " + string.Join(" ", words.Skip(2));
                case "mode":
                    // This always sets the host's dropdown; the value isn't range-checked here.
                    Find<Dropdown>("host", "GameMode").value = int.Parse(words[1]);
                    return "game mode " + words[1];
                case "show":
                    return Show(words[1]);
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException)
        {
            // Missing words, bad numbers, unknown key names and unknown devices all end here with
            // the same answer as an unknown command.
            return "? " + line + "\n" + Help;
        }
        return "? " + line + "\n" + Help;
    }

    /// <summary>Clicks a named button; it works only while active and interactable.</summary>
    public static string Click(string device, string name)
    {
        var button = Find<Button>(device, name);
        // Find only sees active objects, so a button on an inactive panel gets this answer too.
        if (button == null) return "no button " + name + " on " + device + "'s screen";
        if (!button.interactable) return name + " can't be pressed now";
        var previous = Engine.Current;
        // Code the click runs belongs to the clicked device. SceneManager.LoadScene queues a load
        // only on Engine.Current, and exceptions logged through Engine.Fail are tagged with its
        // device.
        Engine.Current = Device(device);
        button.OnPointerClick(new PointerEventData());
        Engine.Current = previous;
        // The frame lets scripts react to the click, and any load the click queued is done when
        // Scene.Step starts.
        Engine.Frame();
        return "clicked " + name;
    }

    /// <summary>What a device's screen shows: active texts, images, buttons and the sequencer.</summary>
    public static string Show(string device)
    {
        var scene = Device(device);
        // The header shows simulated time, which is the frame count divided by 60.
        var lines = new System.Collections.Generic.List<string> { "== " + device + " at " + Engine.Now.ToString("0.00") + " s" };
        foreach (var go in scene.objects.Where(o => o.activeInHierarchy))
        {
            var button = go.GetComponent<Button>();
            var text = go.GetComponent<Text>();
            var image = go.GetComponent<Image>();
            // Each active object gives at most one of button, text or image, preferred in that
            // order. A text is left out when its parent has a Button, because Press gives every
            // button a label child carrying its name. Newlines become spaces to keep one line per
            // entry.
            if (button != null) lines.Add("[" + go.name + "]" + (button.interactable ? "" : " (can't press)"));
            else if (text != null && text.enabled && !string.IsNullOrEmpty(text.text) && go.transform.parent?.GetComponent<Button>() == null) lines.Add("\"" + text.text.Replace("\n", " ") + "\"");
            else if (image != null && image.enabled && image.sprite != null) lines.Add("image " + go.name + ": " + image.sprite.name);
            // Sprites are reported apart from the choice above. A renderer with no sprite still
            // counts when its Animator has a controller, and is shown as animated plus the
            // controller's name.
            var sprite = go.GetComponent<SpriteRenderer>();
            var animator = go.GetComponent<Animator>();
            if (sprite != null && sprite.enabled && (sprite.sprite != null || animator?.runtimeAnimatorController != null))
                lines.Add("sprite " + go.name + ": " + (sprite.sprite != null ? sprite.sprite.name : "animated " + animator.runtimeAnimatorController.name));
        }
        // Each active sequencer row gets one line: its label, then a grid with x for an active
        // note, a dot for an inactive one and a space for a step without a note, then where to
        // tap.
        foreach (var row in scene.objects.Where(o => o.activeInHierarchy && o.GetComponent<InstrumentTrackUI>() != null))
        {
            var steps = row.GetComponent<InstrumentTrackUI>().NoteUIs;
            var grid = new string(steps.Select(s => s.note == null ? ' ' : s.note.isActive() ? 'x' : '.').ToArray());
            // The tap hint is the first step's screen point plus the gap to the second step times
            // n. With the first step at (400, 600) and the second at x 460, the step with index 3
            // is tapped at 580 600. A row needs at least two steps for this.
            Vector2 first = ScreenPoint(scene, steps[0].transform.position), next = ScreenPoint(scene, steps[1].transform.position);
            lines.Add(row.GetComponent<InstrumentTrackUI>().trackUIText.text.PadRight(12) + " |" + grid + "|  tap " + first.x.ToString("0") + " " + first.y.ToString("0") + " + n*" + (next.x - first.x).ToString("0"));
        }
        return string.Join("\n", lines);
    }

    /// <summary>Where a world point is on a device's screen, through its main camera.</summary>
    public static Vector2 ScreenPoint(Scene scene, Vector3 world)
    {
        // Uses the first active object tagged MainCamera; First throws when there is none.
        var camera = scene.objects.First(o => o.tag == "MainCamera" && o.activeInHierarchy).GetComponent<Camera>();
        // Orthographic mapping: half the screen height covers orthographicSize world units. On the
        // default 1600 by 1000 screen with size 5, one unit is 100 pixels, and with the camera at
        // x 0, y 0 the world point (2, -1) lands at (1000, 400).
        float perUnit = scene.screen.height / 2f / camera.orthographicSize;
        var c = camera.transform.position;
        return new Vector2(scene.screen.width / 2f + (world.x - c.x) * perUnit, scene.screen.height / 2f + (world.y - c.y) * perUnit);
    }
}

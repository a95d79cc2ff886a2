/*
 * Drives the registered scenes from the console. A background thread queues standard-input lines
 * while the main loop runs Host frames at the FrameTime pace, prints the scene name whenever it
 * changes, and carries out at most one command per frame. Command splits off the verb and
 * dispatches to Click, to inline type and pick handling, to a wait countdown, or to Show, which
 * walks the hierarchy through Describe. Find is the shared lookup, and it turns a missing active
 * object into an exception that the loop reports.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: loads "Splash", runs frames paced to the clock and reads one command
/// a line from standard input: click, type, pick, wait, show, quit.
/// </summary>
public static class Program
{
    static string shownScene;

    public static void Main()
    {
        Scenes.RegisterAll();
        ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
        bool inputEnded = false;
        // Console reads run on a background thread so the frame loop never blocks on them; lines
        // queue in arrival order, and inputEnded marks the end of input.
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                typed.Enqueue(line);
            inputEnded = true;
        });
        reader.IsBackground = true;
        reader.Start();

        Host.LoadNow("Splash");
        SayScene();
        Stopwatch clock = Stopwatch.StartNew();
        long frames = 0;
        int waitFrames = 0;
        while (!Host.QuitRequested)
        {
            int loadsBefore = Host.ScenesLoaded;
            Host.Frame();
            frames++;
            SayScene();
            // Milliseconds the loop is ahead of the schedule frames × FrameTime. At a FrameTime of
            // 0.02 s, frame 50 is due at 1000 ms, so at 980 ms elapsed the loop sleeps 20 ms. When
            // it is behind, it does not sleep and the next frame follows at once.
            int ahead = (int)(frames * Host.FrameTime * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0)
                Thread.Sleep(ahead);

            // Commands wait for the Start menu, for a scene just loaded to start, and for a wait.
            if (Host.ActiveScene == "Splash" || Host.ScenesLoaded != loadsBefore)
                continue;
            // Each frame uses up one frame of a pending wait, and no command is read until the
            // wait is spent.
            if (waitFrames > 0)
            {
                waitFrames--;
                continue;
            }
            string command;
            if (!typed.TryDequeue(out command))
            {
                // End of input stops the loop only once the queue is drained, so trailing commands
                // still run.
                if (inputEnded && typed.IsEmpty)
                    break;
                continue;
            }
            command = command.Trim();
            if (command.Length == 0 || command.StartsWith("#"))
                continue;
            Console.WriteLine("> " + command);
            if (command == "quit")
                break;
            try
            {
                // The callback lets a wait set waitFrames. An exception, such as a missing object,
                // is printed and the loop continues.
                Console.WriteLine(Command(command, n => waitFrames = n));
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }
        }
    }

    static void SayScene()
    {
        if (Host.ActiveScene != shownScene)
        {
            shownScene = Host.ActiveScene;
            Console.WriteLine("Scene: " + shownScene);
        }
    }

    /// <summary>
    /// Carries out one command. A wait hands its number of frames to runFrames; the others run no
    /// frames themselves.
    /// </summary>
    public static string Command(string line, Action<int> runFrames)
    {
        string[] words = line.Split(' ');
        string verb = words[0];
        string rest = line.Substring(verb.Length).Trim();
        switch (verb)
        {
            case "click":
                return Click(rest);
            case "type":
            {
                // The path is the longest run of words from the start that names an active object.
                int split = rest.Length;
                // For "Canvas/Profile Panel/Name Ann Lee", neither the whole line nor "…Name Ann"
                // is found, but "Canvas/Profile Panel/Name" is, so the text becomes "Ann Lee".
                // When no prefix matches, split ends at -1 and the whole rest is taken as the
                // path, which Find then rejects.
                while (split > 0 && GameObject.Find(rest.Substring(0, split)) == null)
                    split = rest.LastIndexOf(' ', split - 1);
                string path = split < 0 ? rest : rest.Substring(0, split);
                string text = split < 0 ? string.Empty : rest.Substring(split).TrimStart(' ');
                InputField field = Find(path).GetComponent<InputField>();
                field.text = text;
                // The field's end-edit handlers are invoked directly with the typed text.
                field.onEndEdit.Invoke(text);
                return "typed \"" + text + "\"";
            }
            case "pick":
            {
                // The index is the last word. A line with no space makes Substring throw, and Main
                // reports that as an error.
                int split = rest.LastIndexOf(' ');
                Dropdown dropdown = Find(rest.Substring(0, split)).GetComponent<Dropdown>();
                dropdown.value = int.Parse(rest.Substring(split + 1));
                return "picked " + dropdown.options[dropdown.value].text;
            }
            case "wait":
                // Seconds are parsed independently of culture and rounded to whole frames; at a
                // FrameTime of 0.02 s, "wait 1.5" gives 75 frames.
                runFrames((int)Math.Round(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture) / Host.FrameTime));
                return "waited " + rest + " s";
            case "show":
                return Show(rest);
            default:
                return "Unknown command. Use click, type, pick, wait, show or quit.";
        }
    }

    public static GameObject Find(string path)
    {
        // GameObject.Find sees only active objects, so anything under a deactivated panel cannot
        // be clicked, typed into or shown until a script activates it.
        GameObject go = GameObject.Find(path);
        if (go == null)
            throw new ArgumentException("No active object at " + path);
        return go;
    }

    public static string Click(string path)
    {
        GameObject go = Find(path);
        Button button = go.GetComponent<Button>();
        if (button == null)
            return path + " is not a button";
        if (!button.interactable)
            return path + " is not interactable";
        // The button becomes the current selection before its handlers run, so a handler that
        // reads the selection sees the clicked object.
        EventSystem.current.currentSelectedGameObject = go;
        button.onClick.Invoke();
        return "clicked " + path;
    }

    /// <summary>The active objects under a path (all scene roots when empty), one a line.</summary>
    public static string Show(string path)
    {
        System.Text.StringBuilder text = new System.Text.StringBuilder();
        if (path.Length == 0)
        {
            foreach (GameObject root in UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.parent == null).Select(t => t.gameObject))
                Describe(root, 0, text);
        }
        else
            Describe(Find(path), 0, text);
        return text.ToString().TrimEnd();
    }

    static void Describe(GameObject go, int depth, System.Text.StringBuilder text)
    {
        // An inactive object is left out of the listing together with its whole subtree.
        if (!go.activeSelf)
            return;
        text.Append(new string(' ', depth * 2)).Append(go.name);
        Text label = go.GetComponent<Text>();
        if (label != null && label.text.Length > 0)
            text.Append(" \"").Append(label.text).Append('"');
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null)
            text.Append(" [").Append(image.sprite.name).Append(']');
        InputField field = go.GetComponent<InputField>();
        if (field != null)
            text.Append(" input \"").Append(field.text).Append('"');
        Dropdown dropdown = go.GetComponent<Dropdown>();
        if (dropdown != null && dropdown.options.Count > 0)
            text.Append(" picked \"").Append(dropdown.options[dropdown.value].text).Append('"');
        PieceScript piece = go.GetComponent<PieceScript>();
        // A placed ID of 0 is reported as the yard; any other value is printed as the square
        // number.
        if (piece != null)
            text.Append(piece.currentlyPlacedID == 0 ? " in the yard" : " on square " + piece.currentlyPlacedID);
        Button button = go.GetComponent<Button>();
        if (button != null && !button.interactable)
            text.Append(" (not interactable)");
        // Objects hidden by zero scale stay active, so they are listed and marked rather than
        // skipped.
        if (go.transform.localScale == Vector3.zero)
            text.Append(" (scaled to 0)");
        text.AppendLine();
        for (int i = 0; i < go.transform.childCount; i++)
            Describe(go.transform.GetChild(i).gameObject, depth + 1, text);
    }
}

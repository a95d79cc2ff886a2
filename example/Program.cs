using System;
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
        Host.LoadNow("Splash");
        while (Host.ActiveScene == "Splash" && !Host.QuitRequested)
            RunPaced(1);
        RunPaced(1);

        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            if (line == "quit")
                break;
            try
            {
                Console.WriteLine(Command(line, RunPaced));
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e);
            }
        }
    }

    static void RunPaced(int frames)
    {
        Stopwatch clock = Stopwatch.StartNew();
        for (int i = 0; i < frames && !Host.QuitRequested; i++)
        {
            Host.Frame();
            SayScene();
            int ahead = (int)((i + 1) * Host.FrameTime * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0)
                Thread.Sleep(ahead);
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

    /// <summary>Carries out one command; runFrames runs the frames that follow it.</summary>
    public static string Command(string line, Action<int> runFrames)
    {
        string[] words = line.Split(' ');
        string verb = words[0];
        string rest = line.Substring(verb.Length).Trim();
        string result;
        switch (verb)
        {
            case "click":
                result = Click(rest);
                break;
            case "type":
            {
                int split = rest.LastIndexOf(' ');
                string path = split < 0 ? rest : rest.Substring(0, split);
                string text = split < 0 ? string.Empty : rest.Substring(split + 1);
                InputField field = Find(path).GetComponent<InputField>();
                field.text = text;
                field.onEndEdit.Invoke(text);
                result = "typed \"" + text + "\"";
                break;
            }
            case "pick":
            {
                int split = rest.LastIndexOf(' ');
                Dropdown dropdown = Find(rest.Substring(0, split)).GetComponent<Dropdown>();
                dropdown.value = int.Parse(rest.Substring(split + 1));
                result = "picked " + dropdown.options[dropdown.value].text;
                break;
            }
            case "wait":
                runFrames((int)Math.Round(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture) / Host.FrameTime));
                return "waited " + rest + " s";
            case "show":
                return Show(rest);
            default:
                return "Unknown command. Use click, type, pick, wait, show or quit.";
        }
        runFrames(1);
        return result;
    }

    public static GameObject Find(string path)
    {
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
        Button button = go.GetComponent<Button>();
        if (button != null && !button.interactable)
            text.Append(" (not interactable)");
        if (go.transform.localScale == Vector3.zero)
            text.Append(" (scaled to 0)");
        text.AppendLine();
        for (int i = 0; i < go.transform.childCount; i++)
            Describe(go.transform.GetChild(i).gameObject, depth + 1, text);
    }
}

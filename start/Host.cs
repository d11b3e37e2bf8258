using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: the engine's player loop and mouse for a person at a terminal. It reads typed
/// commands (click, drag, wait, look, quit); the tests make the same calls.
/// </summary>
public static class Host
{
    const int DragFrames = 5;

    public static void Start()
    {
        Prefabs.Register();
        Scenes.Register();
        Engine.LoadScene(0);
        Engine.Step();
    }

    public static void Run(TextReader input)
    {
        Start();
        string line;
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null && Execute(line))
        {
        }
    }

    /// <summary>Runs one typed command; false once the host should stop.</summary>
    public static bool Execute(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "click":
                Click(rest);
                break;
            case "drag":
                int split = rest.LastIndexOf(' ');
                if (split < 0) Console.WriteLine("usage: drag PATH TARGET");
                else Drag(rest.Substring(0, split), rest.Substring(split + 1));
                break;
            case "wait":
                if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Wait(seconds);
                else Console.WriteLine("usage: wait SECONDS");
                break;
            case "look":
                Look(rest);
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + words[0] + " (click, drag, wait, look, quit)");
                break;
        }
        return !Engine.QuitRequested;
    }

    /// <summary>Mouse down then up on the object, one frame each, then a frame to settle.</summary>
    public static void Click(string path)
    {
        GameObject go = Find(path);
        if (go == null) return;
        Vector3 at = ScreenPoint(go);
        Frame(() => Mouse(go, at, true, false, "OnMouseDown"));
        Frame(() =>
        {
            Mouse(go, at, false, true, "OnMouseUp");
            Button button = go.GetComponent<Button>();
            if (button != null && button.enabled) button.onClick.Invoke();
        });
        Frame(null);
    }

    /// <summary>Mouse down on PATH, moved to TARGET (a path or a screen point x,y) over a few frames, then up.</summary>
    public static void Drag(string path, string target)
    {
        GameObject go = Find(path);
        if (go == null) return;
        Vector3 from = ScreenPoint(go), to;
        string[] xy = target.Split(',');
        if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
        {
            to = new Vector3(x, y, 0);
        }
        else
        {
            GameObject onto = Find(target);
            if (onto == null) return;
            to = ScreenPoint(onto);
        }
        Frame(() => Mouse(go, from, true, false, "OnMouseDown"));
        for (int i = 1; i <= DragFrames; i++)
        {
            Vector3 at = from + (to - from) * ((float)i / DragFrames);
            Frame(() => Mouse(go, at, false, false, "OnMouseDrag"));
        }
        Frame(() => Mouse(go, to, false, true, "OnMouseUp"));
        Frame(null);
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Mathf.CeilToInt(seconds / Time.deltaTime - 0.001f) && !Engine.QuitRequested; i++)
        {
            Engine.Step();
        }
    }

    /// <summary>
    /// Without a path, every active text on screen with its path; with one, that object's active
    /// children with their positions.
    /// </summary>
    public static void Look(string path)
    {
        if (path == "")
        {
            foreach (GameObject go in Engine.LiveObjects().Where(g => g.activeInHierarchy))
            {
                string text = go.GetComponent<TextMesh>()?.text ?? go.GetComponent<Text>()?.text;
                if (text != null) Console.WriteLine(PathOf(go) + ": " + text);
            }
            return;
        }
        GameObject parent = Find(path);
        if (parent == null) return;
        foreach (Transform child in parent.transform)
        {
            if (child.gameObject.activeSelf) Console.WriteLine(PathOf(child.gameObject) + " " + child.position);
        }
    }

    /// <summary>A path that GameObject.Find takes back, with #k where siblings share a name.</summary>
    public static string PathOf(GameObject go)
    {
        Transform parent = go.transform.parent;
        var siblings = (parent == null ? Engine.LiveObjects().Where(g => g.transform.parent == null) : parent.Cast<Transform>().Select(t => t.gameObject))
            .Where(g => g.name == go.name).ToList();
        string part = siblings.Count > 1 ? go.name + "#" + (siblings.IndexOf(go) + 1) : go.name;
        return parent == null ? part : PathOf(parent.gameObject) + "/" + part;
    }

    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null) Console.WriteLine("nothing at " + path);
        return go;
    }

    static Vector3 ScreenPoint(GameObject go)
    {
        Camera camera = Camera.main;
        return camera == null ? new Vector3(Camera.Width / 2, Camera.Height / 2, 0) : camera.WorldToScreenPoint(go.transform.position);
    }

    /// <summary>An object with colliders takes the mouse only through an enabled one.</summary>
    static void Mouse(GameObject go, Vector3 at, bool down, bool up, string message)
    {
        Input.SetMouse(at, down, up);
        if (go == null || !go.activeInHierarchy) return;
        Collider[] colliders = go.GetComponents<Collider>();
        if (colliders.Length > 0 && !colliders.Any(c => c.enabled)) return;
        foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>().Where(b => b.enabled))
        {
            Engine.Send(behaviour, message);
        }
    }

    static void Frame(Action mouse)
    {
        if (!Engine.QuitRequested) Engine.Step(mouse);
    }
}

// The start: does Unity's part for the game. It boots InitiateScene, plays frames of 1/30 s of game time, and takes a player's
// clicks as text commands, one a line on standard input (see README.md). The save is kept in the folder given as the first argument.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "save");
        string line;
        // Stops at the end of input or once the host reports a quit, checked before each read, so
        // no line after a quit command is run.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            Console.Write(Execute(line));
        Stop();
        return 0;
    }

    // Points the save at its folder, fills the host's table and boots the first scene.
    public static void Start(string saveFolder)
    {
        Application.persistentDataPath = saveFolder;
        Scenes.Register();
        Host.LoadLevel(SceneName.InitiateScene);
    }

    // Keeps the save, as Unity does at quit.
    public static void Stop()
    {
        PlayerPrefs.Save();
    }

    // Runs one command and gives what it prints.
    public static string Execute(string line)
    {
        // At most two parts, the command and everything after it with its spaces, so "click UI
        // Root/Start" keeps "UI Root/Start" whole.
        string[] words = line.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        // The second part can still begin with spaces when several follow the command.
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "click":
                return Message(rest, "OnClick", null);
            // A press and a release both send OnPress, told apart by the value true or false.
            case "press":
                return Message(rest, "OnPress", true);
            case "release":
                return Message(rest, "OnPress", false);
            case "key":
                if (rest != "escape")
                    return "unknown key: " + rest + "\n";
                Host.KeyDown(KeyCode.Escape);
                Host.Frame();
                return "";
            case "wait":
                float seconds;
                // Invariant culture, so "0.5" reads the same whatever the machine's locale.
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    return "not a number of seconds: " + rest + "\n";
                Host.Run(seconds);
                return "";
            case "trigger":
                // Split on single spaces, so neither of the two paths may hold a space.
                string[] paths = rest.Split(' ');
                GameObject target = Host.Find(paths[0]);
                GameObject other = paths.Length > 1 ? Host.Find(paths[1]) : null;
                if (target == null || other == null || !target.activeInHierarchy)
                    return "no active object: " + rest + "\n";
                Host.Trigger(target, other);
                Host.Frame();
                return "";
            case "show":
                return Show(rest);
            case "quit":
                Application.Quit();
                return "";
            default:
                return "unknown command: " + words[0] + "\n";
        }
    }

    // Sends an NGUI message to an active object, as NGUI's camera does for a touch on it, then plays one frame. A click or a press
    // needs the object's collider on and the object in its UI camera's view, and is also a touch of the screen on it, as Input and
    // a touch's ray report it; a release goes to the pressed object.
    private static string Message(string path, string message, object value)
    {
        GameObject go = Host.Find(path);
        if (go == null || !go.activeInHierarchy)
            return "no active object: " + path + "\n";
        // Only a release carries false; a click's null and a press's true are not releases.
        bool release = value is false;
        Collider collider = Host.Existing<Collider>(go);
        // An object without a collider still counts as clickable; only a disabled one stops it. A
        // release skips both checks, so it reaches the pressed object even after its collider is
        // turned off or it has left the camera's view.
        if (!release && ((collider != null && !collider.enabled) || !Seen(go)))
            return "not clickable: " + path + "\n";
        UICamera.hoveredObject = go;
        if (!release)
            Host.Touch(go);
        go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
        Host.Frame();
        return "";
    }

    // A camera shows what stands within half a screen of it: where the object's root holds cameras, one of them must show it, as
    // when the game moves its UI camera away to hide a screen.
    private static bool Seen(GameObject go)
    {
        Camera[] cameras = go.transform.root.GetComponentsInChildren<Camera>();
        foreach (Camera camera in cameras)
        {
            Vector3 offset = go.transform.position - camera.transform.position;
            // Only x and y are compared, against half the screen in pixels: on an 800×600 screen
            // the object must lie within 400 across and 300 up or down of a camera.
            if (Math.Abs(offset.x) <= Screen.width / 2f && Math.Abs(offset.y) <= Screen.height / 2f)
                return true;
        }
        // An object whose root holds no camera always counts as seen.
        return cameras.Length == 0;
    }

    private static string Show(string path)
    {
        StringBuilder text = new StringBuilder("scene: " + Application.loadedLevelName + "\n");
        if (path.Length > 0)
        {
            GameObject go = Host.Find(path);
            if (go == null)
                return text + "no object: " + path + "\n";
            Show(go.transform, path, text);
        }
        else
            foreach (GameObject go in Host.AllObjects())
                if (go.transform.parent == null)
                    Show(go.transform, go.name, text);
        return text.ToString();
    }

    private static void Show(Transform t, string path, StringBuilder text)
    {
        // An inactive object is left out together with all its children.
        if (!t.gameObject.activeInHierarchy)
            return;
        text.Append(path);
        UILabel label = Host.Existing<UILabel>(t.gameObject);
        if (label != null)
            text.Append(" label=\"").Append(label.text).Append('"');
        UISprite sprite = Host.Existing<UISprite>(t.gameObject);
        if (sprite != null)
            text.Append(" sprite=").Append(sprite.spriteName);
        text.Append('\n');
        foreach (Transform child in t)
            Show(child, path + "/" + child.name, text);
    }
}

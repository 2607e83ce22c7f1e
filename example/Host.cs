// The host's command loop: starts the game's first scene and drives the engine stand-in by typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using TMPro;

/// <summary>
/// Sets up a fresh world with Start, then runs one typed command at a time through Execute. Run
/// splits each line into a command and an argument and acts through EngineHost: it moves the mouse,
/// presses keys or passes time, and simulates tk2dUIItem events. Most commands end by advancing one
/// frame. Anything printed meanwhile goes through a Tee and is returned as a string. The pressed
/// button, the quit flag and the hooked flag persist between calls, and Start must run before
/// Execute.
/// </summary>
public static class Host
{
    public const string FirstScene = "publisher";

    static tk2dUIItem pressed; // the button `press` holds down until `release`
    static bool quit;
    /// <summary>
    /// Guards the SceneLoaded subscription so that repeated Start calls add the printing handler
    /// only once.
    /// </summary>
    static bool hooked;

    // True once `quit` was typed or the game called Application.Quit().
    public static bool Finished { get { return quit || EngineHost.QuitRequested; } }

    // A fresh world: data folder, debug build, demo build, every scene registered, then the first scene (or scene).
    public static void Start(string dataDir, bool debug, string scene, bool demo = false)
    {
        EngineHost.NewWorld();
        if (dataDir != null)
            EngineHost.PersistentDataPath = Path.GetFullPath(dataDir);
        // CreateDirectory does nothing when the folder exists; it runs before the first scene
        // loads, since that scene may read or write it.
        Directory.CreateDirectory(Application.persistentDataPath);
        EngineHost.DebugBuild = debug;
        Scenes.Demo = demo;
        pressed = null;
        quit = false;
        Utils.ModalDialogs.Clear(); // the game's list of open dialogs outlives the old world's objects

        Scenes.RegisterAll();
        if (!hooked)
        {
            hooked = true;
            EngineHost.SceneLoaded += name => Console.WriteLine("scene " + name);
        }
        EngineHost.LoadScene(scene ?? FirstScene);
    }

    // Runs one command line; prints what it has to say (and the game's lines meanwhile) and returns the same.
    public static string Execute(string line)
    {
        StringWriter said = new StringWriter();
        TextWriter console = Console.Out;
        // Everything written during Run reaches the real console and the StringWriter; the finally
        // block restores the console even when Run throws.
        Console.SetOut(new Tee(console, said));
        try
        {
            Run(line.Trim());
        }
        finally
        {
            Console.Out.Flush();
            Console.SetOut(console);
        }
        return said.ToString();
    }

    static void Run(string line)
    {
        if (line.Length == 0)
            return;
        int space = line.IndexOf(' ');
        // The command is case-insensitive and the argument is the trimmed rest: "Click
        // Main/btPlay" gives command "click" and argument "Main/btPlay".
        string command = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
        string arg = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
        GameObject go;

        switch (command)
        {
            case "wait":
                float seconds;
                // Invariant culture, so "0.5" parses and "0,5" does not; a failed parse returns
                // before the closing frame.
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    Console.WriteLine("wait: seconds expected");
                    return;
                }
                // "wait 1.5" runs 1.5 seconds; zero or a negative number runs exactly one frame.
                if (seconds > 0)
                    EngineHost.Run(seconds);
                else
                    EngineHost.Frame();
                return;

            case "click":
                // Two frames pass: one with the mouse held down after the simulated click, and the
                // closing frame after MouseUp.
                if ((go = Find(arg)) == null) return;
                MoveMouseTo(go);
                EngineHost.MouseDown(0);
                tk2dUIItem item = go.GetComponent<tk2dUIItem>();
                if (item != null && Hittable(go))
                {
                    Blocked(item);
                    item.SimulateClick();
                }
                EngineHost.Frame();
                EngineHost.MouseUp(0);
                break;

            case "press":
                if ((go = Find(arg)) == null) return;
                MoveMouseTo(go);
                EngineHost.MouseDown(0);
                // The button is kept only when hittable; otherwise the mouse still stays down
                // until release.
                pressed = Hittable(go) ? go.GetComponent<tk2dUIItem>() : null;
                if (pressed != null)
                {
                    Blocked(pressed);
                    pressed.SimulateDown();
                }
                break;

            case "hover":
                if ((go = Find(arg)) == null) return;
                EngineHost.Hover(go);
                MoveMouseTo(go);
                break;

            case "release":
                // Release without an earlier press still lifts the mouse.
                if (pressed != null)
                    pressed.SimulateRelease();
                pressed = null;
                EngineHost.MouseUp(0);
                break;

            case "key":
                KeyCode key;
                // The key name is matched ignoring case, so "key escape" gives KeyCode.Escape.
                if (!Enum.TryParse(arg, true, out key))
                {
                    Console.WriteLine("key: no KeyCode " + arg);
                    return;
                }
                EngineHost.KeyDown(key);
                break;

            case "type":
                EngineHost.TypeText(arg);
                break;

            case "focus":
                // Only the exact lowercase words are accepted.
                if (arg != "on" && arg != "off")
                {
                    Console.WriteLine("focus: on or off expected");
                    return;
                }
                EngineHost.Focus(arg == "on");
                break;

            case "dump":
                if (arg.Length > 0)
                {
                    if ((go = Find(arg)) == null) return;
                    // An object switched off itself prints only this note, because Dump skips it;
                    // one hidden by an inactive parent is still listed.
                    if (!go.activeInHierarchy)
                        Console.WriteLine(go.name + " inactive");
                    Dump(go, 0);
                }
                else
                {
                    foreach (GameObject root in EngineHost.Roots)
                        Dump(root, 0);
                }
                break;

            case "quit":
                quit = true;
                // Quit returns before the closing frame, so the world is left as it was.
                return;

            default:
                Console.WriteLine("unknown command " + command + " (wait, click, press, hover, release, key, type, focus, dump, quit)");
                return;
        }
        // Reached only by commands that used break; errors, wait and quit returned earlier.
        EngineHost.Frame();
    }

    static GameObject Find(string path)
    {
        // An empty argument is treated as not found, printing "no object " with no name.
        GameObject go = path.Length > 0 ? EngineHost.Find(path) : null;
        if (go == null)
            Console.WriteLine("no object " + path);
        return go;
    }

    // The mouse hits no object whose collider is switched off (an empty slot of the players list), nor one scaled to nothing.
    static bool Hittable(GameObject go)
    {
        // Checks the object and every ancestor, so a parent scaled to zero blocks all of its
        // children.
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            if (ScaledToNothing(t))
            {
                Console.WriteLine(go.name + " scaled to nothing: ignored");
                return false;
            }
        }
        Collider collider = go.GetComponent<Collider>();
        // An object with no collider counts as hittable.
        if (collider == null || collider.enabled)
            return true;
        Console.WriteLine(go.name + " collider off: ignored");
        return false;
    }

    static bool ScaledToNothing(Transform t)
    {
        // Compares against exact zero and ignores z; a scale of 0.001 still counts as visible.
        return t.localScale.x == 0 || t.localScale.y == 0;
    }

    // Says why a press on the button does nothing, if it does nothing.
    static void Blocked(tk2dUIItem item)
    {
        // Only reports the reason; the caller still calls the Simulate method afterwards.
        if (!item.gameObject.activeInHierarchy)
            Console.WriteLine(item.name + " inactive: ignored");
        else if (!item.enabled)
            Console.WriteLine(item.name + " disabled: ignored");
        else if (!tk2dUIManager.Instance.enabled)
            Console.WriteLine("ui blocked: " + item.name + " ignored");
    }

    // The mouse goes to the screen point over the object's world position (through the main camera).
    static void MoveMouseTo(GameObject go)
    {
        Vector3 world = go.transform.position;
        Camera camera = Camera.main;
        if (camera == null)
        {
            // Without a main camera, world x and y are used directly as screen coordinates.
            EngineHost.SetMousePosition(new Vector3(world.x, world.y, 0));
            return;
        }
        // ScreenToWorldPoint is linear per axis: invert it.
        Vector3 origin = camera.ScreenToWorldPoint(Vector3.zero);
        // sx is world units per screen pixel: origin.x = -640 and a next pixel at -639 give sx =
        // 1, so world x 100 maps to screen x 740.
        float sx = camera.ScreenToWorldPoint(new Vector3(1, 0, 0)).x - origin.x;
        float sy = camera.ScreenToWorldPoint(new Vector3(0, 1, 0)).y - origin.y;
        EngineHost.SetMousePosition(new Vector3(
            sx != 0 ? (world.x - origin.x) / sx : world.x,
            sy != 0 ? (world.y - origin.y) / sy : world.y, 0));
    }

    // One line an active object: name, position, rotation (z, or x y z when turned over), scale 0, sprite name, text; then its active children.
    static void Dump(GameObject go, int depth)
    {
        // An object switched off itself is skipped together with its whole subtree.
        if (!go.activeSelf)
            return;
        StringBuilder line = new StringBuilder();
        line.Append(' ', depth * 2).Append(go.name);
        Vector3 p = go.transform.position;
        line.Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z));
        Vector3 r = go.transform.eulerAngles;
        // Any x or y turn over 0.001 prints all three angles; otherwise a z-only turn prints one
        // number, such as " rot 90".
        if (Math.Abs(r.x) > 0.001f || Math.Abs(r.y) > 0.001f)
            line.Append(string.Format(CultureInfo.InvariantCulture, " rot ({0:0.##}, {1:0.##}, {2:0.##})", r.x, r.y, r.z)); // a card's Base turned over: face down
        else if (Math.Abs(r.z) > 0.001f)
            line.Append(string.Format(CultureInfo.InvariantCulture, " rot {0:0.##}", r.z));
        if (ScaledToNothing(go.transform))
            line.Append(" scale 0");
        tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
        if (sprite != null && sprite.CurrentSprite != null && !string.IsNullOrEmpty(sprite.CurrentSprite.name))
        {
            line.Append(" sprite ").Append(sprite.CurrentSprite.name);
            if (sprite.Collection != null)
                line.Append(" of ").Append(sprite.Collection.name); // the card front's collection (Card1, Card2)
        }
        TMP_Text text = go.GetComponent<TMP_Text>();
        if (text != null && !string.IsNullOrEmpty(text.text))
            line.Append(" text \"").Append(text.text.Replace("\n", "\\n")).Append('"');
        Renderer renderer = go.GetComponent<Renderer>();
        if (renderer != null && !renderer.enabled)
            line.Append(" hidden");
        Console.WriteLine(line.ToString());

        // Each level of depth adds two spaces of indent.
        for (int i = 0; i < go.transform.childCount; i++)
            Dump(go.transform.GetChild(i).gameObject, depth + 1);
    }

    // Writes to the console and keeps a copy.
    class Tee : TextWriter
    {
        readonly TextWriter console, copy;
        public Tee(TextWriter console, TextWriter copy) { this.console = console; this.copy = copy; }
        public override Encoding Encoding { get { return console.Encoding; } }
        public override void Write(char value) { console.Write(value); copy.Write(value); }
        public override void Write(string value) { console.Write(value); copy.Write(value); }
        /// <summary>
        /// Only the console is flushed; the copy is a StringWriter in Execute and holds each write
        /// as it happens.
        /// </summary>
        public override void Flush() { console.Flush(); }
    }
}

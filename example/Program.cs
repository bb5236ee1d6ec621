/*
 * Reads commands from the console, turns each into a tap, drag, wait or scene load through Engine,
 * and prints what changed. Main calls Load first, which gives Engine the Scenes.Build builder and
 * then loads a scene through the same Run path that typed commands take. Run checks the words and
 * resolves object paths with Find. It takes a Snapshot of every object before and after acting and
 * prints only the fields that differ. When the command changed the scene, it prints the new
 * scene's name instead of a diff. Find and Name map between objects and text through Scenes.Paths
 * and child indices.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part: builds a scene, then takes taps, drags and time as typed commands and prints
/// what changed after each one.
/// </summary>
public static class Game
{
    const string Help = "commands: click PATH | down PATH | up PATH | drag PATH TARGET [N] | wait SECONDS | load SCENE | show [PATH] | quit";
    /// <summary>The words that each command needs, itself included.</summary>
    static readonly Dictionary<string, int> Words = new Dictionary<string, int> { ["click"] = 2, ["down"] = 2, ["up"] = 2, ["drag"] = 3, ["wait"] = 2, ["load"] = 2, ["show"] = 1 };

    /// <summary>
    /// The first argument names the starting scene, and Home is used when none is given. Reading
    /// stops at end of input or at a line that trims to quit. Blank lines are skipped without
    /// printing anything.
    /// </summary>
    public static void Main(string[] args)
    {
        Console.WriteLine(Load(args.Length > 0 ? args[0] : "Home"));
        Console.WriteLine(Help);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            if (line.Trim().Length > 0) Console.WriteLine(Run(line));
    }

    /// <summary>
    /// The builder is set on every call, and the scene goes through Run, so an unknown name gets
    /// the same "no scene" reply as a typed load.
    /// </summary>
    public static string Load(string scene)
    {
        Engine.SceneBuilder = Scenes.Build;
        return Run("load " + scene);
    }

    /// <summary>Finds an object by its field path, or by child index below one ("Panel3PropsParent/1").</summary>
    public static GameObject Find(string path)
    {
        // A registered path is used before any splitting. Otherwise the text after the last slash
        // is a child index: for A/B/2 with no entry, A/B is found first, recursively, and then its
        // child 2 is taken. A non-number index throws FormatException, and an index past the last
        // child throws ArgumentException.
        if (Scenes.Paths.TryGetValue(path, out GameObject go)) return go;
        int cut = path.LastIndexOf('/');
        if (cut < 0) throw new ArgumentException("no object " + path);
        Transform parent = Find(path.Substring(0, cut)).transform;
        int index = int.Parse(path.Substring(cut + 1));
        if (index >= parent.childCount) throw new ArgumentException("no object " + path);
        return parent.GetChild(index).gameObject;
    }

    /// <summary>Runs one command and returns what changed.</summary>
    public static string Run(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // An unknown first word or too few words gets the help text. Extra words are ignored,
        // except drag's optional fourth word, which is the move count.
        if (w.Length == 0 || !Words.TryGetValue(w[0], out int need) || w.Length < need) return Help;
        float seconds = 0;
        int moves = 1;
        // Seconds are parsed with the invariant culture, so 0.5 reads the same under any locale.
        if (w[0] == "wait" && !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return Help;
        if (w[0] == "drag" && w.Length > 3 && !int.TryParse(w[3], out moves)) return Help;
        // The scene name is checked before anything runs, and the reply lists the valid names.
        if (w[0] == "load" && !Scenes.Names.Contains(w[1])) return "no scene " + w[1] + "; scenes: " + string.Join(", ", Scenes.Names);
        GameObject go = null;
        Vector3 target = default;
        try
        {
            // Every command except wait and load resolves its object here. For show with no path,
            // go stays null. A bad path returns Find's message and a bad number returns Help, both
            // before anything runs.
            if (w.Length > 1 && w[0] != "wait" && w[0] != "load") go = Find(w[1]);
            if (w[0] == "drag") target = Target(w[2]);
        }
        catch (ArgumentException e) { return e.Message; }
        catch (FormatException) { return Help; }
        if (w[0] == "show") return Show(go);
        // Both the snapshot and the load counter are taken before acting. Scenes.Build raises
        // Loads, so a scene change is seen whether it came from load or from a tapped button that
        // loads.
        var before = Snapshot();
        int loads = Scenes.Loads;
        Engine.Output.Clear();
        // This stays true for wait and load, which are never refused.
        bool reached = true;
        // What the game's code throws is logged as Unity's console would, and play goes on.
        try
        {
            switch (w[0])
            {
                case "click": reached = Engine.Click(go); break;
                case "down": reached = Engine.Down(go); break;
                case "up": reached = Engine.Up(go); break;
                case "drag": reached = Engine.Drag(go, target, moves); break;
                case "wait": Engine.Wait(seconds); break;
                case "load": Engine.LoadScene(w[1]); break;
            }
        }
        catch (Exception e) { Engine.Output.Add(e.GetType().Name + ": " + e.Message); }
        var text = new StringBuilder();
        if (!reached) text.AppendLine("refused: " + w[1] + " takes no tap or drag now");
        if (loads != Scenes.Loads) text.AppendLine("scene " + Scenes.Current);
        foreach (string o in Engine.Output) text.AppendLine("  " + o);
        // After a scene change, the old snapshot describes the previous scene's objects, so only
        // the scene name and output are printed.
        if (loads == Scenes.Loads)
        {
            var after = Snapshot();
            foreach (var pair in after)
            {
                // An object new since the snapshot is reported once, and only if it is shown. For
                // a known object, each of the six fields that differs prints its new value, for
                // example "path: text "3"". Objects that left Engine.Objects are not reported.
                before.TryGetValue(pair.Key, out string[] old);
                for (int i = 0; i < pair.Value.Length; i++)
                    if (old == null ? i == 0 && pair.Value[0] == "shown" : old[i] != pair.Value[i])
                        text.AppendLine(Name(pair.Key) + ": " + pair.Value[i]);
            }
        }
        return text.Length == 0 ? "(no change)" : text.ToString().TrimEnd();
    }

    /// <summary>
    /// Exactly two comma-separated parts are read as x,y with z 0. Anything else is a path to an
    /// object whose position is used. A bad number throws FormatException, which Run turns into
    /// Help.
    /// </summary>
    static Vector3 Target(string target)
    {
        string[] xy = target.Split(',');
        if (xy.Length == 2) return new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
        return Find(target).transform.position;
    }

    /// <summary>
    /// Each object gets six strings in a fixed order that Run compares index by index: active,
    /// sprite, text, alpha, simulated and tap reach. A missing component gives a fixed value; for
    /// example, an object with no CanvasGroup reads visible.
    /// </summary>
    static Dictionary<GameObject, string[]> Snapshot()
    {
        return Engine.Objects.ToDictionary(o => o, o => new[]
        {
            o.activeSelf ? "shown" : "hidden",
            "sprite " + o.GetComponent<Image>()?.sprite,
            "text \"" + o.GetComponent<Text>()?.text + "\"",
            o.GetComponent<CanvasGroup>()?.alpha == 0 ? "invisible" : "visible",
            o.GetComponent<Rigidbody2D>()?.simulated == true ? "falls" : "still",
            Taps(o) ? (Engine.Reaches(o) ? "takes taps" : "takes no taps") : "",
        });
    }

    static bool Taps(GameObject o) { return o.GetComponent<UnityEngine.EventSystems.EventTrigger>() != null || o.GetComponent<Button>() != null; }

    /// <summary>
    /// Works as the reverse of Find. It tries the registered path first, then the parent's name
    /// plus this child's index. It falls back to the object's own name for an unregistered root.
    /// </summary>
    static string Name(GameObject go)
    {
        string path = Scenes.Paths.FirstOrDefault(p => p.Value == go).Key;
        if (path != null) return path;
        Transform parent = go.transform.parent;
        if (parent == null) return go.name;
        for (int i = 0; i < parent.childCount; i++)
            if (parent.GetChild(i) == go.transform) return Name(parent.gameObject) + "/" + i;
        return go.name;
    }

    static string Show(GameObject only)
    {
        var text = new StringBuilder();
        // Without a path, every root object is listed together with its subtree.
        IEnumerable<GameObject> objs = only == null ? Engine.Objects.Where(o => o.transform.parent == null) : new[] { only };
        foreach (GameObject o in objs) Describe(o, "", text);
        return text.ToString().TrimEnd();
    }

    static void Describe(GameObject o, string indent, StringBuilder text)
    {
        Vector3 p = o.transform.position;
        // activeInHierarchy is used here, so a child under a hidden parent also prints as hidden,
        // and tap reach is given only for active objects.
        text.Append(indent + Name(o) + " at " + p.x + "," + p.y + (o.activeInHierarchy ? "" : " hidden"));
        if (o.activeInHierarchy && Taps(o)) text.Append(Engine.Reaches(o) ? " takes taps" : " takes no taps");
        if (o.GetComponent<Text>() != null) text.Append(" text \"" + o.GetComponent<Text>().text + "\"");
        if (o.GetComponent<Image>()?.sprite != null) text.Append(" sprite " + o.GetComponent<Image>().sprite);
        text.AppendLine(" (" + o.name + ")");
        for (int i = 0; i < o.transform.childCount; i++) Describe(o.transform.GetChild(i).gameObject, indent + "  ", text);
    }
}

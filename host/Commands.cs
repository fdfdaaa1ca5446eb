// The host's commands: each stands for what a player or the engine would deliver.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Commands {
    public static string Run(string line) {
        // The count of 3 keeps everything after the second word as one part, so "type Name hello
        // world" sets the text to "hello world"; an empty or all-space line gives no parts, and
        // parts[0] then throws.
        var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string arg = parts.Length > 1 ? parts[1] : null;
        switch (parts[0]) {
            case "tap": return Tap(arg);
            case "type": {
                var field = Find(arg).GetComponent<TMPro.TMP_InputField>();
                // With no third part the field is cleared.
                field.text = parts.Length > 2 ? parts[2] : "";
                return arg + " = " + field.text;
            }
            case "wait":
                // Seconds are parsed with the invariant culture, so "0.5" reads the same in any
                // locale.
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                // The clock is shown to one decimal, e.g. 12.34 becomes "t = 12.3 s".
                return "t = " + Time.unscaledTime.ToString("F1", CultureInfo.InvariantCulture) + " s";
            case "touch": return BoardCommands.Touch(arg);
            case "hold": return BoardCommands.Hold();
            case "release": return BoardCommands.Release();
            case "hit": return BoardCommands.Hit(arg, parts.Length > 2 ? parts[2] : null);
            case "enter": return BoardCommands.Trigger(arg, parts.Length > 2 ? parts[2] : null, true);
            case "leave": return BoardCommands.Trigger(arg, parts.Length > 2 ? parts[2] : null, false);
            case "state": return State.Describe();
            case "prefs": return string.Join("\n", PlayerPrefs.All.OrderBy(p => p.Key).Select(p => p.Key + " = " + p.Value));
            default: return "unknown command: " + parts[0];
        }
    }

    /// <summary>
    /// The exact-name lookup is tried first, and the path search only when it returns null; if both
    /// fail, this throws rather than returning null.
    /// </summary>
    public static GameObject Find(string name) => GameObject.Find(name) ?? FindPath(name) ?? throw new ArgumentException("no active object named " + name);
    // "Parent/Child" anywhere in the scene, as Unity's GameObject.Find takes a path that doesn't start with '/'.
    static GameObject FindPath(string path) => path.Contains('/') ? UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.Find(path.Substring(path.IndexOf('/') + 1)) is Transform c && t.name == path.Split('/')[0] && c.gameObject.activeInHierarchy ? c.gameObject : null).FirstOrDefault(g => g != null) : null;

    public static string Tap(string name) {
        var button = Find(name).GetComponent<Button>() ?? throw new ArgumentException(name + " has no button");
        // The snapshot is taken before the click so the report lists only what the click changed.
        var before = BoardCommands.Snapshot();
        if (!button.Click()) return name + " is not clickable now";
        // Running the engine for 0.1 s lets the click's effects appear before the second snapshot
        // is compared.
        Engine.Run(0.1f);
        return BoardCommands.Join("tapped " + name, BoardCommands.Changes(before, BoardCommands.Snapshot()));
    }
}

// The start: does Unity's part and no more. It registers the scenes' builders, opens "MainMenu", runs the frames
// and turns typed commands into what touches, buttons and the physics engine would deliver.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Program {
    public static int Main(string[] args) {
        string prefsDir = args.SkipWhile(a => a != "--prefs").Skip(1).FirstOrDefault() ?? System.IO.Path.Combine(Directory.GetCurrentDirectory(), "prefs");
        Start(System.IO.Path.Combine(prefsDir, "playerprefs.json"));
        Console.WriteLine("Commands: tap NAME | type NAME TEXT | touch left|right|both|none | hold | release | hit NAME | enter NAME | leave NAME | wait SECONDS | state | prefs | quit");
        string line;
        while ((line = Console.ReadLine()) != null) {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (line == "quit") break;
            try { Console.WriteLine(Commands.Run(line)); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        Stop();
        return 0;
    }

    // Sets up what Unity and the outside services would: PlayerPrefs file, scenes, the first scene loaded.
    public static void Start(string prefsFile) {
        PlayerPrefs.FilePath = prefsFile;
        Scenes.Register();
        SceneManager.Load("MainMenu");
        Engine.Run(0.1f);
    }

    public static void Stop() { }
}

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
        leaderboard = new StandIns.LeaderboardServer();
        leaderboard.AddUser(LeaderboardUser, LeaderboardPassword);
        GlobalDeclarations.ApiEndpoint = leaderboard.Start();
        SeedLeaderboard();
        Scenes.Register();
        SceneManager.Load("MainMenu");
        Engine.Run(0.1f);
    }

    // The leaderboard server stand-in and the one player registered on it.
    static StandIns.LeaderboardServer leaderboard;
    public const string LeaderboardUser = "cadet", LeaderboardPassword = "pinball";

    // Other players' scores on the server, posted the way the game posts (log in, then PostScore with id and token).
    static void SeedLeaderboard() {
        foreach (var (name, score) in new[] { ("ace", 91000), ("orbit", 64000), ("nova", 42000), ("comet", 17000) }) {
            leaderboard.AddUser(name, name);
            var login = new WWWForm();
            login.AddField("username", name);
            login.AddField("password", name);
            var ids = SimpleJSON.JSON.Parse(new WWW(GlobalDeclarations.ApiEndpoint + GlobalDeclarations.ApiLoginMethod, login).text)["values"].AsArray;
            var post = new WWWForm();
            post.AddField("username", ids[0].Value);
            post.AddField("password", ids[1].Value);
            post.AddField("platform", GlobalDeclarations.APIPlatform);
            post.AddField("leaderboard", GlobalDeclarations.PostScoreLeaderboardName);
            post.AddField("score", score);
            new WWW(GlobalDeclarations.ApiEndpoint + GlobalDeclarations.ApiPostScoreMethod, post);
        }
    }

    public static void Stop() {
        leaderboard?.Stop();
        leaderboard = null;
    }
}

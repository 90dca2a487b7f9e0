// The start: plays the Unity player's part (settings, the four scene builders, the frame loop over typed commands).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Game
{
    /// <summary>
    /// Printed as the error for any bad argument.
    /// </summary>
    const string usage = "usage: example [--server HOST:PORT[,HOST:PORT...]] [--admin] [--scene Login|Home|GamePlay|Tools] [--data DIR]";
    /// <summary>
    /// Set by --admin; HomeScene copies it into ToolAdminController.isAdmin.
    /// </summary>
    public static bool admin;
    public static string startScene;

    /// <summary>
    /// Sets the defaults again on every call, then parses args, then fills the server list and
    /// registers the scenes.
    /// </summary>
    public static void Setup(string[] args)
    {
        string servers = "127.0.0.1:9933", data = "data";
        admin = false;
        startScene = Scenes.SCENE_LOGIN;
        // --admin takes no value. Any other argument must be --server, --scene or --data and must
        // be followed by a value, or the usage error is thrown.
        for (int i = 0; i < args.Length; i++)
        {
            string a = args[i];
            if (a == "--admin") { admin = true; continue; }
            if (i + 1 >= args.Length || a != "--server" && a != "--scene" && a != "--data") throw new ArgumentException(usage);
            string v = args[++i];
            if (a == "--server") servers = v; else if (a == "--scene") startScene = v; else data = v;
        }
        var list = new List<SeverConnect>();
        // Entries are split on commas, trimmed, and empty ones dropped: "a:1, ,b:2" gives two
        // servers.
        foreach (var s in servers.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            // The last colon is used, so "::1:9933" gives host "::1" and port 9933. c <= 0 rejects
            // an entry with no colon or with an empty host.
            int c = s.LastIndexOf(':');
            if (c <= 0 || !int.TryParse(s.Substring(c + 1), out int port)) throw new ArgumentException("--server wants HOST:PORT, not " + s);
            list.Add(new SeverConnect { SERVER_NAME = s.Substring(0, c), SERVER_PORT = port, ZONE = "Fishing" });
        }
        // A --server value of only commas or spaces leaves the list empty.
        if (list.Count == 0) throw new ArgumentException(usage);
        ServerDefine.listServer = list;
        Application.persistentDataPath = Path.GetFullPath(data);
        Resources.root = Path.Combine(AppContext.BaseDirectory, "Resources");
        StandIn.RegisterScene(Scenes.SCENE_LOGIN, LoginScene.Build);
        StandIn.RegisterScene(Scenes.SCENE_HOME, HomeScene.Build);
        StandIn.RegisterScene(Scenes.SCENE_GAME_PLAY, GamePlayScene.Build);
        StandIn.RegisterScene("Tools", ToolsScene.Build);
        // Any scene name other than the four listed is rejected, even though the builders are
        // already registered.
        if (Array.IndexOf(new[] { "Login", "Home", "GamePlay", "Tools" }, startScene) < 0) throw new ArgumentException(usage);
        // CURRENTSCENE is set only when starting straight into Home or GamePlay.
        if (startScene == Scenes.SCENE_HOME || startScene == Scenes.SCENE_GAME_PLAY) Scenes.CURRENTSCENE = startScene;
    }

    /// <summary>
    /// Returns 2 on a bad argument, after printing the message to standard error, and 0 when the
    /// command loop ends.
    /// </summary>
    public static int Main(string[] args)
    {
        try { Setup(args); }
        catch (ArgumentException e) { Console.Error.WriteLine(e.Message); return 2; }
        SceneManager.LoadScene(startScene);
        StandIn.Step(0); // the start scene is built before the first command is read, as the player loads it first
        CommandConsole.RunRealTime(Console.In, Console.Out);
        return 0;
    }
}

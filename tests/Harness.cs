// Shared test helpers: a fresh game server, a synchronous SmartFox client, an engine reset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Harness
{
    static string prefs;

    // A started GameServer: free loopback port, database in memory, fixed seed. Stop() it when done.
    public static GameServer Server(int seed = 7, int tickMs = 500) { var s = new GameServer(0, null, seed) { TickMs = tickMs }; s.Start(); return s; }

    // Runs pump (default: a 1/30 s engine frame), sleeping 1 ms, until cond holds or ms pass; returns cond().
    public static bool Until(Func<bool> cond, int ms = 3000, Action pump = null)
    {
        var end = DateTime.UtcNow.AddMilliseconds(ms);
        while (!cond() && DateTime.UtcNow < end) { (pump ?? (() => StandIn.Step(1 / 30f)))(); Thread.Sleep(1); }
        return cond();
    }

    // Empty engine; script singletons, connection, PersistentData, Global cleared; ServerDefine: one server at
    // port, count 0; fresh PlayerPrefs folder; store and card provider refuse.
    public static void Reset(int port = 9933)
    {
        var fox = SmartFoxConnection.Connection;
        if (fox != null) { fox.RemoveAllEventListeners(); fox.Disconnect(); }
        StandIn.Reset();
        foreach (var t in typeof(Global).Assembly.GetTypes())
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!t.ContainsGenericParameters && !t.Name.StartsWith("<") && !f.IsLiteral && !f.IsInitOnly && (t == typeof(Global)
                    || f.FieldType == typeof(bool) || f.FieldType.IsClass && f.FieldType != typeof(string) && !f.FieldType.IsGenericType))
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        ServerDefine.listServer = new() { new() { SERVER_NAME = "127.0.0.1", SERVER_PORT = port, ZONE = "Fishing" } };
        typeof(ServerDefine).GetField("countServer", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
        if (prefs != null) Directory.Delete(prefs, true);
        Application.persistentDataPath = prefs = Directory.CreateTempSubdirectory("fish-tests").FullName;
        Store.paid = GameServer.CardProviderAccepts = GameServer.StoreAccepts = false;
    }
}

// A synchronous SmartFox client, connected when made; replies (cmd, params) queue in Inbox until taken.
class Sfs : IDisposable
{
    public readonly SmartFox Fox = new();
    public readonly List<(string cmd, SFSObject p)> Inbox = new();
    public SFSObject LoginData;
    public string LoginError;
    bool? up;

    public Sfs(int port)
    {
        Fox.AddEventListener(SFSEvent.CONNECTION, e => up = (bool)e.Params["success"]);
        Fox.AddEventListener(SFSEvent.LOGIN, e => LoginData = (SFSObject)e.Params["data"]);
        Fox.AddEventListener(SFSEvent.LOGIN_ERROR, e => LoginError = (string)e.Params["errorMessage"]);
        Fox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, e => Inbox.Add(((string)e.Params["cmd"], (SFSObject)e.Params["params"])));
        Fox.Connect(new() { Host = "127.0.0.1", Port = port, Zone = "Fishing" });
        if (!Harness.Until(() => up != null, 5000, Fox.ProcessEvents) || up == false) throw new Exception("no server");
    }

    // Logs in by name: the LOGIN data, or null with LoginError set.
    public SFSObject Login(string name)
    {
        LoginData = null; LoginError = null;
        Fox.Send(new LoginRequest(name, "", "Fishing", null));
        Harness.Until(() => LoginData != null || LoginError != null, 3000, Fox.ProcessEvents);
        return LoginData;
    }

    public void Send(string cmd, SFSObject p = null) => Fox.Send(new ExtensionRequest(cmd, p));

    // Removes and returns the first queued reply cmd matching where, waiting up to ms; null on timeout.
    public SFSObject Wait(string cmd, Func<SFSObject, bool> where = null, int ms = 3000)
    {
        Predicate<(string c, SFSObject p)> ok = m => m.c == cmd && (where == null || where(m.p));
        Harness.Until(() => Inbox.Exists(ok), ms, Fox.ProcessEvents);
        var m = Inbox.Find(ok);
        Inbox.Remove(m);
        return m.p;
    }

    // Send, then Wait for reply (default cmd).
    public SFSObject Ask(string cmd, SFSObject p = null, string reply = null) { Send(cmd, p); return Wait(reply ?? cmd); }

    // Removes and returns all queued replies cmd, after a round trip (logged in) that flushes earlier requests.
    public List<SFSObject> Take(string cmd)
    {
        Ask("CmdLoadDataConfig");
        var l = Inbox.FindAll(m => m.cmd == cmd);
        Inbox.RemoveAll(l.Contains);
        return l.ConvertAll(m => m.p);
    }

    public void Dispose() => Fox.Disconnect();
}

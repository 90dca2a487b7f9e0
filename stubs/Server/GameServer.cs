// Stand-in for the game server (a SmartFoxServer 2X zone extension): loopback TCP, JSON lines through the Sfs2X stand-in's codec, SQLite.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Data.Sqlite;
using Sfs2X.Entities.Data;

public partial class GameServer
{
    // The card provider and the store are plain stand-ins that refuse (unpaid); only tests may make them accept.
    internal static bool CardProviderAccepts, StoreAccepts;
    internal int TickMs = 500;       // room timer period (fish, boss)
    internal int BossCountdown = 10; // seconds between CreateBoss and StartBoss

    public int Port { get; private set; }

    internal class Client
    {
        public TcpClient Tcp;
        public StreamWriter W;
        public int Id, Seat, Gun;
        public string Name, Avatar;
        public Room Room;
    }

    readonly object gate = new object();
    readonly string dbFile;
    readonly Random rng;
    readonly int seed;
    readonly List<Client> clients = new List<Client>();
    TcpListener listener;
    Timer timer;
    SqliteConnection db;
    string avatarUrl;
    volatile bool running;

    public GameServer(int port, string dbFile, int seed)
    {
        Port = port;
        this.dbFile = dbFile;
        this.seed = seed;
        rng = new Random(seed);
    }

    public void Start()
    {
        string dir = Path.GetDirectoryName(typeof(GameServer).Assembly.Location);
        avatarUrl = new Uri(Path.Combine(dir, "avatar.png")).AbsoluteUri;
        db = new SqliteConnection("Pooling=False;Data Source=" + (dbFile ?? ":memory:"));
        db.Open();
        Exec(File.ReadAllText(Path.Combine(dir, "schema.sql")), "$avatar", avatarUrl, "$now", Now, "$day", Today);
        SeedMemory();
        listener = new TcpListener(IPAddress.Loopback, Port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        running = true;
        new Thread(Accept) { IsBackground = true }.Start();
        timer = new Timer(_ => Tick(), null, TickMs, TickMs);
        Log("listening on 127.0.0.1:" + Port + (dbFile == null ? " (database in memory)" : " (database " + dbFile + ")") + ", seed " + seed);
    }

    public void Stop()
    {
        lock (gate)
        {
            if (!running) return;
            running = false;
            timer.Dispose();
            listener.Stop();
            foreach (var c in clients) c.Tcp.Close();
            clients.Clear();
            rooms.Clear();
            db.Dispose();
        }
    }

    static void Log(string s) { Console.WriteLine("[server] " + s); }

    // Times travel as the scripts read them: milliseconds since 1970-01-01 07:00 local time (Utility.ConvertTimeCSharetoJava).
    static long Now { get { return (DateTime.Now.Ticks - new DateTime(1970, 1, 1, 7, 0, 0).Ticks) / TimeSpan.TicksPerMillisecond; } }
    static int Today { get { return (int)(DateTime.Now.Date.Ticks / TimeSpan.TicksPerDay); } }

    void Accept()
    {
        while (running)
        {
            TcpClient t;
            try { t = listener.AcceptTcpClient(); }
            catch (Exception) { return; }
            t.SendTimeout = 5000;
            var c = new Client { Tcp = t, W = new StreamWriter(t.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" } };
            lock (gate) clients.Add(c);
            new Thread(() => Serve(c)) { IsBackground = true }.Start();
        }
    }

    void Serve(Client c)
    {
        try
        {
            var r = new StreamReader(c.Tcp.GetStream(), Encoding.UTF8);
            string line;
            while ((line = r.ReadLine()) != null)
            {
                if (line.Length == 0) continue;
                lock (gate)
                {
                    if (!running) break;
                    try { Handle(c, SFSCodec.Decode(line)); }
                    catch (Exception e) { Log("request failed: " + e.Message + " in " + line); }
                }
            }
        }
        catch (Exception) { }
        lock (gate) if (running) Drop(c);
    }

    void Drop(Client c)
    {
        if (!clients.Remove(c)) return;
        Leave(c);
        c.Tcp.Close();
    }

    void Send(Client c, SFSObject m)
    {
        try { c.W.WriteLine(SFSCodec.Encode(m)); }
        catch (Exception) { c.Tcp.Close(); }
    }

    void Ext(Client c, string cmd, SFSObject p) { Send(c, O("c", "ext", "cmd", cmd, "p", p)); }

    void Notice(Client c, int type, string title, string msg) { Ext(c, "SendNotifycation", O("TitleMessage", title, "Messager", msg, "TypeNotify", type)); }

    IEnumerable<Client> Online(int id) { return clients.Where(x => x.Id == id).ToList(); }

    // SFSObject from key, value pairs; the value's CLR type picks the SFS type.
    internal static SFSObject O(params object[] kv)
    {
        var o = new SFSObject();
        for (int i = 0; i + 1 < kv.Length; i += 2)
        {
            string k = (string)kv[i];
            switch (kv[i + 1])
            {
                case int v: o.PutInt(k, v); break;
                case long v: o.PutLong(k, v); break;
                case float v: o.PutFloat(k, v); break;
                case bool v: o.PutBool(k, v); break;
                case int[] v: o.PutIntArray(k, v); break;
                case ISFSObject v: o.PutSFSObject(k, v); break;
                case ISFSArray v: o.PutSFSArray(k, v); break;
                default: o.PutUtfString(k, (string)kv[i + 1]); break;
            }
        }
        return o;
    }

    static SFSArray A(IEnumerable<SFSObject> items)
    {
        var a = new SFSArray();
        foreach (var i in items) a.AddSFSObject(i);
        return a;
    }

    SqliteCommand Cmd(string sql, object[] ps)
    {
        var cmd = db.CreateCommand();
        cmd.CommandText = sql;
        for (int i = 0; i + 1 < ps.Length; i += 2) cmd.Parameters.AddWithValue((string)ps[i], ps[i + 1] ?? DBNull.Value);
        return cmd;
    }

    int Exec(string sql, params object[] ps) { using (var cmd = Cmd(sql, ps)) return cmd.ExecuteNonQuery(); }

    // Rows with typed values by declared column type: BIGINT → long, INT → int, REAL → float, else utf.
    SFSArray Query(string sql, params object[] ps)
    {
        var a = new SFSArray();
        using (var cmd = Cmd(sql, ps))
        using (var r = cmd.ExecuteReader())
            while (r.Read())
            {
                var o = new SFSObject();
                for (int i = 0; i < r.FieldCount; i++)
                {
                    string t = r.GetDataTypeName(i).ToUpperInvariant(), k = r.GetName(i);
                    bool nul = r.IsDBNull(i);
                    if (t.Contains("BIGINT")) o.PutLong(k, nul ? 0 : r.GetInt64(i));
                    else if (t.Contains("INT")) o.PutInt(k, nul ? 0 : r.GetInt32(i));
                    else if (t.Contains("REAL") || t.Contains("FLOA") || t.Contains("DOUB")) o.PutFloat(k, nul ? 0 : r.GetFloat(i));
                    else o.PutUtfString(k, nul ? "" : r.GetString(i));
                }
                a.AddSFSObject(o);
            }
        return a;
    }

    SFSObject UserRow(int id)
    {
        var a = Query("SELECT * FROM user WHERE id_user = $i", "$i", id);
        return a.Count == 0 ? null : (SFSObject)a.GetSFSObject(0);
    }

    long Money(int id) { return UserRow(id).GetLong("money_user"); }

    long AddMoney(int id, long d)
    {
        Exec("UPDATE user SET money_user = money_user + $d WHERE id_user = $i", "$d", d, "$i", id);
        return Money(id);
    }

    // A credit outside a room: the user's row, a transation row, and (push) CharngingCard {money_user} to the user.
    long Credit(int id, long amount, string why, bool push)
    {
        long old = Money(id), now = AddMoney(id, amount);
        Exec("INSERT INTO transation (id_user, description, date_transaction, money_old, money_new) VALUES ($i, $w, $t, $o, $n)",
            "$i", id, "$w", why, "$t", Now, "$o", old, "$n", now);
        if (push) foreach (var c in Online(id)) Ext(c, "CharngingCard", O("money_user", now));
        return now;
    }

    void Handle(Client c, SFSObject m)
    {
        string kind = m.GetUtfString("c");
        if (kind == "login") { Login(c, m.GetUtfString("user"), (SFSObject)m.GetSFSObject("p")); return; }
        string cmd = m.GetUtfString("cmd");
        if (kind != "ext" || c.Id == 0) { Log("ignored " + kind + " " + cmd + " (not logged in)"); return; }
        var p = (SFSObject)m.GetSFSObject("p");
        if (!RoomCmd(c, cmd, p) && !LobbyCmd(c, cmd, p)) Log("unknown command " + cmd + " " + p);
    }

    void Login(Client c, string name, SFSObject p)
    {
        name = (name ?? "").Trim();
        if (name.Length == 0) { Send(c, O("c", "loginError", "msg", "Tên đăng nhập không được để trống")); return; }
        var u = (SFSObject)Query("SELECT * FROM user WHERE name_user = $n", "$n", name).Cast<SFSObject>().FirstOrDefault();
        if (u == null)
        {
            int type = p.ContainsKey("TypeLogin") ? p.GetInt("TypeLogin") : 1;
            Exec("INSERT INTO user (name_user, money_user, url_avatar, type_login, time_create) VALUES ($n, 5000, $a, $t, $now)",
                "$n", name, "$a", avatarUrl, "$t", type, "$now", Now);
            u = (SFSObject)Query("SELECT * FROM user WHERE name_user = $n", "$n", name).GetSFSObject(0);
            mails.Add(new Mail { Id = ++mailIds, User = u.GetInt("id_user"), Title = "Chào mừng", Content = "Chào mừng bạn đến với Bắn Cá! Bạn được tặng 5.000 xu để bắt đầu." });
            Log("new account " + name);
        }
        int id = u.GetInt("id_user"), cons = u.GetInt("count_consecutive"), bonus = 0, day = Today;
        if (c.Id != 0) Leave(c);
        foreach (var old in Online(id)) if (old != c) Drop(old); // the same user logged in elsewhere is closed
        if (u.GetInt("login_day") != day)
        {
            cons = u.GetInt("login_day") == day - 1 ? cons + 1 : 1;
            bonus = 1000 * Math.Min(cons, 7);
            Exec("UPDATE user SET login_day = $d, count_consecutive = $c WHERE id_user = $i", "$d", day, "$c", cons, "$i", id);
            Credit(id, bonus, "Thưởng đăng nhập ngày " + cons, false);
        }
        c.Id = id;
        c.Name = u.GetUtfString("name_user");
        c.Avatar = u.GetUtfString("url_avatar");
        var data = O("IdUser", id, "LoginNameUser", c.Name, "MoneyUser", u.GetLong("money_user"), "LoginAvatarUrl", c.Avatar,
            "MoneyAddLogin", bonus, "CountConsecutive", cons, "IsActivePushCard", cfg.PushCard, "IsActiveIAP", cfg.IAP, "IsActiveGetCard", cfg.GetCard,
            "NumAds", AdsToday(u));
        Send(c, O("c", "login", "id", id, "name", c.Name, "p", data));
        Log("login " + c.Name + " (" + id + ")");
    }
}

// Stand-in for the game server's rooms: seats, fish, bullets and the boss, on a room timer.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;

public partial class GameServer
{
    internal class Room
    {
        public int Id, Map, BossState, BossMoney; // BossState: 0 waiting, 1 countdown, 2 swimming
        public readonly Client[] Seats = new Client[4];
        public Random FishRng, HitRng;
        public readonly Dictionary<int, Fish> Fish = new Dictionary<int, Fish>();
        public readonly Dictionary<int, Bullet> Bullets = new Dictionary<int, Bullet>();
        public DateTime BossFrom, BossAt;
        public Fish Boss;
        public string BossName;
    }

    internal class Fish
    {
        public int Id, Type;
        public float Speed, Scale;
        public float[] Ways; // x0, y0, x1, y1, ...
        public DateTime End;
    }

    internal class Bullet
    {
        public int Id, Gun;
        public Client Owner;
        public DateTime Time;
    }

    internal static readonly int[] GunCost = { 10, 50, 100 };
    internal static readonly int[] FishMul = { 0, 2, 5, 10, 20, 50 }; // fish money = multiplier by type × bullet cost
    static readonly int[] FishWeight = { 0, 35, 25, 20, 12, 8 };
    static readonly string[] BossNames = { "Cá Mập Vàng", "Rồng Biển", "Bạch Tuộc Khổng Lồ" };
    const int MaxFish = 12, BossBaseMoney = 5000, BossType = 6;

    readonly List<Room> rooms = new List<Room>();
    int roomIds, fishIds, bulletIds;

    bool RoomCmd(Client c, string cmd, SFSObject p)
    {
        if (cmd == "AutoJoinRoom") { Join(c); return true; }
        var r = c.Room;
        switch (cmd)
        {
            case "PlayerBuller": if (r != null) Fire(c, r, p); break;
            case "PlayerShootFish": if (r != null) Hit(c, r, p.GetInt("IdBullet"), p.GetInt("IdFish")); break;
            case "PlayerChangeGun":
                int g = p.GetInt("TypeGun");
                if (r == null || g < 0 || g >= GunCost.Length) break;
                c.Gun = g;
                All(r, "PlayerChangeGun", O("InfoPlayer", PlayerInfo(c)));
                break;
            case "PlayerChatting":
                if (r != null) All(r, "PlayerChatting", O("OrderUser", c.Seat, "IsChatEmotion", p.GetBool("IsChatEmotion"),
                    "NameUser", c.Name, "IdUser", c.Id, "Message", p.GetUtfString("Message")));
                break;
            case "PlayerLeaveRoom": Leave(c); break;
            default: return false;
        }
        return true;
    }

    void All(Room r, string cmd, SFSObject p, Client except = null)
    {
        foreach (var s in r.Seats) if (s != null && s != except) Ext(s, cmd, p);
    }

    SFSObject PlayerInfo(Client c)
    {
        return O("OrderUser", c.Seat, "IdUser", c.Id, "NameUser", c.Name, "MoneyUser", Money(c.Id), "UrlAvatarUser", c.Avatar,
            "MoneyBullet", GunCost[c.Gun], "TypeGun", c.Gun);
    }

    void Join(Client c)
    {
        Leave(c);
        var r = rooms.FirstOrDefault(x => x.Seats.Contains(null));
        if (r == null)
        {
            int id = ++roomIds;
            rooms.Add(r = new Room { Id = id, Map = rng.Next(3), FishRng = new Random(seed + id * 7919), HitRng = new Random(seed - id * 104729), BossFrom = DateTime.UtcNow });
        }
        c.Seat = Array.IndexOf(r.Seats, null);
        c.Gun = 0;
        c.Room = r;
        r.Seats[c.Seat] = c;
        Ext(c, "PlayerJoinRoom", O("MyOrder", c.Seat, "id_map", r.Map, "Players", A(r.Seats.Where(s => s != null).Select(PlayerInfo))));
        All(r, "PlayerJoinRoom", PlayerInfo(c), c);
        Log(c.Name + " joined room " + r.Id + " seat " + c.Seat);
    }

    void Leave(Client c)
    {
        var r = c.Room;
        if (r == null) return;
        r.Seats[c.Seat] = null;
        c.Room = null;
        foreach (var b in r.Bullets.Values.Where(b => b.Owner == c).ToList()) r.Bullets.Remove(b.Id);
        All(r, "PlayerLeaveRoom", O("OrderUser", c.Seat));
        if (r.Seats.All(s => s == null)) rooms.Remove(r);
        Log(c.Name + " left room " + r.Id);
    }

    void Fire(Client c, Room r, SFSObject p)
    {
        int cost = GunCost[c.Gun];
        if (Money(c.Id) < cost) { Notice(c, 1, "Hết tiền", "Bạn không đủ tiền để bắn. Nạp thêm xu nhé!"); return; }
        long money = AddMoney(c.Id, -cost);
        var b = new Bullet { Id = ++bulletIds, Gun = c.Gun, Owner = c, Time = DateTime.UtcNow };
        r.Bullets[b.Id] = b;
        All(r, "PlayerBuller", O("x", p.GetFloat("x"), "y", p.GetFloat("y"), "z", p.GetFloat("z"), "IdBullet", b.Id, "TypeGun", b.Gun,
            "InfoPlayer", O("OrderUser", c.Seat, "MoneyUser", money)));
    }

    void Hit(Client c, Room r, int bulletId, int fishId)
    {
        if (!r.Bullets.TryGetValue(bulletId, out var b) || b.Owner != c) return;
        r.Bullets.Remove(bulletId);
        if (!r.Fish.TryGetValue(fishId, out var f)) return;
        int cost = GunCost[b.Gun];
        if (f != r.Boss)
        {
            if (r.HitRng.NextDouble() < 0.9 / FishMul[f.Type]) Eat(c, r, f, FishMul[f.Type] * cost);
            return;
        }
        r.BossMoney += cost;
        All(r, "UpdateBoss", O("Data", O("MoneyBoss", r.BossMoney)));
        int per = cfg.Vip.Contains(c.Id) ? cfg.PerVip : UserRow(c.Id).GetLong("money_put_card") == 0 ? cfg.PerNoPush : cfg.PerEat;
        if (r.HitRng.Next(100) >= per) return;
        int pot = r.BossMoney;
        Eat(c, r, f, pot);
        All(r, "EatBoss", O("InfoPlayer", O("IdUser", c.Id, "NameUser", c.Name, "UrlAvatarUser", c.Avatar, "OrderUser", c.Seat),
            "BossFish", O("TypeBoss", BossType, "MoneyBoss", pot)));
        EndBoss(r);
        Log(c.Name + " ate the boss in room " + r.Id + ": " + pot);
    }

    void Eat(Client c, Room r, Fish f, int money)
    {
        r.Fish.Remove(f.Id);
        All(r, "PlayerEatFish", O("IdFish", f.Id, "Money", money, "InfoPlayer", O("OrderUser", c.Seat, "MoneyUser", AddMoney(c.Id, money))));
    }

    void EndBoss(Room r)
    {
        r.Boss = null;
        r.BossState = 0;
        r.BossFrom = DateTime.UtcNow;
    }

    void Tick()
    {
        lock (gate)
        {
            if (!running) return;
            var now = DateTime.UtcNow;
            foreach (var r in rooms)
            {
                foreach (var f in r.Fish.Values.Where(f => f.End <= now).ToList())
                {
                    r.Fish.Remove(f.Id);
                    if (f == r.Boss) EndBoss(r);
                }
                foreach (var b in r.Bullets.Values.Where(b => (now - b.Time).TotalSeconds > 30).ToList()) r.Bullets.Remove(b.Id);
                int n = r.Fish.Values.Count(f => f.Type != BossType);
                for (int i = cfg.MulFish ? 2 : 1; i > 0 && n < MaxFish; i--, n++) All(r, "CreateFish", FishInfo(NewFish(r, RandomType(r.FishRng))));
                if (r.BossState == 0 && now >= r.BossFrom.AddSeconds(cfg.TimeShowBoss))
                {
                    r.BossState = 1;
                    r.BossAt = now.AddSeconds(BossCountdown);
                    r.BossMoney = BossBaseMoney;
                    r.BossName = BossNames[r.FishRng.Next(BossNames.Length)];
                    All(r, "CreateBoss", O("NameBoss", r.BossName, "Time", BossCountdown, "MoneyBoss", r.BossMoney));
                }
                else if (r.BossState == 1 && now >= r.BossAt)
                {
                    r.BossState = 2;
                    r.Boss = NewFish(r, BossType);
                    var group = Enumerable.Range(0, 4).Select(k => FishInfo(NewFish(r, 1 + r.FishRng.Next(2), r.Boss, k))).ToList();
                    All(r, "StartBoss", O("BossFish", FishInfo(r.Boss), "GroupFish", A(group)));
                }
            }
        }
    }

    static int RandomType(Random rnd)
    {
        int x = rnd.Next(FishWeight.Sum()), t = 1;
        while (x >= FishWeight[t]) x -= FishWeight[t++];
        return t;
    }

    // A way through the visible world (orthographic size 5 at 1280x720: x -8.9..8.9, y -5..5), starting and ending off-screen.
    Fish NewFish(Room r, int type, Fish lead = null, int k = 0)
    {
        var rnd = r.FishRng;
        var f = new Fish { Id = ++fishIds, Type = type, Scale = type == BossType ? 1f : (float)Math.Round(0.9 + rnd.NextDouble() * 0.2, 2) };
        if (lead != null)
        {
            f.Speed = lead.Speed;
            float dy = (k % 2 == 0 ? 1 : -1) * (1f + k / 2 * 0.8f);
            f.Ways = lead.Ways.Select((v, i) => i % 2 == 0 ? v : v + dy).ToArray();
        }
        else
        {
            bool horiz = type == BossType || rnd.Next(3) > 0, flip = rnd.Next(2) == 0;
            float span = horiz ? 11f : 7f, side = type == BossType ? 2.5f : horiz ? 4f : 7f;
            f.Speed = type == BossType ? 1f : (float)Math.Round(2.6 - 0.3 * type + rnd.NextDouble() * 0.4, 2);
            f.Ways = new float[8];
            for (int i = 0; i < 4; i++)
            {
                float along = (flip ? 1 : -1) * (span - i * 2 * span / 3), across = (float)Math.Round((rnd.NextDouble() * 2 - 1) * side, 2);
                f.Ways[2 * i] = horiz ? along : across;
                f.Ways[2 * i + 1] = horiz ? across : along;
            }
        }
        double len = 0;
        for (int i = 2; i < f.Ways.Length; i += 2) len += Math.Sqrt(Math.Pow(f.Ways[i] - f.Ways[i - 2], 2) + Math.Pow(f.Ways[i + 1] - f.Ways[i - 1], 2));
        f.End = DateTime.UtcNow.AddSeconds(len / f.Speed + 1);
        r.Fish[f.Id] = f;
        return f;
    }

    static SFSObject FishInfo(Fish f)
    {
        var ways = Enumerable.Range(0, f.Ways.Length / 2).Select(i => O("x", f.Ways[2 * i], "y", f.Ways[2 * i + 1]));
        return O("IdFish", f.Id, "TypeFish", f.Type, "SpeedFish", f.Speed, "ScaleFish", f.Scale, "Ways", A(ways));
    }
}

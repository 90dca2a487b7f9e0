// The server's rules and its answers to bad requests, through raw SmartFox clients.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Sfs2X.Entities.Data;
using Xunit;

public class ServerTests : IDisposable
{
    /// <summary>
    /// Each test gets its own server, because xUnit constructs a fresh class instance per test.
    /// </summary>
    readonly GameServer server = Harness.Server(tickMs: 50);
    readonly List<Sfs> clients = new List<Sfs>();

    public void Dispose()
    {
        foreach (var c in clients) c.Dispose();
        server.Stop();
        // These switches are static, so they are reset to stop one test's settings reaching the
        // next.
        GameServer.CardProviderAccepts = GameServer.StoreAccepts = false;
    }

    static SFSObject O(params object[] kv) => GameServer.O(kv);
    static IEnumerable<ISFSObject> Rows(ISFSObject o, string key) => o.GetSFSArray(key).Cast<ISFSObject>();
    static int Id(Sfs c) => c.LoginData.GetInt("IdUser");
    static ISFSObject Sql(Sfs c, string sql) => c.Ask("RequestDB", O("sql", sql, "TypeRequest", "t")).GetSFSArray("data").GetSFSObject(0);
    static bool Update(Sfs c, string sql) => c.Ask("UpdateDB", O("sql", sql, "TypeRequest", "t")).GetBool("IsUpdate");
    static void SetMoney(Sfs c, long m) => Assert.True(Update(c, $"UPDATE user SET money_user = {m} WHERE id_user = {Id(c)}"));
    /// <summary>
    /// Returns the seat number from the PlayerJoinRoom reply.
    /// </summary>
    static int Join(Sfs c) => c.Ask("AutoJoinRoom", O("IdUser", Id(c)), "PlayerJoinRoom").GetInt("MyOrder");
    static SFSObject Shot(int seat) => O("TypeBullet", 0, "x", 1f, "y", 2f, "z", 0f, "OrderUser", seat);
    /// <summary>
    /// Shots from every player are broadcast, so this waits for the one fired from this seat.
    /// </summary>
    static SFSObject Fire(Sfs c, int seat) { c.Send("PlayerBuller", Shot(seat)); return c.Wait("PlayerBuller", m => m.GetSFSObject("InfoPlayer").GetInt("OrderUser") == seat); }

    Sfs Connect() { var c = new Sfs(server.Port); clients.Add(c); return c; }
    Sfs Login(string name) { var c = Connect(); Assert.NotNull(c.Login(name)); return c; }

    // Sends a request that must be refused: "type message" of the notice; no reply named reply (default cmd) came.
    static string Refused(Sfs c, string cmd, SFSObject p, string reply = null)
    {
        c.Send(cmd, p);
        var n = c.Wait("SendNotifycation");
        Assert.Empty(c.Take(reply ?? cmd));
        return n.GetInt("TypeNotify") + " " + n.GetUtfString("Messager");
    }

    // Refused with a type 0 notice: its message.
    static string No(Sfs c, string cmd, SFSObject p, string reply = null) { var n = Refused(c, cmd, p, reply); Assert.StartsWith("0 ", n); return n.Substring(2); }

    [Fact]
    public void LoginRefusesEmptyNamesAndGivesADailyBonus()
    {
        var c = Connect();
        // Empty or blank names give no login data.
        Assert.Null(c.Login(""));
        Assert.NotEmpty(c.LoginError);
        Assert.Null(c.Login("   "));
        string Got(SFSObject d) => d.GetLong("MoneyUser") + " " + d.GetInt("MoneyAddLogin") + " " + d.GetInt("CountConsecutive");
        Assert.Equal("5000 1000 1", Got(c.Login("newbie")));
        // The first login reported 5000 with 1000 added, yet the stored balance is now 6000. So
        // the reported money is the balance before the bonus, and a second login on the same day
        // adds nothing.
        Assert.Equal("6000 0 1", Got(Login("newbie").LoginData));
        // Logging in again under the same name drops the earlier connection.
        Assert.True(Harness.Until(() => !c.Fox.IsConnected, 3000, c.Fox.ProcessEvents));
        Assert.Equal("250000 4000 4", Got(Login("minh").LoginData));
        // This account's streak goes from 9 to 10 and adds 7000. The balance read next, 1,207,000,
        // includes that bonus, while the login reply showed 1,200,000.
        Assert.Equal("1200000 7000 10", Got(Login("hung").LoginData));
        Assert.Equal(1207000L, Sql(Login("lan"), "SELECT money_user FROM user WHERE id_user = 1003").GetLong("money_user"));
    }

    [Fact]
    public void BulletsCostTheirGunAndNeedEnoughMoney()
    {
        var c = Login("shooter");
        SetMoney(c, 170);
        int seat = Join(c);
        long Money() => Fire(c, seat).GetSFSObject("InfoPlayer").GetLong("MoneyUser");
        int Gun(int g) => c.Ask("PlayerChangeGun", O("TypeGun", g)).GetSFSObject("InfoPlayer").GetInt("MoneyBullet");
        // Gun 0 costs 10 (170 → 160). Gun 1 costs 50 (→ 110), and gun 2 costs 100 (→ 10).
        Assert.Equal(new long[] { 160, 50, 110, 100, 10 }, new[] { Money(), Gun(1), Money(), Gun(2), Money() });
        // With 10 left, a 100 shot is refused with a type 1 notice.
        Assert.StartsWith("1 ", Refused(c, "PlayerBuller", Shot(seat)));
        c.Send("PlayerChangeGun", O("TypeGun", 3));
        Assert.Empty(c.Take("PlayerChangeGun"));
        // Neither the refused shot nor the ignored change to gun 3 touched the stored balance.
        Assert.Equal(10L, Sql(c, "SELECT money_user FROM user WHERE id_user = " + Id(c)).GetLong("money_user"));
    }

    [Fact]
    public void BossPotGrowsPerHitAndEatChanceFollowsCategory()
    {
        // A zero countdown lets a boss appear without waiting, and cfg is the live config.
        server.BossCountdown = 0;
        var cfg = server.cfg;
        var all = new[] { Login("hung"), Login("minh"), Login("newbie") }; // VIP, topped up, never topped up
        var seats = all.Select(Join).ToArray();
        int pot = 0, boss = 0;
        // Each hit adds 10 to the pot. A hit returns true only if that shooter ate the boss, in
        // which case the prize equals the pot.
        bool Hit(int k, int bullet = 0)
        {
            var c = all[k];
            c.Send("PlayerShootFish", O("IdBullet", bullet == 0 ? Fire(c, seats[k]).GetInt("IdBullet") : bullet, "IdFish", boss));
            pot += 10;
            Assert.NotNull(c.Wait("UpdateBoss", m => m.GetSFSObject("Data").GetInt("MoneyBoss") == pot));
            var eat = c.Take("EatBoss").SingleOrDefault();
            if (eat == null) return false;
            Assert.Equal((Id(c), pot), (eat.GetSFSObject("InfoPlayer").GetInt("IdUser"), eat.GetSFSObject("BossFish").GetInt("MoneyBoss")));
            Assert.Equal(pot, c.Wait("PlayerEatFish", m => m.GetInt("IdFish") == boss).GetInt("Money"));
            return true;
        }
        // Each round sets one chance to 100 and the others to 0. eater is the index of the player
        // who must win, and a and b are the players who must not.
        foreach (var (v, noPush, eat, eater, a, b) in new[] { (100, 0, 0, 0, 2, 1), (0, 100, 0, 2, 0, 1), (0, 0, 100, 1, 0, 2) })
        {
            (cfg.PerVip, cfg.PerNoPush, cfg.PerEat, cfg.TimeShowBoss, pot) = (v, noPush, eat, 0, 5000);
            if (noPush > 0) Update(all[0], "UPDATE user SET money_put_card = 0 WHERE id_user = 1003"); // now a VIP never topped up
            // Setting TimeShowBoss to 0 lets the boss show at once, and 600 then keeps it up for
            // the rest of the round.
            boss = all[0].Wait("StartBoss", null, 5000).GetSFSObject("BossFish").GetInt("IdFish");
            cfg.TimeShowBoss = 600;
            // In the second round the VIP has never topped up but still does not eat. A VIP
            // therefore stays under the VIP chance, which is 0 here.
            Assert.False(Hit(a));
            if (eater == 0)
            {
                var (fresh, spent, theirs) = (all[2], Fire(all[2], seats[2]).GetInt("IdBullet"), Fire(all[1], seats[1]).GetInt("IdBullet"));
                // Only the first use of this player's own new bullet counts. Reusing it, an id
                // that does not exist, and another player's bullet are all ignored.
                foreach (int id in new[] { spent, spent, 99999, theirs }) fresh.Send("PlayerShootFish", O("IdBullet", id, "IdFish", boss));
                Assert.Single(fresh.Take("UpdateBoss"));
                pot += 10;
                // The other player's bullet remains valid for its owner.
                Assert.False(Hit(b, theirs));
            }
            else Assert.False(Hit(b));
            Assert.True(Hit(eater));
            // Clears leftover messages before the next round.
            foreach (var c in all) { c.Take("EatBoss"); c.Inbox.Clear(); }
        }
    }

    [Fact]
    public void GiftCodesCreditOnceElseNotice()
    {
        var a = Login("alice");
        var b = Login("bob");
        string Put(Sfs c, int ev, string code) => No(c, "UserPutCode", O("KeyIdEvent", ev, "KeyCodeEvent", code, "IdUser", 0));
        Assert.Equal("Mã quà tặng không đúng", Put(a, 1, "NOPE"));
        // The code is accepted with surrounding spaces and in lower case. 6000 plus the code's
        // 10000 gives 16000.
        var ok = a.Ask("UserPutCode", O("KeyIdEvent", 1, "KeyCodeEvent", " khaitruong01 ", "IdUser", 0));
        Assert.Equal((16000L, 10000), (ok.GetLong("money_user"), ok.GetInt("MoneyAdd")));
        Assert.Equal("Mã quà tặng đã được sử dụng", Put(a, 1, "KHAITRUONG01"));
        // A used code is refused for every user, including the one who redeemed it.
        Assert.Equal("Mã quà tặng đã được sử dụng", Put(b, 1, "KHAITRUONG01"));
        Assert.Equal("Sự kiện không tồn tại", Put(b, 99, "KHAITRUONG02"));
        var codes = Rows(a.Ask("GetAllCode", O("KeyIdEvent", 1)), "KeyListCodeEvent").Select(r => r.GetUtfString("KeyCodeEvent") + "=" + r.GetInt("IdUser"));
        // Each code lists the id of the user who redeemed it, or 0 if it is still unused.
        Assert.Equal(new[] { "KHAITRUONG01=" + Id(a), "KHAITRUONG02=0" }, codes);
        SFSObject Event(DateTime at) => O("KeyNameEvent", "n", "KeyContentEvent", "c", "KeyURLEvent", "u", "KeyTimeEvent", Utility.ConvertTimeCSharetoJava(at.Ticks), "KeyMoneyEvent", 5);
        No(a, "CreateEvent", Event(DateTime.Now.AddMinutes(-1)), "-");
        // The refused event still comes with an event list, which holds a single event.
        Assert.Single(Rows(a.Wait("GetAllEvent"), "KeyAllEvent"));
        int ev = Rows(a.Ask("CreateEvent", Event(DateTime.Now.AddSeconds(1.5)), "GetAllEvent"), "KeyAllEvent").Last().GetInt("KeyIdEvent");
        string code = Rows(a.Ask("AdminCreateCode", O("KeyIdEvent", ev), "GetAllCode"), "KeyListCodeEvent").Single().GetUtfString("KeyCodeEvent");
        Thread.Sleep(1600);
        // The event ended after 1.5 s, so its new code is refused once that time has passed.
        Assert.Equal("Sự kiện đã kết thúc", Put(b, ev, code));
    }

    [Fact]
    public void AdsNeedLittleMoneyAndStopAfterFiveADay()
    {
        var c = Login("viewer");
        var me = O("IdUser", Id(c));
        SetMoney(c, 10001);
        // A balance of 10001 is too high to watch ads, and a balance of 0 is allowed.
        No(c, "CheckAds", me, "WatchADS");
        SetMoney(c, 0);
        Assert.NotNull(c.Ask("CheckAds", me, "WatchADS"));
        // Each completed ad adds 2000.
        for (int i = 1; i <= 5; i++) Assert.Equal(2000L * i, c.Ask("WatchADSComple", me, "CharngingCard").GetLong("money_user"));
        Assert.Contains("5 lần", No(c, "CheckAds", me, "WatchADS"));
        // After five ads both the check and the completion are refused.
        No(c, "WatchADSComple", me, "CharngingCard");
        var rows = c.Ask("RequestDB", O("sql", "SELECT money_new FROM transation WHERE description = 'Xem quảng cáo' AND id_user = " + Id(c), "TypeRequest", "t"));
        Assert.Equal(new long[] { 2000, 4000, 6000, 8000, 10000 }, Rows(rows, "data").Select(r => r.GetLong("money_new")));
    }

    [Fact]
    public void PurchasesAndCardsPayOnlyWhenSwitchedOn()
    {
        var c = Login("buyer");
        No(c, "CreateIAP", O("IdUser", Id(c), "id_product_iap", "coin_1b"));
        string tx = c.Ask("CreateIAP", O("IdUser", Id(c), "id_product_iap", "coin_20k")).GetUtfString("id_transaction");
        var pay = O("id_transaction", tx, "data", "receipt");
        var card = O("type_card", "Viettel", "seri_card", "1", "number_card", "2", "IdUser", Id(c));
        No(c, "SendIAPSuccess", pay, "CharngingCard");
        No(c, "CharngingCard", card);
        GameServer.StoreAccepts = GameServer.CardProviderAccepts = true;
        // The new account's 6000 plus 20000 gives 26000.
        Assert.Equal(26000L, c.Ask("SendIAPSuccess", pay, "CharngingCard").GetLong("money_user"));
        // The same transaction cannot be paid twice.
        No(c, "SendIAPSuccess", pay, "CharngingCard");
        Assert.Equal(46000L, c.Ask("CharngingCard", card).GetLong("money_user"));
        var u = Sql(c, $"SELECT money_iap, money_put_card, (SELECT state_iap FROM iap_request WHERE id_transaction = '{tx}') AS s FROM user WHERE id_user = {Id(c)}");
        // Both the store and the card payment were recorded as 20000, and the request's state is
        // 1.
        Assert.Equal((20000L, 20000L, 1), (u.GetLong("money_iap"), u.GetLong("money_put_card"), u.GetInt("s")));
    }

    [Fact]
    public void RewardReviewRefundsMailsOrKeeps()
    {
        var admin = Login("admin");
        var minh = Login("minh");
        var lan = Login("lan");
        // Sends the admin decision and returns the ids of the reward requests still pending.
        string Accept(int id, int type) => string.Join(",", Rows(admin.Ask("AdminAcceptReward", O("IdReward", id, "TypeAccept", type, "ContentAccept", "Nội dung " + type,
            "SeriCard", "S123", "NumberCard", "N456"), "GetListRequestReward"), "Data").Select(r => r.GetInt("id_reward")));
        // Accept type 1 on request 1 is refused with a type 0 notice, and both requests stay
        // pending.
        Assert.Equal("1,2", Accept(1, 1));
        Assert.Equal(0, admin.Wait("SendNotifycation").GetInt("TypeNotify"));
        Assert.Equal("1,2", Accept(7, -1));
        Assert.NotNull(admin.Wait("SendNotifycation"));
        // Type -1 cancels request 1 and refunds 50000 to its owner, account 1001, whose balance
        // was 254000 after login.
        Assert.Equal("2", Accept(1, -1));
        Assert.Equal(254000L + 50000, minh.Wait("CharngingCard").GetLong("money_user"));
        // Type 0 settles request 2. Its owner is mailed the card details and gets no money.
        Assert.Equal("", Accept(2, 0));
        var refund = Rows(minh.Ask("GetMail", O("IdUser", 1001)), "Data").First();
        Assert.Equal("Hủy đổi thưởng: Nội dung -1", refund.GetUtfString("Title") + ": " + refund.GetUtfString("Content"));
        var mail = Rows(lan.Ask("GetMail", O("IdUser", 1002)), "Data").First().GetUtfString("Content");
        Assert.True(mail.StartsWith("Nội dung 0") && mail.Contains("N456") && mail.Contains("S123"), mail);
        Assert.Empty(lan.Take("CharngingCard"));
    }

    [Fact]
    public void DatabaseRequestsTypeColumnsByDeclaredType()
    {
        var c = Login("dba");
        var r = c.Ask("RequestDB", O("sql", "SELECT id_user, name_user, money_user, count_consecutive FROM user ORDER BY money_user DESC", "TypeRequest", "RankingMoney"));
        var h = Rows(r, "data").First();
        // Integer and long columns come back as the matching SFS types.
        Assert.Equal(("RankingMoney", 1003, "hung", 1200000L, 9), (r.GetUtfString("TypeRequest"), h.GetInt("id_user"), h.GetUtfString("name_user"), h.GetLong("money_user"), h.GetInt("count_consecutive")));
        Assert.True(Update(c, "UPDATE user SET money_user = 1 WHERE id_user = 1002"));
        // An update that matches no row reports false.
        Assert.False(Update(c, "UPDATE user SET money_user = 1 WHERE id_user = -1"));
        No(c, "RequestDB", O("sql", "SELECT nope FROM user", "TypeRequest", "t"));
    }

    [Fact]
    public void ConfigAndVipChangesShowInConfigAndSwitches()
    {
        var c = Login("admin");
        // Joins the four chance and time values, the VIP ids, and the four switches as 0 or 1
        // digits.
        string Show(ISFSObject d) => string.Join(" ", new[] { "KeyPerEatBoss", "KeyPerNoPushMoneyEatBoss", "KeyPerVIPEatBoss", "TimeShowBoss" }.Select(d.GetInt))
            + " " + string.Join(",", d.GetIntArray("KeyListUserVIP")) + " " + string.Concat(new[] { "IsActiveGetCard", "IsActivePushCard", "IsActiveIAP", "KeyMulFish" }.Select(k => d.GetBool(k) ? 1 : 0));
        string Ask(string cmd, SFSObject p = null) => Show(c.Ask(cmd, p, "CmdLoadDataConfig"));
        Assert.Equal("5 2 15 60 1003 1110", Ask("CmdLoadDataConfig"));
        SFSObject Cfg(int vip) => O("KeyPerEatBoss", 7, "KeyPerNoPushMoneyEatBoss", 3, "KeyPerVIPEatBoss", vip, "TimeShowBoss", 30,
            "IsActiveGetCard", false, "IsActivePushCard", false, "IsActiveIAP", false, "KeyMulFish", true);
        Assert.Equal("7 3 20 30 1003 0001", Ask("ReloadInforGame", Cfg(20)));
        // A VIP chance of 101 is refused, and the config keeps its previous values.
        No(c, "ReloadInforGame", Cfg(101), "CmdLoadDataConfig");
        // Adding 1001 a second time changes nothing. The unknown id also leaves the list unchanged
        // and brings a notice.
        foreach (int id in new[] { 1001, 1001, 999999 }) Assert.Equal("7 3 20 30 1003,1001 0001", Ask("CmdAddUserVIP", O("IdUser", id)));
        Assert.NotNull(c.Wait("SendNotifycation"));
        Assert.Equal("7 3 20 30 1001 0001", Ask("CmdRemoveUserVIP", O("IdUser", 1003)));
        var d = Login("other").LoginData;
        // A new login sees all three payment switches off.
        Assert.False(d.GetBool("IsActiveIAP") || d.GetBool("IsActivePushCard") || d.GetBool("IsActiveGetCard"));
        Assert.Contains("tạm khóa", No(c, "CreateIAP", O("IdUser", Id(c), "id_product_iap", "coin_20k")));
        Assert.Contains("tạm khóa", No(c, "CharngingCard", O("type_card", "V", "seri_card", "1", "number_card", "2", "IdUser", Id(c))));
    }

    [Fact]
    public void FullRoomOpensAnotherAndDroppedPlayerLeaves()
    {
        var p = Enumerable.Range(0, 5).Select(i => Login("p" + i)).ToList();
        var joins = p.Select(c => c.Ask("AutoJoinRoom", O("IdUser", Id(c)), "PlayerJoinRoom")).ToList();
        // A room holds four. The fifth player gets seat 0 in a new room where they are alone.
        Assert.Equal("0:1 1:2 2:3 3:4 0:1", string.Join(" ", joins.Select(j => j.GetInt("MyOrder") + ":" + j.GetSFSArray("Players").Count)));
        Assert.Equal("p1", p[0].Wait("PlayerJoinRoom", m => m.ContainsKey("OrderUser") && m.GetInt("OrderUser") == 1).GetUtfString("NameUser"));
        p[1].Dispose();
        // Dropping seat 1 is announced to everyone left in that room.
        foreach (int i in new[] { 0, 2, 3 }) Assert.Equal(1, p[i].Wait("PlayerLeaveRoom").GetInt("OrderUser"));
        Assert.Empty(p[4].Take("PlayerLeaveRoom").Concat(p[4].Take("PlayerJoinRoom")));
        var late = Login("late").Ask("AutoJoinRoom", null, "PlayerJoinRoom");
        // A late joiner takes the freed seat 1 and sees four players.
        Assert.Equal((1, 4), (late.GetInt("MyOrder"), late.GetSFSArray("Players").Count));
    }
}

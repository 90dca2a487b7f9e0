// One test per job of JOBS.md: the example's scenes driven through the console, as a player types, against a fresh server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// xUnit makes a new instance per test, so every test gets its own server, console capture and
/// prefs folder. The field initializers run before the constructor body, so the server's port is
/// already known when Reset runs.
/// </summary>
public class JobTests : IDisposable
{
    readonly GameServer server = Harness.Server();
    /// <summary>
    /// Collects everything the game and console print. Tests look for logged actions in it, such as
    /// opened addresses and sent intents.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    readonly TextWriter w, stdout = Console.Out;
    /// <summary>
    /// Raw clients opened by Raw; Dispose disconnects all of them.
    /// </summary>
    readonly List<Sfs> raws = new List<Sfs>();
    CommandConsole con;
    /// <summary>
    /// Path prefixes of the alert dialog, the home screen and the admin panel. They are used to
    /// build most of the paths below.
    /// </summary>
    const string A = "Canvas/Alert/panelAlerDialog", H = "Canvas/Home/", T = "Canvas/ToolAdmin/panelAdmin/";

    public JobTests()
    {
        // Passing the port makes the login scene's only server entry point at this test's server.
        Harness.Reset(server.Port);
        // Keeps decimal points as "." so float.Parse in At reads the coordinates that show prints.
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        // The synchronized wrapper serializes writes from several threads. Log locks the same
        // wrapper, so a read never sees a half-written line.
        Console.SetOut(w = TextWriter.Synchronized(log));
    }

    public void Dispose()
    {
        // Restores the console before disposing anything, so teardown output goes to the real
        // stdout.
        Console.SetOut(stdout);
        raws.ForEach(r => r.Dispose());
        // Disconnects the game's connection, clears the static state and deletes this test's prefs
        // folder before the server stops.
        Harness.Reset();
        server.Stop();
    }

    string Log { get { lock (w) return log.ToString(); } }
    static SFSObject O(params object[] kv) => GameServer.O(kv);

    /// <summary>
    /// Extra args go after the default server and data folder. The data folder is the temp prefs
    /// directory Reset made, so saved settings land there.
    /// </summary>
    void Start(params string[] args)
    {
        Game.Setup(new[] { "--server", "127.0.0.1:" + server.Port, "--data", Application.persistentDataPath }.Concat(args).ToArray());
        SceneManager.LoadScene(Game.startScene);
        // A zero-length engine step brings the loaded scene up before any command runs.
        StandIn.Step(0);
        // The console's own writer is discarded, because Execute returns each command's output as
        // a string.
        con = new CommandConsole(TextWriter.Null);
    }

    /// <summary>
    /// Runs the lines in order and joins their outputs. Any "error:" fails the test, with the whole
    /// output as the message.
    /// </summary>
    string Run(params string[] lines)
    {
        string s = string.Concat(lines.Select(con.Execute));
        Assert.False(s.Contains("error:"), s);
        return s;
    }
    /// <summary>
    /// Between checks, the game advances 0.1 s through the console, instead of Harness's default
    /// 1/30 s frame.
    /// </summary>
    bool Until(Func<bool> c, int ms = 5000) => Harness.Until(c, ms, () => con.Execute("wait 0.1"));
    /// <summary>
    /// False both for a missing object and for an inactive one.
    /// </summary>
    bool On(string path) => StandIn.FindByPath(path)?.activeInHierarchy == true;

    // What shows under path (inactive lines left out) once ok holds, waiting up to ms of real time; asserts it does.
    string Show(string path, Func<string, bool> ok, int ms = 5000)
    {
        string s = null;
        // The regex drops every line marked "(inactive)" together with its newline, so ok sees
        // only active objects. s keeps the last output, which becomes the failure message on
        // timeout.
        Assert.True(Until(() => ok(s = Regex.Replace(con.Execute("show " + path), ".*\\(inactive\\)\n", "")), ms), s);
        return s;
    }
    string See(string path, string text, int ms = 5000) => Show(path, s => s.Contains(text), ms);

    /// <summary>
    /// Starts the game, logs in with the typed name, and returns the header once it shows an ID.
    /// </summary>
    string Home(string name, params string[] args)
    {
        Start(args);
        Run("type Canvas/Login/inputName " + name, "click Canvas/Login/ButtonLogin");
        return See("Canvas/Home/Header", "ID: ");
    }

    /// <summary>
    /// A second, separate connection used to seat other players or to send requests straight to the
    /// server. Its login result is not checked here.
    /// </summary>
    Sfs Raw(string name)
    {
        var c = new Sfs(server.Port);
        raws.Add(c);
        c.Login(name);
        return c;
    }

    [Fact]
    public void LoginRotatesServersRefusesEmptyNameAndOpensHome()
    {
        // Binding to port 0 gets a free port. Stopping the listener right away leaves a port where
        // every connection fails.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int dead = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        Start("--server", "127.0.0.1:" + dead);
        Run("click Canvas/Login/ButtonLogin");
        See(A, "Lỗi Kết nối!");
        // The first address is dead and the second is live. The later login-failed alert, rather
        // than a connection error, shows the client moved on to the live server.
        Start("--server", $"127.0.0.1:{dead},127.0.0.1:{server.Port}");
        Run("click Canvas/Login/ButtonLogin");
        // The name field is still empty here, so this login is refused.
        See(A, "Đăng nhập thất bại");
        Run("type Canvas/Login/inputName an", "click Canvas/Login/ButtonLogin");
        See(H + "Header/textNameUser", "\"an\"");
    }

    [Fact]
    public void HomeHeaderBonusMailBadgeCardButtonAndAdsTint()
    {
        // With GetCard off, the home menu is expected to lack the reward button (checked below).
        server.cfg.GetCard = false;
        string s = Home("hung");
        Assert.Contains("text \"1.200.000\"", s);
        Assert.Contains("text \"ID: 1003\"", s);
        Assert.Contains("textNameUser text \"hung\"", s);
        Assert.Contains("Bạn đăng nhập 10 ngày. Phần thưởng bạn nhận được 7000", Run("show " + A));
        Show(H + "Header/imageAvatar", x => !x.Contains("image none"));
        See(H + "Menu/ButtonMail/textMailUnread", "\"1\"");
        s = Run("show");
        // The ads button is drawn grey, #808080FF, for this account.
        Assert.Contains("ButtonAds image none #808080FF", s);
        Assert.DoesNotContain("ButtonReward", s);
        Assert.DoesNotContain("ToolAdmin", s);
        Run("click " + A + "/BtnOK");
        // After OK the login bonus is added: 1.200.000 + 7.000 = 1.207.000.
        See(H + "Header/textMoneyUser", "\"1.207.000\"");
    }

    [Fact]
    public void PlayJoinsARoomAndOpensGamePlay()
    {
        Home("an");
        Run("click Canvas/Home/Menu/ButtonPlay");
        // Checked right after the click, before any wait, while the room join is still pending.
        Assert.True(On("Canvas/Loading/panelLoading"));
        See("Canvas/Players/Player0/UI/textNameUser", "\"an\"");
        Assert.Equal("GamePlay", Scenes.CURRENTSCENE);
    }

    [Fact]
    public void EventCodeRewardsOnceAndFindCodeOpensTheEventPage()
    {
        Home("an");
        See("Canvas/Event/panelEvent/textNameEvent", "Khai trương");
        Run("type Canvas/Event/panelEvent/inputGirlCode KHAITRUONG01", "click Canvas/Event/panelEvent/btnUserSendCode");
        See(A + "/txtContent", "Phần thưởng bạn nhận được : 10000");
        // The reward of 10000 brings this account's balance to 16.000 (6.000 + 10.000).
        See(H + "Header/textMoneyUser", "\"16.000\"");
        // The same code is still in the field, so this is a second use of it.
        Run("click Canvas/Event/panelEvent/btnUserSendCode");
        See(A + "/txtContent", "Mã quà tặng đã được sử dụng");
        Run("click Canvas/Event/panelEvent/btnUserFindCode");
        // Opened addresses reach the test only through the captured console output.
        Assert.Contains("OpenURL https://example.com/su-kien/khai-truong", Log);
    }

    [Fact]
    public void AdPaysUnderTenThousandThenClientRefuses()
    {
        Home("lan");
        Run("click Canvas/Home/Menu/ButtonAds");
        See(H + "Header/textMoneyUser", "\"11.000\"");
        Assert.Contains("[ad] finished", Log);
        Run("click Canvas/Home/Menu/ButtonAds");
        // The balance is now 11.000, not under 10000, so the server refuses this ad.
        See(A + "/txtContent", "Số tiền bạn phải nhỏ hơn 10000");
        // five ads today and under 10.000 again: the next login greys the button and the client refuses by itself
        Raw("bob").Ask("UpdateDB", O("sql", "UPDATE user SET num_ads = 5, money_user = 5000 WHERE name_user = 'lan'", "TypeRequest", "t"));
        // The short wait lets the Login scene load before the name is typed, and the new login
        // reads the changed row.
        Run("scene Login", "wait 0.1", "type Canvas/Login/inputName lan", "click Canvas/Login/ButtonLogin");
        See(H + "Menu/ButtonAds", "image none #808080FF");
        Run("click Canvas/Home/Menu/ButtonAds");
        See(A + "/txtContent", "Bạn đã xem quá 5 lần trong ngày");
        // Waits real time, so that a server reply, had the request gone out, would already have
        // replaced the dialog.
        Thread.Sleep(300);
        See(A + "/txtTitle", "\"Thông báo\""); // the server's notice would be titled Quảng cáo
    }

    [Fact]
    public void RankingShowsTopPlayersByMoney()
    {
        Home("an");
        Run("click Canvas/Home/Menu/ButtonRanking");
        string s = See("Canvas/Ranking/panelRanking", "1.200.000");
        // Checks the order only by where each name first appears in the ranking text.
        Assert.True(s.IndexOf("\"hung\"") < s.IndexOf("\"minh\"") && s.IndexOf("\"minh\"") < s.IndexOf("\"lan\""), s);
    }

    [Fact]
    public void MailBadgeCountsUnreadAndOpeningMarksRead()
    {
        Home("minh");
        // The badge is expected to show two unread mails for this account.
        See(H + "Menu/ButtonMail/textMailUnread", "\"2\"");
        Run("click Canvas/Home/Menu/ButtonMail");
        // Waits until the mail list shows the event mail and no "(mới)" marker is left.
        string s = Show("Canvas/Mail/panelMail", x => x.Contains("Sự kiện khai trương") && !x.Contains("(mới)"));
        Assert.Contains("\"Chào mừng\"", s);
        See(H + "Menu/ButtonMail/textMailUnread", "text \"\"");
    }

    [Fact]
    public void ShopUnpaidAlertsCardRefusedPaidCountsUp()
    {
        Home("an");
        Run("click Canvas/Home/Menu/ButtonShop", "click Canvas/Shop/panelPurchase/Products/coin_20k");
        // Store.paid is false after Reset, so the purchase stops at an unpaid alert.
        See(A + "/txtContent", "Giao dịch chưa được thanh toán");
        foreach (var f in new[] { "TypeCard Viettel", "SeriCard 123", "NumberCard 456" }) Run("type Canvas/Shop/panelPurchase/input" + f);
        Run("click Canvas/Shop/panelPurchase/ButtonCharging");
        // CardProviderAccepts is false after Reset, so the card is refused.
        See(A + "/txtContent", "Thẻ Viettel không hợp lệ");
        // From here the store and card provider accept, so both paths credit the account.
        Store.paid = GameServer.StoreAccepts = GameServer.CardProviderAccepts = true;
        Run("click Canvas/Shop/panelPurchase/Products/coin_20k");
        // The 20k package: 6.000 + 20.000 = 26.000.
        See(H + "Header/textMoneyUser", "\"26.000\"");
        Run("click Canvas/Shop/panelPurchase/ButtonCharging");
        // The card charge adds another 20.000: 26.000 + 20.000 = 46.000.
        See(H + "Header/textMoneyUser", "\"46.000\"");
    }

    [Fact]
    public void RewardScreenOpensRatingAndFanPageOpenTheirAddresses()
    {
        Home("an");
        Run("click Canvas/Home/Menu/ButtonReward", "click Canvas/Home/Menu/ButtonRating", "click Canvas/Home/Menu/ButtonFanpage");
        Assert.True(On("Canvas/Reward/panelReward"));
        Assert.Contains("OpenURL http://play.google.com/store/apps/details?id=com.example.fishshoot", Log);
        Assert.Contains("OpenURL https://www.facebook.com/ExampleFanPage", Log);
    }

    [Fact]
    public void NoticesShowAsDialogsTypeOneOpensShopTopBannerLinks()
    {
        Home("an");
        // Private SmartFox.Raise injects an extension response on the client without any server
        // round trip.
        var raise = typeof(SmartFox).GetMethod("Raise", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        // Type 1 comes last, so its dialog is still open for the OK click below.
        foreach (int t in new[] { 0, 2, 3, 1 })
        {
            raise.Invoke(SmartFoxConnection.Connection, new object[] { "extensionResponse", new object[] { "cmd", "SendNotifycation",
                "params", O("TitleMessage", "T" + t, "Messager", "M" + t, "TypeNotify", t) } });
            string s = See(A, "\"M" + t + "\"");
            Assert.Contains("\"T" + t + "\"", s);
            // Only the type 1 notice shows an OK button.
            Assert.Equal(t == 1, On(A + "/BtnOK"));
        }
        Run("click " + A + "/BtnOK");
        Assert.True(On("Canvas/Shop/panelPurchase"));
        // Sent by another client through the server, so the banner arrives as a broadcast.
        Raw("bob").Send("SendNotifyTop", O("Content", "Tin mới", "Url", "https://example.com/tin", "Type", 1, "Count", 1));
        See("Canvas/TopNotify", "\"Tin mới\"");
        Run("click Canvas/TopNotify/panelNotify/textContent");
        Assert.Contains("OpenURL https://example.com/tin", Log);
        // The banner has up to 10 s to hide itself; the assert after it reports a failure clearly.
        Until(() => !On("Canvas/TopNotify/panelNotify"), 10000);
        Assert.False(On("Canvas/TopNotify/panelNotify"));
    }

    // Frames paced at real time (0.1 s a step), for what the server's timers decide.
    bool Real(Func<bool> c, int ms = 10000) => Harness.Until(c, ms, () => { con.Execute("wait 0.1"); Thread.Sleep(100); });
    /// <summary>
    /// P0 is the first seat slot on the local screen; Fish is the parent of spawned fish and
    /// bullets.
    /// </summary>
    const string P0 = "Canvas/Players/Player0/", Fish = "GameManager/tfParentFish";

    void Join(string name = "an")
    {
        Home(name);
        Run("click Canvas/Home/Menu/ButtonPlay");
        See("Canvas/Players", "\"" + name + "\"");
    }

    Sfs Seat(string name)
    {
        var c = Raw(name);
        // Joins by its own IdUser, which comes from the login data, and waits until the server
        // confirms the seat.
        c.Ask("AutoJoinRoom", O("IdUser", c.LoginData.GetInt("IdUser")), "PlayerJoinRoom");
        return c;
    }

    /// <summary>
    /// Maps a world point to a mouse position at 72 pixels per unit around (640, 360). For example,
    /// x = 2 and y = −1 give "mouse 784 288".
    /// </summary>
    void Aim(float x, float y) => Run($"mouse {640 + 72 * x} {360 + 72 * y}");
    /// <summary>
    /// Reads the "(x, y)" printed after what, skipping an optional #colour tag. It returns null
    /// when what is not shown.
    /// </summary>
    static float[] At(string show, string what)
    {
        var m = Regex.Match(show, what + @"(?: #\w+)? at \(([-\d.]+), ([-\d.]+)\)");
        return m.Success ? new[] { float.Parse(m.Groups[1].Value), float.Parse(m.Groups[2].Value) } : null;
    }

    // A boss is swimming: the boss panel shows without its countdown.
    void Swimming() => Real(() => On("Canvas/InForBoss/inforBoss") && !On("Canvas/InForBoss/inforBoss/textInforBoss"));

    // Fires at the boss (a single shot every 0.2 s) until this player's win popup opens.
    void WinBoss()
    {
        // The result is not checked; the Real call inside the firing loop is what the test
        // asserts.
        Swimming();
        // Eight game seconds pass before aiming, then the pointer enters the play area.
        Run("wait 8", "enter Canvas/Aquarium");
        Assert.True(Real(() =>
        {
            // The boss is found again each round because it keeps moving, and a single down/up
            // pair fires one shot.
            var b = At(Run("show " + Fish), @"Boss6\(Clone\) sprite boss");
            if (b != null) { Aim(b[0], b[1]); Run("down Canvas/Aquarium", "up Canvas/Aquarium", "wait 0.1"); }
            return On("Canvas/InForBoss/PopupEatBoss/Mine");
        }, 20000));
    }

    [Fact]
    public void RoomShowsMapSeatedPlayersAndToastsArrivalsAndDepartures()
    {
        // The raw client sits first, so on this screen Player0 holds it and Player1 holds the
        // local player.
        var bob = Seat("bob");
        Join();
        string s = See(P0 + "UI", "\"6.000\"");
        Assert.Contains("\"bob\"", s);
        Assert.Contains("imageGun image gun0", s);
        Assert.Contains("textMoneyGun text \"10\"", s);
        Assert.Contains("\"an\"", Run("show Canvas/Players/Player1/UI"));
        // The map sprite is one of map0 to map2.
        Assert.Matches("imgBackround image map[0-2]", Run("show GameManager/imgBackround"));
        Seat("carl");
        See("Canvas/Toast/panelToast", "carl vừa vào phòng");
        bob.Send("PlayerLeaveRoom");
        See("Canvas/Toast/panelToast", "bob vừa rời phòng");
        // After the raw client leaves, its seat panel is hidden.
        Assert.False(On(P0 + "UI"));
    }

    [Fact]
    public void FishSwimAlongTheirPathsAndLeaveAtTheEnd()
    {
        Join();
        string s = null;
        // Waits in real time for the server to spawn a fish, then captures its object id and
        // position.
        Real(() => (s = Run("show " + Fish)).Contains("(Clone) sprite fish"));
        var m = Regex.Match(s, @"#(\d+) \S+\(Clone\) sprite fish\d at (\(.*\))");
        // Half a second later, the same fish is somewhere else.
        Assert.DoesNotContain(m.Groups[2].Value, Run("wait 0.5", "show #" + m.Groups[1].Value));
        Run("wait 30");
        // After 30 game seconds, the fish object has been destroyed.
        Assert.Null(StandIn.FindById(int.Parse(m.Groups[1].Value)));
    }

    [Fact]
    public void ShootAimBounceHitEatAndOutOfMoney()
    {
        Join();
        Run("enter Canvas/Aquarium");
        float[] x = null;
        for (int k = 0; x == null && k < 3; k++) // a fish may take the bullet: fire again
        {
            Run("mouse 900 500", "down Canvas/Aquarium", "up Canvas/Aquarium");
            string id = Regex.Match(See("Bullet0(Clone)", "bullet0"), @"#(\d+) \S+Sprite").Groups[1].Value;
            // Samples the bullet 1.5 s and 2.5 s after firing. The show goes through con.Execute,
            // not Run, so a bullet already gone does not fail the test; At then gives null and the
            // loop fires again.
            float[] a = At(Run("wait 1.5") + con.Execute("show #" + id), "bullet0"), b = At(Run("wait 1") + con.Execute("show #" + id), "bullet0");
            if (a != null && b != null) x = new[] { a[0], b[0] };
        }
        // The bullet went past x = 5 and then moved left, so it turned back at the edge.
        Assert.True(x[0] > 5 && x[1] < x[0], x[0] + " " + x[1]);
        Run("mouse 316 600", "down Canvas/Aquarium", "up Canvas/Aquarium");
        // The new bullet appears at the aimed x: (316 − 640) / 72 = −4.5.
        See("", "Bullet0(Clone)/Sprite sprite bullet0 at (-4.5, ");
        Fish[] two = null;
        Assert.True(Real(() => (two = StandIn.AllObjects().Select(g => g.GetComponent<Fish>()).Where(f => f != null && f.gameObject.activeInHierarchy).Take(2).ToArray()).Length == 2));
        var bullet = StandIn.AllObjects().Select(g => g.GetComponent<Bullet>()).Last(b => b != null && b.gameObject.activeInHierarchy);
        // Puts two live fish exactly on the newest bullet, so the bullet overlaps both in the same
        // step.
        foreach (var f in two) f.transform.position = bullet.transform.position;
        Run("wait 0.05"); // the bullet enters both fish in one step: one hit
        // Only one fish loses its white tint, so a single bullet hits once.
        Assert.Single(two, f => f.spriteFish.color != Color.white);
        Run("mouse 640 360", "down Canvas/Aquarium");
        bool flash = false;
        string s = null;
        // Holding the button fires repeatedly until a catch shows its money text. A "sprite fish.
        // #" line means a fish was drawn with a tint, which flash records.
        Assert.True(Real(() => { s = Run("show"); flash |= Regex.IsMatch(s, "sprite fish. #"); return s.Contains("pfTextEatFish(Clone) text"); }));
        // If no tint was seen before the catch, one must still show within 3 s.
        Assert.True(flash || Real(() => Regex.IsMatch(Run("show " + Fish), "sprite fish. #"), 3000));
        // Releasing and waiting 10 s lets the catches settle before the balance is read from the
        // database.
        Run("up Canvas/Aquarium", "wait 10");
        var db = Raw("bob");
        long money = db.Ask("RequestDB", O("sql", "SELECT money_user FROM user WHERE name_user = 'an'", "TypeRequest", "t")).GetSFSArray("data").GetSFSObject(0).GetLong("money_user");
        // The seat shows the stored balance, formatted by the game's own money formatter.
        See(P0 + "UI/textMoneyUser", "\"" + Utility.ConvertMoneyFormat(money) + "\"");
        db.Ask("UpdateDB", O("sql", "UPDATE user SET money_user = 0 WHERE name_user = 'an'", "TypeRequest", "t"));
        // With the balance set to zero, the next shot is refused with the out-of-money alert.
        Run("down Canvas/Aquarium", "up Canvas/Aquarium");
        See(A, "Hết tiền");
        Run("click " + A + "/BtnOK");
        Assert.True(On("Canvas/Shop/panelPurchase"));
    }

    [Fact]
    public void ChangeGunWrapsAndEveryClientShowsIt()
    {
        Join();
        var bob = Seat("bob");
        Run("click " + P0 + "UI/ButtonGunDown");
        // Going down from gun0 wraps to gun2, which costs 100. The other client receives the same
        // change.
        Assert.Contains("imageGun image gun2", See(P0 + "UI", "textMoneyGun text \"100\""));
        Assert.Equal(100, bob.Wait("PlayerChangeGun").GetSFSObject("InfoPlayer").GetInt("MoneyBullet"));
        Run("click " + P0 + "UI/ButtonGunUp");
        // Going up from gun2 wraps back to gun0, which costs 10.
        Assert.Contains("imageGun image gun0", See(P0 + "UI", "textMoneyGun text \"10\""));
        bob.Send("PlayerChangeGun", O("TypeGun", 1));
        // The raw client's choice of gun 1 appears on its own seat, Player1, at a cost of 50.
        Assert.Contains("imageGun image gun1", See("Canvas/Players/Player1/UI", "textMoneyGun text \"50\""));
    }

    [Fact]
    public void BossCountdownPotWinsAndLeaving()
    {
        (server.BossCountdown, server.cfg.TimeShowBoss) = (1, 0);
        Join();
        var bob = Seat("bob");
        const string B = "Canvas/InForBoss/", Pop = B + "PopupEatBoss";
        string s = See(B + "inforBoss", "xuất hiện trong 1s");
        // The boss panel starts with a pot of 5.000.
        Assert.Contains("\\n5.000\"", s);
        int boss = bob.Wait("StartBoss").GetSFSObject("BossFish").GetInt("IdFish");
        // Fires a bullet through the server first, because the hit must name the bullet id the
        // server returned.
        SFSObject Hit() => O("IdBullet", bob.Ask("PlayerBuller", O("TypeBullet", 0, "x", 0f, "y", 0f, "z", 0f, "OrderUser", 1)).GetInt("IdBullet"), "IdFish", boss);
        bob.Send("PlayerShootFish", Hit());
        // One hit raises the pot from 5.000 to 5.010, and the countdown text is gone once the boss
        // swims.
        See(B + "inforBoss/textMoneyBoss", "\\n5.010\"");
        Assert.False(On(B + "inforBoss/textInforBoss"));
        (server.cfg.PerEat, server.cfg.PerNoPush, server.cfg.PerVip) = (100, 100, 100);
        bob.Send("PlayerShootFish", Hit());
        s = See(Pop, "textNameUser text \"bob\"");
        Assert.Contains("textMoneyEat text \"5.020\"", s);
        // Another player won, so the local Mine panel stays off and the boss panel closes.
        Assert.False(On(Pop + "/Mine") || On(B + "inforBoss"));
        // The winner popup for another player is gone 3.1 s later.
        Run("wait 3.1");
        Assert.False(On(Pop));
        WinBoss();
        Assert.Contains("textNameUser text \"an\"", Run("show " + Pop));
        Run("click " + Pop + "/Mine/ButtonClose", "wait 0.1");
        Assert.False(On(Pop));
        // With these rates back at 0 the next boss cannot be caught, so it swims out and its panel
        // closes within 30 s.
        server.cfg.PerEat = server.cfg.PerNoPush = 0;
        Swimming();
        Run("wait 30");
        Assert.False(On(B + "inforBoss"));
    }

    [Fact]
    public void ShareABossWinWritesAScreenshotAndSendsTheIntent()
    {
        (server.BossCountdown, server.cfg.TimeShowBoss, server.cfg.PerNoPush) = (1, 0, 100);
        Join();
        WinBoss();
        Run("click Canvas/InForBoss/PopupEatBoss/Mine/ButtonShare", "wait 0.1");
        Assert.DoesNotContain("ReadPixels", Log);
        // Single also asserts that exactly one screenshot file was written to the prefs folder.
        var png = Directory.GetFiles(Application.persistentDataPath, "eatboss*.png").Single();
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(png).Take(4));
        Assert.Contains("startActivity", Log);
        // The intent logged to the console carries the screenshot's file URI.
        Assert.Contains("file://" + png, Log);
    }

    [Fact]
    public void ChatPhrasesEmotionsTypedMessagesBubblesListAndUnreadCount()
    {
        Join();
        var bob = Seat("bob");
        const string C = "Canvas/Chat/panelChat/", I = C + "objPanelChat/";
        // The short wait lets the chat panel open before the first canned phrase is clicked.
        Run("click Canvas/Chat/ButtonChat", "wait 0.1", "click " + I + "tfParenSimpleChat/prefabSimpleChat(Clone)");
        See(P0 + "UserChat", "\"Hay quá!\"");
        // The Return key sends the typed text without the Send button.
        Run("type " + I + "_inputField xin chào", "key Return");
        See(P0 + "UserChat", "\"xin chào\"");
        Run("type " + I + "_inputField tạm biệt", "click " + I + "ButtonSend", "click " + I + "tfParentEmotionChat/prefabEmotionChat(Clone)");
        // The chat list now holds the phrase and both typed messages.
        string s = See(C + "_vLayout", "tạm biệt");
        Assert.True(s.Contains("Hay quá!") && s.Contains("xin chào"), s);
        See(P0 + "UserChat/emotionChat", "image 1");
        Run("call Canvas/Chat AddMessage -1 9 khách 1 true"); // an emotion from a sender without a seat
        See("Canvas/Chat/playerOrder/emotionChat", "image 1");
        // Closing the panel first means the next incoming message counts as unread.
        Run("click " + C + "ButtonClose", "wait 0.1");
        bob.Send("PlayerChatting", O("IsChatEmotion", false, "Message", "chào an"));
        See("Canvas/Players/Player1/UserChat", "\"chào an\"");
        // One message arrived while the panel was closed, so the unread count is 1.
        See("Canvas/Chat/ButtonChat/txtNumChat", "\"1\"");
    }

    [Fact]
    public void EscapeLeavesToHomeLostConnectionGoesToLogin()
    {
        Join();
        var bob = Seat("bob");
        See("Canvas/Toast/panelToast", "bob vừa vào phòng");
        Run("key Escape", "wait 0.1");
        See(H + "Header", "ID: ");
        // The server tells the other client that seat 0, the local player's seat, was left.
        Assert.Equal(0, bob.Wait("PlayerLeaveRoom").GetInt("OrderUser"));
        Run("click Canvas/Home/Menu/ButtonPlay");
        See("Canvas/Players", "\"an\"");
        // Stopping the server mid-game must show the lost-connection alert.
        server.Stop();
        See(A, "Mất kết nối");
        Run("click " + A + "/BtnOK", "wait 0.1");
        See("Canvas/Login", "ButtonLogin");
    }

    [Fact]
    public void SoundsPlayAndSwitchesAreKept()
    {
        Start();
        Run("wait 0.1");
        // After one frame, the start scene plays a music clip.
        Assert.StartsWith("music", SoundManager.Instance.musicSource.clip.name);
        Assert.True(SoundManager.Instance.musicSource.isPlaying);
        Run("set Canvas/ToggleMusic off", "set Canvas/ToggleSound off");
        Assert.False(SoundManager.Instance.musicSource.isPlaying);
        StandIn.Reset(); // a new run: only the saved settings are left
        Start();
        Run("wait 0.1");
        Assert.False(SoundManager.Instance.musicSource.isPlaying);
        // Both switches come back off, read from the prefs saved in the first run.
        Assert.Matches("ToggleSound toggle off\n.*ToggleMusic toggle off", Run("show Canvas/ToggleSound", "show Canvas/ToggleMusic"));
        Run("set Canvas/ToggleSound on");
        Join();
        var heard = new HashSet<string>();
        // Polls every short source and remembers each playing clip name, because clips stop before
        // a later check could see them.
        bool Heard(string c) { foreach (var a in SoundManager.Instance.shortSources) if (a.isPlaying) heard.Add(a.clip.name); return heard.Contains(c); }
        Run("click " + P0 + "UI/ButtonGunUp");
        Assert.True(Until(() => Heard("audioChangeGun")));
        Run("enter Canvas/Aquarium", "mouse 640 360", "down Canvas/Aquarium");
        Assert.True(Real(() => Heard("audioEatFish")));
        Assert.True(Heard("audioGunFire1"));
        Run("up Canvas/Aquarium", "wait 1", "call SoundManager.set_OnSound off");
        heard.Clear();
        // Counts PlayerBuller lines in the log before the shot, to tell whether the next shot was
        // sent.
        int shots = Regex.Matches(Log, "\nPlayerBuller\n").Count;
        Run("down Canvas/Aquarium", "up Canvas/Aquarium");
        // Waits until either a fire sound plays or a new PlayerBuller line appears. The next
        // assert then requires that no fire sound was heard.
        Assert.True(Until(() => Heard("audioGunFire1") || Regex.Matches(Log, "\nPlayerBuller\n").Count > shots));
        Assert.DoesNotContain("audioGunFire1", heard);
    }

    [Fact]
    public void AdminToolLoadsRewardsEventsConfigAndSwitchesTabs()
    {
        Home("admin", "--admin");
        Run("click Canvas/ToolAdmin/ButtonAdmin");
        string s = See(T + "TabReward", "Mobifone 20.000");
        Assert.Contains("textNameUser text \"minh\"", s);
        Assert.Contains("Viettel 50.000", s);
        // Option 1 of the admin dropdown shows the config tab and hides the reward tab.
        Run("set " + T + "dropboxSellectAdmin 1");
        Assert.Contains("inputPerEatBoss input \"5\"", See(T + "TabConfig", "TextIdUser text \"1003\""));
        Assert.False(On(T + "TabReward"));
        Run("set " + T + "dropboxSellectAdmin 2");
        See(T + "TabEvent/parentEvent", "Khai trương");
        Assert.False(On(T + "TabConfig"));
    }

    [Fact]
    public void RewardReviewTemplatesChecksAcceptRefuseAndAutoSwitch()
    {
        Home("admin", "--admin");
        Run("click Canvas/ToolAdmin/ButtonAdmin");
        const string R = T + "TabReward/", L = R + "tfParentReward", P = R + "panelAcceptReward/";
        See(L, "minh");
        Run("click " + L + "/prefabReward(Clone)");
        See(P + "inputContentReward", "\"Chào bạn minh.\\nHệ thống trao thưởng cho bạn thẻ cào Viettel 50.000 cho bạn\"");
        Run("click " + P + "ButtonCancelText");
        See(P + "inputContentReward", "\"Chào bạn minh.\\nHệ thống hủy thưởng");
        // Clicks a button and reads the alert text in the same Run.
        string Alert(string b) => Run("click " + P + b, "show " + A + "/txtContent");
        // Accepting checks the card number first, then the serial, then the message text.
        Assert.Contains("Mã thẻ chưa có", Alert("ButtonBaseAccept"));
        Run("type " + P + "inputNumberCardReward 1111");
        Assert.Contains("Số seri chưa có", Alert("ButtonBaseAccept"));
        Run("type " + P + "inputSeriReward 2222", "type " + P + "inputContentReward");
        Assert.Contains("Nhập nội dung trao thưởng", Alert("ButtonBaseAccept"));
        // Refusing also needs a reason in the message field.
        Assert.Contains("Nhập lý do không gởi mã thẻ", Alert("ButtonNotAccept"));
        Run("type " + P + "inputContentReward Đã gửi", "click " + P + "ButtonBaseAccept", "click " + A + "/BtnOK");
        Show(L, x => !x.Contains("minh"));
        // The card provider still refuses, so the automatic accept fails and the entry stays
        // listed.
        Run("click " + L + "/prefabReward(Clone)", "click " + P + "ButtonAutoAccept", "click " + A + "/BtnOK");
        See(A, "Nhà cung cấp thẻ từ chối");
        Assert.Contains("\"lan\"", Run("show " + L));
        Run("type " + P + "inputContentReward Chưa đủ", "click " + P + "ButtonNotAccept", "click " + A + "/BtnOK");
        Show(L, x => !x.Contains("lan"));
        Run("click " + R + "toggleAutoReward");
        // A fresh client reads the flag back from the server, so the toggle must have been saved
        // there.
        Assert.True(Raw("x").Ask("GetListRequestReward").GetBool("isAutoReward"));
    }

    [Fact]
    public void GameConfigRefusesBadRatesSavesAndEditsVipList()
    {
        Home("admin", "--admin");
        const string C = T + "TabConfig/";
        Run("click Canvas/ToolAdmin/ButtonAdmin", "set " + T + "dropboxSellectAdmin 1");
        See(C + "inputPerEatBoss", "\"5\"");
        Run("type " + C + "inputPerEatBoss 101", "click " + C + "ButtonSave");
        // A rate over 100 is refused before anything is sent.
        See("Canvas/Alert", "không được lớn hơn 100");
        Run("type " + C + "inputPerEatBoss 20", "click " + C + "ButtonSave");
        // 20 is refused by the rule that the VIP rate must not be below the user rate.
        See("Canvas/Alert", "VIP < user");
        Run("type " + C + "inputPerEatBoss 10", "type " + C + "inputTimeShowBoss 30", "click " + C + "ButtonSave");
        // Polled, because the saved values reach server.cfg only after a round trip.
        Assert.True(Until(() => server.cfg.PerEat == 10 && server.cfg.TimeShowBoss == 30));
        Run("click " + C + "ButtonAddVIP");
        See(A, "Chưa nhập id user vip");
        Run("type " + C + "inputIdUserVIP 1001", "click " + C + "ButtonAddVIP");
        See(C + "parentUserVip", "\"1001\"");
        // Removes the first VIP row, which holds 1003, the entry already listed before 1001 was
        // added.
        Run("click " + C + "parentUserVip/prefabUserVIP(Clone)/ButtonRemove");
        See(A, "bạn có muốn xóa user 1003");
        Run("click " + A + "/BtnOK");
        Show(C + "parentUserVip", x => !x.Contains("1003"));
        // Only the newly added id is left in the server's list.
        Assert.Equal(new[] { 1001 }, server.cfg.Vip);
    }

    [Fact]
    public void EventsCreateSelectCodeListAndDelete()
    {
        Home("admin", "--admin");
        const string E = T + "TabEvent/";
        Run("click Canvas/ToolAdmin/ButtonAdmin", "set " + T + "dropboxSellectAdmin 2", "wait 0.1", "click " + E + "ButtonCreateEvent");
        See(A, "Nhập chưa đầy đủ thông tin");
        foreach (var f in new[] { "NameEvent Tết", "ContentEvent Quà Tết", "UrlEvent https://example.com/tet", "MoneyBonus 2000" }) Run("type " + E + "input" + f);
        Run("click " + E + "ButtonCreateEvent");
        // The time left unset is refused as not later than now; a year ahead passes.
        See(A, "Thời gian phải lớn hơn thời gian hiện tại");
        Run("type " + E + "timePicker/inputYear " + (DateTime.Now.Year + 1), "click " + E + "ButtonCreateEvent");
        string s = See(E + "parentEvent", "\"Tết\"");
        // Clicks the second toggle in the event list, the one the new event was expected to take.
        Run("click #" + Regex.Matches(s, @"#(\d+) \S+ toggle")[1].Groups[1].Value);
        See(E + "textMoneyEvent", "\"2.000\"");
        See(E + "textNameEvent", "\"Tết\"");
        Run("click " + E + "btnCreateGirlCode", "click " + E + "ButtonListCode");
        // A new code is eight characters from A–Z and 2–9, not yet given to anyone (id 0).
        Assert.Matches("TextCode input \"[A-Z2-9]{8}\"", See(E + "panelListCode", "TextIdUserGiven text \"0\""));
        Run("click " + E + "btnDeleteEvent");
        See(A, "Bạn có muốn xóa event này không?");
        Run("click " + A + "/BtnOK");
        // After deleting, the event list still holds the other event.
        Assert.Contains("Khai trương", Show(E + "parentEvent", x => !x.Contains("Tết")));
    }

    [Fact]
    public void PlayerLookupShowsInfoTransactionsOrdersAndAddsMoney()
    {
        Home("admin", "--admin");
        const string U = T + "TabUser/", W = U + "panelWatchInforUser";
        Run("click Canvas/ToolAdmin/ButtonAdmin", "set " + T + "dropboxSellectAdmin 3", "type " + U + "inputIDUser 9999", "click " + U + "ButtonSearch");
        See(A, "Không tìm thấy user");
        Run("type " + U + "inputIDUser 1003", "click " + U + "ButtonSearch");
        string s = See(W, "seed-receipt");
        foreach (var t in new[] { "\"hung\"", "\"1.200.000\"", "Mua gói IAP coin_100k", "\"200.000\"" }) Assert.Contains(t, s);
        Run("type " + W + "/inputMoney 5000", "click " + W + "/ButtonAddMoney");
        // The confirmation names the amount, then the lookup refreshes: 1.200.000 + 5.000 =
        // 1.205.000.
        See(A, "Cộng cho id = 1003 5.000 Coin");
        Run("click " + A + "/BtnOK");
        See(A, "Cộng tiền thành công");
        See(W + "/textMoneyUser", "\"1.205.000\"");
    }

    [Fact]
    public void TopNoticeNeedsTextAndAddressAndTestMailIsStored()
    {
        Home("admin", "--admin");
        const string N = T + "TabNotify/";
        Run("click Canvas/ToolAdmin/ButtonAdmin", "set " + T + "dropboxSellectAdmin 4", "click " + N + "ButtonSendNotify");
        // The notice needs its text first, then its address.
        See(A, "Vui lòng nhập nội dung");
        Run("type " + N + "inputContent Chào mừng", "click " + N + "ButtonSendNotify");
        See(A, "Vui lòng nhập URL");
        Run("type " + N + "inputUrl https://example.com/tin", "type " + N + "inputCount 1", "click " + N + "ButtonSendNotify");
        See("Canvas/TopNotify", "\"Chào mừng\"");
        // Reads the server's private mail list by reflection, because the test mail is visible
        // nowhere else.
        var mails = (System.Collections.IList)typeof(GameServer).GetField("mails", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(server);
        int n = mails.Count;
        Run("click " + N + "ButtonSendMail");
        // Polled, because the mail is stored only after the request arrives.
        Assert.True(Until(() => mails.Count == n + 1));
    }

    [Fact]
    public void MeshEffectsInHomeAndAddedFromTheConsole()
    {
        Home("an");
        string g = Run("mesh Canvas/Home/Header"), t = Run("mesh Canvas/Home/Header/Title");
        // Six vertices, one quad as two triangles. Both a black and a white vertex color show on
        // it.
        Assert.Contains(": 6 vertices", g);
        Assert.True(g.Contains("#000000FF") && g.Contains("#FFFFFFFF"), g);
        Assert.Contains(": 270 vertices", t);
        var cols = t.Split('\n').Skip(1).Where(l => l != "").Select(l => l.Split(' ').Last()).ToList();
        // The first 240 vertices, eight copies of the 30 text vertices, carry the outline color.
        // The last 30 carry the text's two gradient colors.
        Assert.True(cols.Take(240).All(c => c == "#00000080") && cols.Skip(240).All(c => c == "#FFE633FF" || c == "#FF6600FF"), t); // outline under gradient text
        // The added effects multiply the 6-vertex quad: 18 = 6 × 3 and 66 = 6 × 11.
        Assert.Contains(": 18 vertices", Run("add Bevel Canvas/Home/Menu/ButtonPlay", "mesh Canvas/Home/Menu/ButtonPlay"));
        Assert.Contains(": 66 vertices", Run("add CircleOutline Canvas/Home/Menu/ButtonShop", "mesh Canvas/Home/Menu/ButtonShop"));
    }

    [Fact]
    public void EffectsPopSwapDrainSlideTickFadeAndTint()
    {
        Home("an");
        const string E = H + "Menu/ButtonEvent";
        See(E, "image spr");
        // The event button's sprite changes within 0.3 s.
        Assert.NotEqual(Run("show " + E).Contains("spr1"), Run("wait 0.3", "show " + E).Contains("spr1"));
        Run("click Canvas/Home/Menu/ButtonShop");
        var item = StandIn.FindByPath("Canvas/Shop/panelPurchase/Products/coin_50k").transform;
        // The shop item pops in from scale 0 and reaches full size within 2 s.
        Assert.Equal(0f, item.localScale.x);
        Run("wait 2");
        Assert.Equal(1f, item.localScale.x, 2);
        Run("call Canvas/Notify OpenNotify", "wait 5");
        // After 5 s the timer fill reads 0.4 to 0.5, and after reopening and 2 s it reads 0.7 to
        // 0.8. Both fit a ten-second drain: 1 − 5/10 = 0.5 and 1 − 2/10 = 0.8.
        Assert.Matches("Timer image none fill 0\\.[45]", Run("show Canvas/Notify/panelNotify/Timer"));
        Run("call Canvas/Notify CloseNotify", "call Canvas/Notify OpenNotify", "wait 2");
        Assert.Matches("Timer image none fill 0\\.[78]", Run("show Canvas/Notify/panelNotify/Timer"));
        var host = HomeController.instance;
        var page = (RectTransform)StandIn.FindByPath(H + "Menu").transform;
        host.StartCoroutine(new EffectChangePage().FromRight(page));
        // The slide-in sets the pivot to −0.45 at once; the final check expects 0.5.
        Assert.Equal(-0.45f, page.pivot.x, 3);
        var fx = new EffectSimple();
        var money = StandIn.FindByPath(H + "Header/textMoneyUser").GetComponent<UnityEngine.UI.Text>();
        money.text = "1.000";
        // The money text counts up from 1.000 by 3000, ending at 4.000.
        fx.EffectChangeValueMoney(true, money, 3000, host);
        var img = StandIn.FindByPath(H + "Menu/ButtonPlay").GetComponent<UnityEngine.UI.Image>();
        host.StartCoroutine(fx.EffectReduceAlpha(img));
        var mail = StandIn.FindByPath(H + "Menu/ButtonMail");
        fx.MoveUp(mail);
        var wheel = StandIn.FindByPath(H + "Menu/ButtonWheel");
        wheel.SetActive(false);
        host.StartCoroutine(fx.ChangeEnableObject(wheel));
        var bullet = new GameObject("b").AddComponent<Bullet>();
        bullet.enabled = false;
        // The renderer is a child of the bullet, because TweenColor tints the bullet's child
        // sprite.
        var sr = new GameObject("s").AddComponent<SpriteRenderer>();
        sr.transform.SetParent(bullet.transform);
        bullet.TweenColor();
        Run("wait 0.2");
        // 0.2 s after TweenColor, the child's color is (0.5, 0.3, 0.3); it is white again later.
        Assert.Equal(new Color(0.5f, 0.3f, 0.3f), sr.color);
        Run("wait 2.5");
        // Checks the end state of five effects at once, 2.7 s after they started.
        Assert.Equal((0.5f, "4.000", 0f, 50f, Color.white), (page.pivot.x, money.text, img.color.a, mail.transform.localPosition.y, sr.color));
        Run("wait 1");
        // The wheel, turned off above, is active again at 3.7 s and off again 5 s later.
        Assert.True(wheel.activeSelf);
        Run("wait 5");
        Assert.False(wheel.activeSelf);
    }

    [Fact]
    public void DialogsCannedFloatingToastAndTenSecondNotice()
    {
        Home("an");
        Run("call AlertDialog.AlertNotEnoughMoney");
        See(A + "/txtContent", "Bạn không đủ tiền!!!");
        Run("call AlertDialog.ShowAlertInGame Chú_ý", "call Toast.ShowToast Xin_chào", "call Canvas/Notify ShowNotify Mười_giây null");
        See("Canvas/Alert/prefabAlertGame(Clone)", "\"Chú_ý\"");
        See("Canvas/Toast/panelToast", "\"Xin_chào\"");
        See("Canvas/Notify/panelNotify", "\"Mười_giây\"");
        Run("wait 2.1");
        // The floating alert is destroyed by 2.1 s, while the toast still shows.
        Assert.Null(StandIn.FindByPath("Canvas/Alert/prefabAlertGame(Clone)"));
        Run("wait 1");
        Assert.False(On("Canvas/Toast/panelToast"));
        // At 3.1 s the toast is gone but the notice stays. By 10.1 s the notice is gone too.
        Assert.True(On("Canvas/Notify/panelNotify"));
        Run("wait 7");
        Assert.False(On("Canvas/Notify/panelNotify"));
    }

    [Fact]
    public void LuckyWheelShowsItsConditionPanelAndOkClosesIt()
    {
        Home("an");
        Run("click Canvas/Home/Menu/ButtonWheel", "click Canvas/Roll/ButtonRoll");
        See("Canvas/Roll/Roll_condition", "Bạn chưa đủ điều kiện để quay");
        Run("click Canvas/Roll/Roll_condition/ButtonOK");
        Assert.False(On("Canvas/Roll/Roll_condition"));
    }

    [Fact]
    public void ToolsSceneLogsPathsAndBossGroupAsJson()
    {
        Start("--scene", "Tools");
        Run("wait 0.1");
        // The Tools scene prints its paths and boss group as JSON to the console.
        Assert.Contains("\"Ways\":[{\"way\":[{\"x\":-7.0,\"y\":2.0},{\"x\":-2.0,\"y\":3.0},{\"x\":2.0,\"y\":1.0},{\"x\":7.0,\"y\":2.0}]},{\"way\":[{\"x\":-7.0,\"y\":-2.0}", Log);
        Assert.Contains("{\"IdGroup\":1,\"NameGroup\":\"Rồng vàng\",\"SpeedGroup\":1.5,\"ListFish\":[{\"TypeFish\":1,\"way\":[{\"x\":5.0,\"y\":2.0},{\"x\":-5.0,\"y\":2.0}]}", Log);
        Assert.Contains("{\"TypeFish\":5,\"way\":[{\"x\":6.0,\"y\":-2.0},{\"x\":-6.0,\"y\":-2.0}]}],\"way\":[{\"x\":6.0,\"y\":0.0},{\"x\":-6.0,\"y\":0.0}]}", Log);
    }

    [Fact]
    public void SetConfigGameAppliesThePlayerSettingsOnStart()
    {
        (Application.targetFrameRate, Application.runInBackground, Screen.sleepTimeout) = (-1, false, SleepTimeout.SystemSetting);
        Start();
        Assert.Equal((30, true, SleepTimeout.NeverSleep), (Application.targetFrameRate, Application.runInBackground, Screen.sleepTimeout));
    }
}

// Stand-in for the game server's lobby and admin commands: ads, events and codes, mail, database requests, purchases, rewards, config.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;
using Sfs2X.Entities.Data;

public partial class GameServer
{
    internal class Config
    {
        public int PerEat, PerNoPush, PerVip, TimeShowBoss;
        public bool GetCard, PushCard, IAP, MulFish;
        public List<int> Vip = new List<int>();
    }

    class Event
    {
        public int Id, Money;
        public string Name, Content, Url;
        public long Time;
        public List<Code> Codes = new List<Code>();
    }

    class Code { public string Text; public int User; }
    class Mail { public int Id, User; public string Title, Content; public bool Read; }
    class Reward { public int Id, User; public string Name, Card; public long Money; }

    internal static readonly Dictionary<string, int> Products = new Dictionary<string, int> { { "coin_20k", 20000 }, { "coin_50k", 55000 }, { "coin_100k", 120000 } };
    internal const int AdReward = 2000, AdsPerDay = 5, AdMaxMoney = 10000, CardValue = 20000;

    internal Config cfg;
    readonly List<Event> events = new List<Event>();
    readonly List<Mail> mails = new List<Mail>();
    readonly List<Reward> rewards = new List<Reward>();
    bool autoReward;
    int eventIds, mailIds, rewardIds, iapIds;

    void SeedMemory()
    {
        cfg = new Config { PerEat = 5, PerNoPush = 2, PerVip = 15, TimeShowBoss = 60, GetCard = true, PushCard = true, IAP = true };
        cfg.Vip.Add(1003);
        var e = new Event { Id = ++eventIds, Name = "Khai trương", Content = "Nhập mã quà tặng để nhận 10.000 xu.", Url = "https://example.com/su-kien/khai-truong", Money = 10000, Time = Now + 30L * 86400000 };
        e.Codes.Add(new Code { Text = "KHAITRUONG01" });
        e.Codes.Add(new Code { Text = "KHAITRUONG02" });
        events.Add(e);
        foreach (int u in new[] { 1001, 1002, 1003 })
            mails.Add(new Mail { Id = ++mailIds, User = u, Title = "Chào mừng", Content = "Chào mừng bạn đến với Bắn Cá!" });
        mails.Add(new Mail { Id = ++mailIds, User = 1001, Title = "Sự kiện khai trương", Content = "Nhập mã quà tặng trong mục Sự kiện để nhận xu." });
        rewards.Add(new Reward { Id = ++rewardIds, User = 1001, Name = "minh", Card = "Viettel 50.000", Money = 50000 });
        rewards.Add(new Reward { Id = ++rewardIds, User = 1002, Name = "lan", Card = "Mobifone 20.000", Money = 20000 });
    }

    // The ads the user has seen today (the count of an earlier day is stale).
    static int AdsToday(SFSObject u) => u.GetInt("ads_day") == Today ? u.GetInt("num_ads") : 0;

    bool LobbyCmd(Client c, string cmd, SFSObject p)
    {
        switch (cmd)
        {
            case "CheckAds":
            case "WatchADSComple":
                {
                    var u = UserRow(c.Id);
                    int seen = AdsToday(u);
                    if (seen >= AdsPerDay) Notice(c, 0, "Quảng cáo", "Bạn đã xem quá " + AdsPerDay + " lần trong ngày");
                    else if (cmd == "WatchADSComple")
                    {
                        Exec("UPDATE user SET ads_day = $d, num_ads = $n WHERE id_user = $i", "$d", Today, "$n", seen + 1, "$i", c.Id);
                        Credit(c.Id, AdReward, "Xem quảng cáo", true);
                    }
                    else if (u.GetLong("money_user") > AdMaxMoney) Notice(c, 0, "Quảng cáo", "Số tiền của bạn phải nhỏ hơn " + AdMaxMoney);
                    else Ext(c, "WatchADS", new SFSObject());
                }
                break;
            case "GetAllEvent": SendEvents(c); break;
            case "CreateEvent":
                if (p.GetLong("KeyTimeEvent") <= Now) Notice(c, 0, "Sự kiện", "Thời gian phải lớn hơn thời gian hiện tại");
                else events.Add(new Event { Id = ++eventIds, Name = p.GetUtfString("KeyNameEvent"), Content = p.GetUtfString("KeyContentEvent"),
                    Url = p.GetUtfString("KeyURLEvent"), Time = p.GetLong("KeyTimeEvent"), Money = p.GetInt("KeyMoneyEvent") });
                SendEvents(c);
                break;
            case "DeleteEvent": events.RemoveAll(x => x.Id == p.GetInt("KeyIdEvent")); SendEvents(c); break;
            case "AdminCreateCode":
            case "GetAllCode":
                {
                    var e = events.Find(x => x.Id == p.GetInt("KeyIdEvent"));
                    if (e == null) { Notice(c, 0, "Sự kiện", "Sự kiện không tồn tại"); break; }
                    if (cmd == "AdminCreateCode")
                    {
                        string code;
                        do code = new string(Enumerable.Range(0, 8).Select(_ => "ABCDEFGHJKLMNPQRSTUVWXYZ23456789"[rng.Next(32)]).ToArray());
                        while (events.Any(x => x.Codes.Any(k => k.Text == code)));
                        e.Codes.Add(new Code { Text = code });
                    }
                    Ext(c, "GetAllCode", O("KeyListCodeEvent", A(e.Codes.Select(k => O("KeyCodeEvent", k.Text, "IdUser", k.User)))));
                }
                break;
            case "UserPutCode":
                {
                    var e = events.Find(x => x.Id == p.GetInt("KeyIdEvent"));
                    string text = (p.GetUtfString("KeyCodeEvent") ?? "").Trim().ToUpperInvariant();
                    var k = e?.Codes.Find(x => x.Text == text);
                    string why = e == null ? "Sự kiện không tồn tại" : e.Time <= Now ? "Sự kiện đã kết thúc" : k == null ? "Mã quà tặng không đúng" : k.User != 0 ? "Mã quà tặng đã được sử dụng" : null;
                    if (why != null) { Notice(c, 0, "Mã quà tặng", why); break; }
                    k.User = c.Id;
                    Ext(c, "UserPutCode", O("money_user", Credit(c.Id, e.Money, "Mã quà tặng " + text, false), "MoneyAdd", e.Money));
                }
                break;
            case "ReadMail":
                foreach (var m in mails.Where(x => x.User == c.Id)) m.Read = true;
                SendMails(c);
                break;
            case "GetMail": SendMails(c); break;
            case "SendMail": mails.Add(new Mail { Id = ++mailIds, User = p.GetInt("IdUser"), Title = p.GetUtfString("Title"), Content = p.GetUtfString("Content") }); break;
            case "RequestDB":
            case "UpdateDB":
                {
                    string type = p.GetUtfString("TypeRequest");
                    try
                    {
                        if (cmd == "RequestDB") Ext(c, cmd, O("TypeRequest", type, "data", Query(p.GetUtfString("sql"))));
                        else Ext(c, cmd, O("TypeRequest", type, "IsUpdate", Exec(p.GetUtfString("sql")) > 0));
                    }
                    catch (SqliteException ex) { Notice(c, 0, "Lỗi cơ sở dữ liệu", ex.Message); }
                }
                break;
            case "CreateIAP":
                {
                    string product = p.GetUtfString("id_product_iap");
                    if (!cfg.IAP) { Notice(c, 0, "Cửa hàng", "Chức năng mua xu đang tạm khóa"); break; }
                    if (!Products.ContainsKey(product)) { Notice(c, 0, "Cửa hàng", "Gói không tồn tại"); break; }
                    string id = "IAP-" + c.Id + "-" + Now + "-" + ++iapIds;
                    Exec("INSERT INTO iap_request (id_transaction, id_user, id_product_iap, time_create, state_iap) VALUES ($t, $i, $p, $now, 0)",
                        "$t", id, "$i", c.Id, "$p", product, "$now", Now);
                    Ext(c, "CreateIAP", O("id_transaction", id, "id_product_iap", product));
                }
                break;
            case "SendIAPSuccess":
                {
                    string id = p.GetUtfString("id_transaction");
                    var order = (SFSObject)Query("SELECT * FROM iap_request WHERE id_transaction = $t AND id_user = $i AND state_iap = 0", "$t", id, "$i", c.Id).Cast<SFSObject>().FirstOrDefault();
                    if (order == null) { Notice(c, 0, "Cửa hàng", "Giao dịch không tồn tại hoặc đã xử lý"); break; }
                    if (!StoreAccepts) { Notice(c, 0, "Cửa hàng", "Giao dịch chưa được thanh toán"); break; }
                    string product = order.GetUtfString("id_product_iap");
                    int coins = Products.TryGetValue(product, out int v) ? v : 0;
                    Exec("UPDATE iap_request SET state_iap = 1, time_success = $now, data = $d WHERE id_transaction = $t", "$now", Now, "$d", p.GetUtfString("data"), "$t", id);
                    Exec("UPDATE user SET money_iap = money_iap + $m WHERE id_user = $i", "$m", coins, "$i", c.Id);
                    Credit(c.Id, coins, "Mua gói IAP " + product, true);
                }
                break;
            case "CharngingCard":
                if (!cfg.PushCard) Notice(c, 0, "Nạp thẻ", "Chức năng nạp thẻ đang tạm khóa");
                else if (!CardProviderAccepts) Notice(c, 0, "Nạp thẻ", "Thẻ " + p.GetUtfString("type_card") + " không hợp lệ hoặc nhà cung cấp từ chối");
                else
                {
                    Exec("UPDATE user SET money_put_card = money_put_card + $m WHERE id_user = $i", "$m", CardValue, "$i", c.Id);
                    Credit(c.Id, CardValue, "Nạp thẻ " + p.GetUtfString("type_card") + " " + p.GetUtfString("seri_card"), true);
                }
                break;
            case "AutoReward": autoReward = p.GetBool("isAutoReward"); SendRewards(c); break;
            case "GetListRequestReward": SendRewards(c); break;
            case "AdminAcceptReward":
                {
                    var w = rewards.Find(x => x.Id == p.GetInt("IdReward"));
                    int type = p.GetInt("TypeAccept");
                    string content = p.GetUtfString("ContentAccept"), number = p.GetUtfString("NumberCard"), seri = p.GetUtfString("SeriCard");
                    if (w == null) Notice(c, 0, "Đổi thưởng", "Yêu cầu không tồn tại");
                    else if (type == 1 && !CardProviderAccepts) Notice(c, 0, "Đổi thưởng", "Nhà cung cấp thẻ từ chối, yêu cầu vẫn được giữ");
                    else
                    {
                        if (type == -1) Credit(w.User, w.Money, "Hoàn trả đổi thưởng " + w.Card, true);
                        if (type == 1) { number = Digits(12); seri = Digits(11); }
                        string body = type == -1 ? content : content + "\nMã thẻ: " + number + "\nSố seri: " + seri;
                        mails.Add(new Mail { Id = ++mailIds, User = w.User, Title = type == -1 ? "Hủy đổi thưởng" : "Thẻ cào " + w.Card, Content = body });
                        rewards.Remove(w);
                    }
                    SendRewards(c);
                }
                break;
            case "ReloadInforGame":
                {
                    int eat = p.GetInt("KeyPerEatBoss"), noPush = p.GetInt("KeyPerNoPushMoneyEatBoss"), vip = p.GetInt("KeyPerVIPEatBoss"), time = p.GetInt("TimeShowBoss");
                    if (new[] { eat, noPush, vip }.Any(x => x < 0 || x > 100) || time < 1) { Notice(c, 0, "Cấu hình", "Tỉ lệ phải từ 0 đến 100, thời gian boss từ 1 giây"); break; }
                    cfg.PerEat = eat; cfg.PerNoPush = noPush; cfg.PerVip = vip; cfg.TimeShowBoss = time;
                    cfg.GetCard = p.GetBool("IsActiveGetCard"); cfg.PushCard = p.GetBool("IsActivePushCard"); cfg.IAP = p.GetBool("IsActiveIAP"); cfg.MulFish = p.GetBool("KeyMulFish");
                    SendConfig(c);
                }
                break;
            case "CmdAddUserVIP":
                {
                    int id = p.GetInt("IdUser");
                    if (UserRow(id) == null) Notice(c, 0, "VIP", "Không tìm thấy user " + id);
                    else if (!cfg.Vip.Contains(id)) cfg.Vip.Add(id);
                    SendConfig(c);
                }
                break;
            case "CmdRemoveUserVIP": cfg.Vip.Remove(p.GetInt("IdUser")); SendConfig(c); break;
            case "CmdLoadDataConfig": SendConfig(c); break;
            case "SendNotifyTop":
                {
                    var n = O("Content", p.GetUtfString("Content"), "Url", p.GetUtfString("Url"), "Type", p.GetInt("Type"), "Count", p.GetInt("Count"));
                    foreach (var x in clients.Where(x => x.Id != 0)) Ext(x, "SendNotifyTop", n);
                }
                break;
            default: return false;
        }
        return true;
    }

    string Digits(int n) { return new string(Enumerable.Range(0, n).Select(_ => (char)('0' + rng.Next(10))).ToArray()); }

    void SendEvents(Client c)
    {
        Ext(c, "GetAllEvent", O("KeyAllEvent", A(events.Select(e => O("KeyIdEvent", e.Id, "KeyNameEvent", e.Name, "KeyContentEvent", e.Content,
            "KeyURLEvent", e.Url, "KeyMoneyEvent", e.Money, "KeyTimeEvent", e.Time)))));
    }

    void SendMails(Client c)
    {
        Ext(c, "GetMail", O("Data", A(mails.Where(m => m.User == c.Id).Reverse().Select(m => O("IdMail", m.Id, "Title", m.Title, "Content", m.Content, "IsRead", m.Read)))));
    }

    void SendRewards(Client c)
    {
        Ext(c, "GetListRequestReward", O("Data", A(rewards.Select(w => O("id_reward", w.Id, "id_user", w.User, "name_user", w.Name, "name_card", w.Card, "money_change", w.Money))),
            "isAutoReward", autoReward));
    }

    void SendConfig(Client c)
    {
        Ext(c, "CmdLoadDataConfig", O("KeyPerEatBoss", cfg.PerEat, "KeyPerNoPushMoneyEatBoss", cfg.PerNoPush, "KeyPerVIPEatBoss", cfg.PerVip,
            "TimeShowBoss", cfg.TimeShowBoss, "KeyListUserVIP", cfg.Vip.ToArray(), "IsActiveGetCard", cfg.GetCard, "IsActivePushCard", cfg.PushCard,
            "IsActiveIAP", cfg.IAP, "KeyMulFish", cfg.MulFish));
    }
}

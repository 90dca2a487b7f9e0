// The scripts' rules on the engine stand-in: small objects built by hand, frames stepped by hand.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so the harness is reset before each one. The
    /// invariant culture keeps number and colour text such as "0.50" and "(1.41, 1.41, 0.00)" the
    /// same on every machine, which the string asserts depend on.
    /// </summary>
    public RulesTests()
    {
        Harness.Reset();
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    /// <summary>
    /// Returns the component that StandIn.AddFilled attaches to a new GameObject named after the
    /// type and carrying a RectTransform.
    /// </summary>
    static T Make<T>() where T : Component => (T)StandIn.AddFilled(new GameObject(typeof(T).Name, typeof(RectTransform)), typeof(T));
    /// <summary>
    /// Steps round(seconds / dt) frames. Rounding matters because 0.3 / 0.1 gives 2.999…, which
    /// truncation would turn into 2 steps. Run(2.9) takes 29 steps, and Run(0) takes none.
    /// </summary>
    static void Run(float seconds, float dt = 0.1f) { for (int i = (int)Math.Round(seconds / dt); i > 0; i--) StandIn.Step(dt); }
    /// <summary>
    /// UI meshes come in groups of six vertices, one quad as two triangles. This joins the
    /// positions and colours of group k into one comparable string.
    /// </summary>
    static string Block(List<UIVertex> m, int k) => string.Join(" ", m.Skip(k * 6).Take(6).Select(v => v.position + "" + v.color));
    /// <summary>
    /// Gives how far the first vertex of group k lies from the first vertex of the last group. The
    /// last group is the original graphic, so for an effect copy this is its displacement.
    /// </summary>
    static Vector3 Shift(List<UIVertex> m, int k) => m[k * 6].position - m[m.Count - 6].position;
    /// <summary>
    /// Runs each wait in turn and records whether go is active after it. "10" means it was shown
    /// after the first wait and hidden after the second.
    /// </summary>
    static string Seen(GameObject go, params float[] waits) => string.Concat(waits.Select(w => { Run(w); return go.activeSelf ? "1" : "0"; }));

    [Fact]
    public void ServerDefineRotatesThenAlertsOnceAllFailed()
    {
        Make<LoadingController>();
        var alert = Make<AlertDialog>();
        // With index i, each server's fingerprint is name, port, switch port and zone in that
        // order, for example "b11b".
        ServerDefine.listServer = new[] { "a", "b", "c" }.Select((n, i) => new SeverConnect { SERVER_NAME = n, SERVER_PORT = i, SERVER_PORT_SW = i, ZONE = n }).ToList();
        // Reports the call's result, the list order as fingerprints, and whether the alert is open
        // after the call.
        string Fail() => ServerDefine.ConnectServerFail() + " " + string.Concat(ServerDefine.listServer.Select(s => s.SERVER_NAME + s.SERVER_PORT + s.SERVER_PORT_SW + s.ZONE)) + " " + alert.IsOpen;
        // Each failed call moves the head server to the back: abc, bca, cab, then abc again. The
        // fourth call finds the rotation has come back to the start, so it returns true, leaves
        // the order unchanged and opens the alert. The fifth call starts rotating again while the
        // alert stays open.
        Assert.Equal(new[] { "False b11bc22ca00a False", "False c22ca00ab11b False", "False a00ab11bc22c False", "True a00ab11bc22c True", "False b11bc22ca00a True" },
            new[] { Fail(), Fail(), Fail(), Fail(), Fail() });
        Assert.Equal("Lỗi Kết nối!", alert.txtTitle.text);
    }

    [Fact]
    public void TimePickerClampsFieldsAndRoundTripsTicks()
    {
        var p = Make<TimePicker>();
        // One frame lets the picker initialise. After that its value is midnight of today.
        StandIn.Step(0.1f);
        Assert.Equal(DateTime.Today.Ticks, p.TimeTick);
        // Types a value into a field, runs that field's check, and returns the text the check left
        // behind.
        string C(InputField f, object v, Action check) { f.text = v.ToString(); check(); return f.text; }
        // Seconds and minutes are held to 0..59 and hours to 0..23, always padded to two digits.
        // For example, 75 becomes "59", -3 becomes "00" and 5 becomes "05".
        Assert.Equal(new[] { "59", "00", "07", "59", "23", "05" }, new[] { C(p.inputSec, 75, p.CheckInputSec), C(p.inputSec, -3, p.CheckInputSec),
            C(p.inputSec, 7, p.CheckInputSec), C(p.inputMin, 60, p.CheckInputMin), C(p.inputHour, 24, p.CheckInputHour), C(p.inputHour, 5, p.CheckInputHour) });
        // Month and year are set before the day is checked, so the day's upper bound follows them.
        // Day 31 in April becomes 30, and day 30 in February becomes 28 in 2022 but 29 in leap
        // year 2024.
        string Day(int d, int m, int y) { p.inputMonth.text = "" + m; p.inputYear.text = "" + y; return C(p.inputDay, d, p.CheckInputDay); }
        Assert.Equal(new[] { "31", "01", "30", "28", "29" }, new[] { Day(45, 1, 2022), Day(0, 1, 2022), Day(31, 4, 2022), Day(30, 2, 2022), Day(30, 2, 2024) });
        // With the day at 31, clamping the month also pulls the day down to that month's length.
        // June gives 06/30, while month 13 becomes 12 and keeps 31.
        string Month(int m, int y) { p.inputDay.text = "31"; p.inputYear.text = "" + y; return C(p.inputMonth, m, p.CheckInputMonth) + "/" + p.inputDay.text; }
        Assert.Equal(new[] { "12/31", "01/31", "06/30", "02/28", "02/29" }, new[] { Month(13, 2022), Month(0, 2022), Month(6, 2022), Month(2, 2022), Month(2, 2024) });
        // plain is a year not divisible by 4: the current year, or the next year when the current
        // one is.
        int y = DateTime.Now.Year, plain = y % 4 != 0 ? y : y + 1;
        // The year is held between the current year and the next one: y + 5 becomes y + 1, and
        // 2000 becomes y.
        Assert.Equal(new[] { "" + (y + 1), "" + y }, new[] { C(p.inputYear, y + 5, p.CheckInputYear), C(p.inputYear, 2000, p.CheckInputYear) });
        // The month is still "02" from the last Month call, so day 29 is only valid in a leap
        // year.
        p.inputDay.text = "29";
        C(p.inputYear, plain, p.CheckInputYear);
        Assert.Equal("28", p.inputDay.text);
        var t = new DateTime(y + 1, 3, 5, 7, 8, 9);
        // Setting the ticks fills every field, and reading them back rebuilds the same instant.
        p.TimeTick = t.Ticks;
        Assert.Equal(t.Ticks, p.TimeTick);
        Assert.Equal("05 07:08", p.inputDay.text + " " + p.inputHour.text + ":" + p.inputMin.text);
    }

    [Fact]
    public void UtilityFormatsMoneyNamesAndTimes()
    {
        // Thousands are split with dots, and a negative amount keeps its sign.
        Assert.Equal(new[] { "0", "999", "1.234.567", "-5.000" }, new long[] { 0, 999, 1234567, -5000 }.Select(Utility.ConvertMoneyFormat));
        // Amounts below 100,000 are written in full. From 100,000 they use K with up to two
        // decimals, so 1,234,567 becomes 1234.57K. From 10,000,000 they use M, so 9,999,999,999
        // rounds to 10000M. From 10,000,000,000 they use B.
        Assert.Equal(new[] { "99.999", "100K", "1234.57K", "10M", "12.35M", "10000M", "10B", "12.5B" },
            new long[] { 99999, 100000, 1234567, 10000000, 12345678, 9999999999, 10000000000, 12500000000 }.Select(Utility.ConvertMoneySortForm));
        // The fractional part is dropped rather than rounded, and the result comes back as text.
        Assert.Equal("150000", Utility.ConvertStringToLong("150000.75"));
        // Seconds become mm:ss with minutes not wrapped at 60, so 3600 gives "60:00".
        Assert.Equal(new[] { "00:00", "01:05", "10:00", "60:00" }, new[] { 0, 65, 600, 3600 }.Select(Utility.ConvertTime));
        var t = new DateTime(2024, 2, 29, 13, 4, 5);
        // The formatted date has two spaces between the date and the time.
        Assert.Equal("29/02/2024  13:04:05", Utility.ConvertStringTimeJavaToCShare(Utility.ConvertTimeCSharetoJava(t.Ticks)));
        Assert.Equal(t.Ticks, Utility.ConvertTimeGMT0to7(Utility.ConvertTimeGMT7to0(t.Ticks)));
        // Names of up to ten characters are kept whole. Longer names become their first seven
        // characters plus "...".
        Assert.Equal(new[] { "minh", "abcdefghij", "abcdefg..." }, new[] { "minh", "abcdefghij", "abcdefghijk" }.Select(Utility.FormatNameUser));
        Assert.Equal("hahahah...", Utility.FormatNameUser("hahahahahaha"));
        Assert.Equal(t.Ticks, Utility.ConvertTimePHPToCShare(Utility.ConvertTimeCShareToPHP(t.Ticks)));
    }

    [Fact]
    public void AlertDialogButtonsAndListenersPerOverload()
    {
        var load = Make<LoadingController>();
        var a = Make<AlertDialog>();
        var log = new List<string>();
        // Reports "open" only when the dialog says it is open and its cover is visible, followed
        // by which buttons are visible.
        string Shown() => (a.IsOpen && a.popupCover.gameObject.activeSelf ? "open" : "shut") + (a.BtnOK.gameObject.activeSelf ? " ok" : "") + (a.BtnCancel.gameObject.activeSelf ? " cancel" : "");
        // Captures the state and title before the click and the state after it.
        string Click(Button b) { var before = Shown() + " " + a.txtTitle.text; b.onClick.Invoke(); return before + ", " + Shown(); }
        Assert.False(a.panelAlerDialog.activeSelf);
        a.ShowAlerDialog("c");
        // The message-only overload uses the default title and shows only Cancel. Cancel closes
        // the dialog, and button visibility stays as it was after closing.
        Assert.Equal("open cancel Thông báo, shut cancel", Click(a.BtnCancel));
        load.IsLoading = true;
        a.ShowAlerDialog("T", "c");
        // Opening the dialog while loading is active hides the loading panel.
        Assert.False(load.panelLoading.activeSelf);
        Assert.Equal("open cancel T, shut cancel", Click(a.BtnCancel));
        a.ShowAlerDialog("T", "c", () => log.Add("ok1"), () => log.Add("cancel1"));
        a.ShowAlerDialog("T", "c", () => log.Add("ok2"));
        // The second call replaces the first, so clicking Cancel runs neither "cancel1" nor any
        // action from the OK-only overload. The final log confirms that "ok1", "cancel1" and "ok2"
        // never ran.
        Assert.Equal("open ok cancel T, shut ok cancel", Click(a.BtnCancel));
        a.ShowAlerDialog("c", () => log.Add("ok3"), () => log.Add("cancel3 " + a.IsOpen));
        // The log shows "cancel3 True", so the cancel action runs while the dialog still reports
        // itself open.
        Assert.Equal("open ok cancel Thông báo, shut ok cancel", Click(a.BtnCancel));
        a.ShowAlerDialog("c", () => log.Add("ok4 " + a.IsOpen));
        Assert.Equal("open ok cancel Thông báo, shut ok cancel", Click(a.BtnOK));
        a.DalyBonus("1.000", () => log.Add("bonus"));
        // The daily bonus uses a fixed title and shows only OK.
        Assert.Equal("open ok Tặng thưởng hằng ngày, shut ok", Click(a.BtnOK));
        a.ShowDisconect("T", "c", () => log.Add("login"));
        Assert.Equal("open ok T, shut ok", Click(a.BtnOK));
        Assert.Equal(new[] { "cancel3 True", "ok4 True", "bonus", "login" }, log);
    }

    [Fact]
    public void GunWrapsBothWaysWithoutAConnection()
    {
        // GlobalGame stays inactive until its lists and sprites are assigned, so its activation
        // sees them filled.
        var go = new GameObject("GlobalGame");
        go.SetActive(false);
        var g = StandIn.Fill(go.AddComponent<GlobalGame>());
        List<T> Three<T>(Func<T> f) => new List<T> { f(), f(), f() };
        Sprite S() => Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero, 100);
        (g.listBossFish, g.guns, g.gunsFire) = (new List<FishBoss>(), Three(S), Three(S));
        g.bullets = Three(() => { var b = new GameObject("bullet"); b.SetActive(false); return b.AddComponent<Bullet>(); });
        go.SetActive(true);
        var gun = Make<Gun>();
        // Applies the change and returns the new gun type. A "?" is appended if either image does
        // not show that type's sprite.
        string Now(Action change) { change(); return gun.TypeGun + (gun.imageGun.sprite == g.guns[gun.TypeGun] && gun.imageGunFire.sprite == g.gunsFire[gun.TypeGun] ? "" : "?"); }
        // With three guns and type 0 at the start, SubGun wraps to 2, and AddGun wraps to 0 and
        // then moves to 1.
        Assert.Equal("201", Now(gun.SubGun) + Now(gun.AddGun) + Now(gun.AddGun));
    }

    [Fact]
    public void ShadowEffectsCopyTheMeshOriginalOnTop()
    {
        // Builds an Image with the effect and records its mesh. Rebuilding must give the same
        // groups, so copies do not pile up. Turning the effect off must leave only the last
        // recorded group, which shows the original is drawn last, on top.
        List<UIVertex> Mesh<T>(Vector2 d) where T : Shadow
        {
            var img = new GameObject(typeof(T).Name, typeof(RectTransform)).AddComponent<Image>();
            var fx = img.gameObject.AddComponent<T>();
            fx.effectDistance = d;
            var first = img.mesh.ToList();
            img.SetVerticesDirty();
            Assert.Equal(Enumerable.Range(0, first.Count / 6).Select(k => Block(first, k)), Enumerable.Range(0, img.mesh.Count / 6).Select(k => Block(img.mesh, k)));
            fx.enabled = false;
            Assert.Equal(Block(img.mesh, 0), Block(first, first.Count / 6 - 1));
            return first;
        }
        var o8 = Mesh<Outline8>(new Vector2(2, 3));
        // 54 vertices are nine groups: eight copies plus the original.
        Assert.Equal(54, o8.Count);
        Assert.Equal(8, Enumerable.Range(0, 8).Select(k => Shift(o8, k)).Where(v => Math.Abs(v.x) + Math.Abs(v.y) > 1).Distinct().Count());
        // The first copy sits at the negated distance and is black at half alpha.
        Assert.Equal("(-2.00, -3.00, 0.00) RGBA(0, 0, 0, 128)", Shift(o8, 0) + " " + o8[0].color);
        var circle = Mesh<CircleOutline>(new Vector2(4, 4));
        // 66 vertices are eleven groups. The assert pins copy 0 at (1.41, 1.41) and copy 4 at (4,
        // 0).
        Assert.Equal("66 (1.41, 1.41, 0.00) (4.00, 0.00, 0.00)", circle.Count + " " + Shift(circle, 0) + " " + Shift(circle, 4));
        var bevel = Mesh<Bevel>(new Vector2(1, 2));
        // Three groups: two copies offset in opposite directions, plus the original.
        Assert.Equal("18 (-1.00, 2.00, 0.00) (1.00, -2.00, 0.00)", bevel.Count + " " + Shift(bevel, 0) + " " + Shift(bevel, 1));
    }

    [Fact]
    public void GradientsColourByPosition()
    {
        var img = new GameObject("img", typeof(RectTransform)).AddComponent<Image>();
        var gr = img.gameObject.AddComponent<Gradient>();
        // Finds the vertex at a corner of the image's rect and returns its colour as "(r, g, b,
        // a)".
        string At(float x, float y) => img.mesh.First(v => v.position.x == x && v.position.y == y).color.ToString().Replace("RGBA", "");
        // By default the gradient runs along y: the bottom corner is black and the top corner
        // white.
        Assert.Equal("(0, 0, 0, 255) (255, 255, 255, 255)", At(50, -50) + " " + At(-50, 50));
        gr.GradientType = Gradient.Type.Horizontal;
        // The mesh only picks up a property change once it is rebuilt.
        img.SetVerticesDirty();
        Assert.Equal("(0, 0, 0, 255) (255, 255, 255, 255)", At(-50, 50) + " " + At(50, -50));
        gr.Offset = 0.5f;
        img.SetVerticesDirty();
        // An offset of 0.5 leaves the left edge black but lowers the right edge to 127, half of
        // full white.
        Assert.Equal("(0, 0, 0, 255) (127, 127, 127, 255)", At(-50, 50) + " " + At(50, 50));
        var text = new GameObject("text", typeof(RectTransform)).AddComponent<Text>();
        text.text = "ab";
        var fx = text.gameObject.AddComponent<VerticalGradientTextEffect>();
        (fx.TopColor, fx.BottomColor) = (Color.red, new Color(0, 0, 1));
        // A second rebuild must give the same colours. "ab" makes two glyph quads, and in each
        // quad vertices 0, 1 and 5 are top-coloured while 2 to 4 are bottom-coloured.
        for (int pass = 0; pass < 2; pass++, text.SetVerticesDirty())
            Assert.Equal("TTBBBTTTBBBT", string.Concat(text.mesh.Select(v => v.color.r > v.color.b ? "T" : v.color.b > v.color.r ? "B" : "?")));
        // Vertex 0 sits above vertex 2, which confirms that the "T" vertices really are at the
        // top.
        Assert.True(text.mesh[0].position.y > text.mesh[2].position.y);
    }

    [Fact]
    public void ObjectPoolHandsBackReleasedItemsCleared()
    {
        int gets = 0;
        // The first action runs on every Get, counting them. The second clears a list when it is
        // released.
        var pool = new ObjectPool<List<int>>(l => gets++, l => l.Clear());
        var a = pool.Get();
        a.Add(1);
        pool.Release(a);
        Assert.Same(a, pool.Get());
        Assert.Empty(a);
        // The pool is empty again, so Get has to make a new list, which brings the count to three.
        Assert.NotSame(a, pool.Get());
        Assert.Equal(3, gets);
    }

    [Fact]
    public void ToastAndNotificationTimers()
    {
        var t = Make<Toast>();
        t.ShowToast("xin chào");
        // The default toast is still visible at 2.9 s and hidden by 3.1 s.
        Assert.Equal("10", Seen(t.panelToast, 2.9f, 0.2f));
        t.ShowToast("nhanh", 1);
        // With a one-second duration the toast is visible at 0.9 s and gone at 1.1 s.
        Assert.Equal("nhanh 10", t.txtContent.text + " " + Seen(t.panelToast, 0.9f, 0.2f));
        var n = Make<NotificationController>();
        int ok = 0, cancel = 0;
        n.btnCancel.onClick.AddListener(() => cancel += 10);
        n.ShowNotify("a", () => ok += 1);
        n.btnCancel.onClick.Invoke();
        n.ShowNotify("b", () => ok += 100, () => cancel += 1);
        n.btnOK.onClick.Invoke();
        n.btnCancel.onClick.Invoke();
        // ok is 100, so the first notice's OK action never ran. cancel is 11: ten from the
        // listener added by hand plus one from the second notice's own action.
        Assert.Equal(("b", 100, 11), (n.txtContentNotify.text, ok, cancel));
        // The notice is hidden somewhere between 9.9 s and 10.1 s.
        Assert.Equal("10", Seen(n.panelNotify, 9.9f, 0.2f));
    }

    [Fact]
    public void TopNotifyScrollsCountTimesAndOpensLinks()
    {
        var tn = Make<TopNotify>();
        // One frame is needed before the static instance is set.
        StandIn.Step(0.1f);
        Assert.Same(tn, TopNotify.instance);
        Assert.False(tn.panelNotify.activeSelf);
        string url = "https://example.com/" + Guid.NewGuid();
        // The first notice is a Base notice to be shown twice. The second is a Link notice to be
        // shown once.
        tn.AddNotify(GameServer.O("Content", "hello", "Url", url, "Type", (int)TypeNotify.Base, "Count", 2));
        tn.AddNotify(GameServer.O("Content", "link", "Url", url, "Type", (int)TypeNotify.Link, "Count", 1));
        Assert.True(tn.panelNotify.activeSelf);
        Run(1);
        Assert.Equal(-100, tn.textContent.rectTransform.anchoredPosition.x, 3);
        tn.OnClickNotify();
        // Clicking while a Base notice is showing does not open its URL.
        Assert.NotEqual(url, Application.lastOpenedURL);
        // pass is the time for one full scroll across the background plus the text width.
        float pass = (tn.sizeBg + tn.textContent.rectTransform.rect.width) / tn.speedMove;
        // By now 2·pass − 0.5 s have passed, which is still within the first notice's two scrolls.
        Run(2 * pass - 1.5f);
        Assert.Equal("hello", tn.textContent.text);
        Run(1);
        Assert.Equal("link", tn.textContent.text);
        tn.OnClickNotify();
        Assert.Equal(url, Application.lastOpenedURL);
        // After the link notice's single scroll the queue is empty and the panel is hidden.
        Run(pass);
        Assert.Empty(tn.listItemNotify);
        Assert.False(tn.panelNotify.activeSelf);
    }

    [Fact]
    public void AquariumRepeatsWhileHeld()
    {
        var aq = Make<Aquarium>();
        int n = 0;
        aq.eventSelect ??= new UnityEngine.Events.UnityEvent();
        aq.eventSelect.AddListener(() => n++);
        aq.OnPointerDown(null);
        Run(1, 1 / 30f);
        // Holding for one second at 30 frames per second fires the event four times.
        Assert.Equal(4, n);
        aq.OnPointerUp(null);
        Run(1);
        Assert.Equal(4, n);
        aq.OnPointerDown(null);
        // Pressing again while already held does not speed things up: 0.6 s adds only three more
        // events.
        aq.OnPointerDown(null);
        Run(0.6f);
        Assert.Equal(7, n);
    }

    [Fact]
    public void SplineMoveFollowsPathAndFinishesOnce()
    {
        var m = new GameObject("mover").AddComponent<SplineMove>();
        int done = 0;
        m.eventMoveFinish.AddListener(() => done++);
        // The path is two units long, so at speed 2 the whole trip takes one second.
        m.speed = 2;
        m.SetPath(new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 1, 0) });
        string At(float t) { Run(t, 0.05f); return done + " " + m.transform.position; }
        m.ResetToStart();
        m.StartMove();
        Assert.Equal("0 (0.50, 0.00, 0.00)", At(0.25f));
        // 0.9 s in total at speed 2 is 1.8 units: one unit along x, then 0.8 up.
        Assert.Equal("0 (1.00, 0.80, 0.00)", At(0.65f));
        // At 1.05 s the mover stops at the end and the finish event fires once.
        Assert.Equal("1 (1.00, 1.00, 0.00)", At(0.15f));
        m.reverse = true;
        m.ResetToStart();
        // Reset in reverse places the mover at the last point without any frame being stepped.
        Assert.Equal("1 (1.00, 1.00, 0.00)", At(0));
        m.StartMove();
        Assert.Equal("2 (0.00, 0.00, 0.00)", At(1.1f));
        // After finishing, further frames neither move the mover nor fire the event again.
        Assert.Equal("2 (0.00, 0.00, 0.00)", At(1));
    }

    [Fact]
    public void EffectTimeDownDrainsInTenSecondsPerShow()
    {
        var go = new GameObject("timer", typeof(RectTransform));
        // The object starts inactive so that each activation in Show starts a fresh countdown.
        go.SetActive(false);
        var img = go.AddComponent<Image>();
        go.AddComponent<EffectTimeDown>();
        img.fillAmount = 0.3f;
        // Turns the object off and on, then after each run records the fill as "0.00 ".
        string Show(params float[] runs) { go.SetActive(false); go.SetActive(true); return string.Concat(runs.Select(r => { Run(r); return img.fillAmount.ToString("0.00 "); })); }
        // Activation resets the fill from 0.3 to 1. It drains by 0.5 in 5 s and stops at 0 rather
        // than going negative after 10.1 s.
        Assert.Equal("1.00 0.50 0.00 ", Show(0, 5, 5.1f));
        Assert.Equal("0.50 ", Show(5));
    }
}

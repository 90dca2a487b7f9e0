// Scene-building helpers: the example plays the Unity editor's part (objects, parents, references, wiring).
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build
{
    // A UI object (RectTransform) under parent; inactive objects are templates or hidden panels.
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    // Adds T on a new object and fills its still-empty references with named children.
    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component =>
        StandIn.Fill(Obj(name, parent, active).AddComponent<T>());

    public static Text Text(string name, Transform parent, string text = "")
    {
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static InputField Input(string name, Transform parent, string text = "")
    {
        var f = Obj(name, parent).AddComponent<InputField>();
        f.text = text;
        return f;
    }

    // A button whose onClick calls target.method(arg) as a persistent listener, kept by clones.
    public static Button Button(string name, Transform parent, Object target, string method, object arg = null)
    {
        var go = Obj(name, parent);
        go.AddComponent<Image>();
        var b = go.AddComponent<Button>();
        if (target != null) b.onClick.AddPersistentListener(target, method, arg);
        return b;
    }

    // A button with a label (a Text child named Text).
    public static Button Btn(string name, Transform parent, Object target, string method, string label, object arg = null)
    {
        var b = Button(name, parent, target, method, arg);
        Text("Text", b.transform, label);
        return b;
    }

    public static Toggle Toggle(string name, Transform parent, Object target, string method)
    {
        var t = Obj(name, parent).AddComponent<Toggle>();
        if (target != null) t.onValueChanged.AddPersistentListener(target, method);
        return t;
    }

    // An inactive row template with a Text child per name.
    public static GameObject Row(string name, Transform parent, params string[] texts)
    {
        var go = Obj(name, parent, false);
        foreach (var t in texts) Text(t, go.transform);
        return go;
    }

    // Fills c's named empty references (all of them when none is named) with children of at, the panel they belong
    // in, as a designer drags references from panels to a controller on another object.
    public static T FillAt<T>(T c, Transform at, params string[] fields) where T : Component
    {
        var t = c.transform;
        int n = t.childCount;
        if (fields.Length == 0) StandIn.Fill(c);
        foreach (var f in fields)
        {
            var fi = c.GetType().GetField(f, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var go = Obj(f, at);
            var ft = fi.FieldType;
            fi.SetValue(c, ft == typeof(GameObject) ? go : typeof(Transform).IsAssignableFrom(ft) ? go.transform : go.AddComponent(ft));
        }
        while (at != t && t.childCount > n) t.GetChild(n).SetParent(at, false);
        return c;
    }

    public static Camera MainCamera()
    {
        var go = new GameObject("Main Camera") { tag = "MainCamera" };
        go.transform.position = new Vector3(0, 0, -10);
        var c = go.AddComponent<Camera>();
        c.orthographicSize = 5;
        return c;
    }

    // The modal dialog: cover, panel with title, text, OK and Cancel; the floating alert's prefab (kept under an
    // inactive holder, as a project asset is, since the script never activates its copies).
    public static AlertDialog Alert(Transform parent)
    {
        var a = Obj("Alert", parent).AddComponent<AlertDialog>();
        a.popupCover = Button("popupCover", a.transform, null, null);
        a.popupCover.gameObject.SetActive(false);
        var p = (a.panelAlerDialog = Obj("panelAlerDialog", a.transform, false)).transform;
        a.txtTitle = Text("txtTitle", p);
        a.txtContent = Text("txtContent", p);
        a.BtnOK = Btn("BtnOK", p, null, null, "OK");
        a.BtnCancel = Btn("BtnCancel", p, null, null, "Đóng");
        a.prefabAlertGame = Obj("prefabAlertGame", Obj("Prefabs", a.transform, false).transform);
        Text("Text", a.prefabAlertGame.transform);
        return a;
    }

    // The shop (Home and GamePlay): products that pop in, for the server's ids, and the card top-up form; IAPManager
    // pays the orders.
    public static Purchase Shop(Transform parent)
    {
        new GameObject("IAPManager").AddComponent<IAPManager>();
        var pu = Obj("Shop", parent).AddComponent<Purchase>();
        var pp = (pu.panelPurchase = Obj("panelPurchase", pu.transform, false)).transform;
        var pr = Obj("Products", pp);
        pr.AddComponent<EffectScale>();
        foreach (var (id, label) in new[] { ("coin_20k", "20.000 xu"), ("coin_50k", "55.000 xu"), ("coin_100k", "120.000 xu") })
            Btn(id, pr.transform, pu, "OnClickBuyIAP", label, id);
        FillAt(pu, pp);
        Btn("ButtonCharging", pp, pu, "OnClickChargingCard", "Nạp thẻ");
        Btn("ButtonClose", pp, pu, "OnClickClose", "Đóng");
        return pu;
    }

    // Notices (Home and GamePlay): top banner (its text is a button), toast, 10-second notice with a draining timer,
    // and the dispatcher with its dialog.
    public static NotificationManager Notices(Transform parent)
    {
        var tn = Obj("TopNotify", parent).AddComponent<TopNotify>();
        tn.textContent = Text("textContent", (tn.panelNotify = Obj("panelNotify", tn.transform)).transform);
        tn.textContent.gameObject.AddComponent<Button>().onClick.AddPersistentListener(tn, "OnClickNotify");
        var to = Obj("Toast", parent).AddComponent<Toast>();
        FillAt(to, (to.panelToast = Obj("panelToast", to.transform, false)).transform);
        var nc = Obj("Notify", parent).AddComponent<NotificationController>();
        nc.prefNotify = Obj("prefNotify", nc.transform, false);
        var np = (nc.panelNotify = Obj("panelNotify", nc.transform, false)).transform;
        FillAt(nc, np);
        nc.btnCancel.onClick.AddPersistentListener(nc, "CloseNotify");
        Obj("Timer", np).AddComponent<Image>().gameObject.AddComponent<EffectTimeDown>();
        var nm = Obj("Notification", parent).AddComponent<NotificationManager>();
        nm.toast = to;
        nm.notify = nc;
        nm.alertDialog = Alert(parent);
        return nm;
    }

    public static LoadingController Loading(Transform parent)
    {
        var l = Obj("Loading", parent).AddComponent<LoadingController>();
        l.panelLoading = Obj("panelLoading", l.transform, false);
        Text("Text", l.panelLoading.transform, "Đang tải...");
        return l;
    }
}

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

    public static LoadingController Loading(Transform parent)
    {
        var l = Obj("Loading", parent).AddComponent<LoadingController>();
        l.panelLoading = Obj("panelLoading", l.transform, false);
        Text("Text", l.panelLoading.transform, "Đang tải...");
        return l;
    }
}

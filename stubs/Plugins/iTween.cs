// Stands in for iTween (tweening asset): a component on the target that moves, scales, punches or tints it over "time" after "delay".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutQuad, easeOutExpo, easeOutBack }
    /// <summary>
    /// The looptype key is never read, so every tween plays once; iTween also offers loop and
    /// pingPong.
    /// </summary>
    public enum LoopType { none }
    enum Kind { MoveTo, MoveBy, ScaleTo, ScaleFrom, Punch, ColorTo }

    Kind kind;
    Hashtable args;
    float time, delay, elapsed;
    bool local, running;
    EaseType ease;
    Vector3 from, to;
    Color cFrom, cTo;
    SpriteRenderer sprite;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }
    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.ScaleTo, args); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, Kind.ScaleFrom, args); }
    public static void PunchScale(GameObject target, Hashtable args) { Launch(target, Kind.Punch, args); }
    public static void ColorTo(GameObject target, Hashtable args) { Launch(target, Kind.ColorTo, args); }

    static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        // Callback keys such as oncomplete are ignored in this stub, whereas iTween sends
        // oncomplete as a message when the tween ends.
        iTween tw = target.AddComponent<iTween>();
        tw.kind = kind;
        tw.args = args;
        tw.time = Num(args, "time", 1);
        tw.delay = Num(args, "delay", 0);
        tw.local = args["islocal"] is bool b && b;
        object e = args["easetype"];
        tw.ease = e is EaseType et ? et : e is string s && Enum.TryParse(s, true, out EaseType es) ? es : EaseType.easeOutExpo;
    }

    static float Num(Hashtable args, string key, float def) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : def; }

    // Keys "x", "y", "z" (each optional) over the given vector.
    Vector3 Axes(Vector3 v)
    {
        return new Vector3(Num(args, "x", v.x), Num(args, "y", v.y), Num(args, "z", v.z));
    }

    int Group { get { return kind <= Kind.MoveBy ? 0 : kind == Kind.ColorTo ? 2 : 1; } }

    Vector3 Position
    {
        get { return local ? transform.localPosition : transform.position; }
        set { if (local) transform.localPosition = value; else transform.position = value; }
    }

    void Begin()
    {
        // A newer tween of the same group replaces a running one, as iTween does.
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other != this && other.running && other.Group == Group)
            {
                other.running = false;
                other.enabled = false;
                Destroy(other);
            }
        }
        running = true;
        switch (kind)
        {
            case Kind.MoveTo:
                from = Position;
                to = Axes(args["position"] is Vector3 p ? p : from);
                break;
            case Kind.MoveBy:
                from = Position;
                // MoveBy and PunchScale read only x, y and z here, so iTween's amount vector key
                // is ignored and leaves the object still.
                to = from + Axes(Vector3.zero);
                break;
            case Kind.ScaleTo:
                from = transform.localScale;
                to = Axes(args["scale"] is Vector3 sc ? sc : from);
                break;
            case Kind.ScaleFrom:
                to = transform.localScale;
                from = Axes(args["scale"] is Vector3 sf ? sf : to);
                break;
            case Kind.Punch:
                from = transform.localScale;
                to = Axes(Vector3.zero);
                break;
            case Kind.ColorTo:
                // Only a SpriteRenderer on the target itself is tinted, whereas iTween by default
                // also tints the children.
                sprite = GetComponent<SpriteRenderer>();
                if (sprite == null) break;
                cFrom = sprite.color;
                cTo = new Color(Num(args, "r", cFrom.r), Num(args, "g", cFrom.g), Num(args, "b", cFrom.b), Num(args, "a", cFrom.a));
                break;
        }
    }

    // linear and easeOutBack as named; the rest ease out plainly.
    float Eased(float t)
    {
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.easeOutBack: { float u = t - 1; return 1 + u * u * (2.70158f * u + 1.70158f); }
            default: return 1 - (1 - t) * (1 - t);
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!running) Begin();
        float t = time <= 0 ? 1 : Math.Min(1, (elapsed - delay) / time);
        float e = Eased(t);
        switch (kind)
        {
            case Kind.MoveTo:
            case Kind.MoveBy:
                Position = from + (to - from) * e;
                break;
            case Kind.Punch:
                transform.localScale = from + to * (float)(Math.Sin(t * Math.PI * 4) * (1 - t));
                break;
            case Kind.ColorTo:
                if (sprite != null)
                    sprite.color = cFrom + (cTo - cFrom) * e;
                break;
            default:
                transform.localScale = from + (to - from) * e;
                break;
        }
        if (t >= 1)
        {
            running = false;
            enabled = false;
            Destroy(this);
        }
    }
}

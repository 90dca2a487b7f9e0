// Stand-in for the Unity player's screen and input: a console of typed commands over the frame loop.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public class CommandConsole
    {
        class Fail : Exception { public Fail(string m) : base(m) { } }
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;
        const string help = "commands: show [obj] | click <obj> | type <obj> <text> | set <obj> <on|off|N|text> | call <Type.Method|obj Method> [args] | key <KeyCode> | mouse <x> <y> | down|up|enter|exit <obj> | pos <obj> <x> <y> | add <Type> <obj> | mesh <obj> | scene <name> | wait <seconds> | quit; obj = #id or path";
        readonly TextWriter output;
        StringBuilder sb = new StringBuilder();
        bool realTime;
        double pendingWait;
        public bool HasQuit { get; private set; }

        public CommandConsole(TextWriter output)
        {
            this.output = output;
            try { Assembly.Load("Assembly-CSharp"); } catch { }
        }

        public static float FrameTime => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);

        public string Execute(string line)
        {
            sb.Clear();
            try { Run((line ?? "").Trim()); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Print("error: " + (e is Fail ? "" : e.GetType().Name + ": ") + e.Message);
            }
            string s = sb.ToString();
            output.Write(s);
            output.Flush();
            return s;
        }

        // The example's loop: frames in real time, one command a line read on a background thread.
        public static void RunRealTime(TextReader input, TextWriter output)
        {
            var con = new CommandConsole(output) { realTime = true };
            var q = new ConcurrentQueue<string>();
            new Thread(() =>
            {
                try { string l; while ((l = input.ReadLine()) != null) q.Enqueue(l); } catch { }
                q.Enqueue(null);
            }) { IsBackground = true }.Start();
            bool echo = input != Console.In || Console.IsInputRedirected;
            var clock = Stopwatch.StartNew();
            double last = 0, resume = 0;
            while (true)
            {
                double now = clock.Elapsed.TotalSeconds;
                while (now >= resume && q.TryDequeue(out string line))
                {
                    if (line == null) return;
                    if (echo) output.WriteLine("> " + line);
                    con.Execute(line);
                    if (con.HasQuit) return;
                    resume = now + con.pendingWait;
                    con.pendingWait = 0;
                }
                now = clock.Elapsed.TotalSeconds;
                StandIn.Step((float)Math.Clamp(now - last, 0.001, 1.0 / 3));
                last = now;
                int ms = (int)((last + FrameTime - clock.Elapsed.TotalSeconds) * 1000);
                if (ms > 0) Thread.Sleep(ms);
            }
        }

        void Print(string s) => sb.Append(s).Append('\n');

        void Run(string line)
        {
            if (line.Length == 0 || line[0] == '#') return;
            var a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string cmd = a[0].ToLowerInvariant();
            switch (cmd)
            {
                case "show": Show(a.Length > 1 ? Obj(a[1]) : null); break;
                case "click": Click(Live(a)); break;
                case "type": { var f = Need<InputField>(Live(a)); string t = Rest(line, 2); f.text = t; f.onEndEdit.Invoke(t); break; }
                case "set": Set(Live(a), Rest(line, 2)); break;
                case "call": Call(a); break;
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), Arg(a, 1), true)); break;
                case "mouse": Input.SetMousePosition(new Vector3(Num(Arg(a, 1)), Num(Arg(a, 2)), 0)); break;
                case "down": case "up": case "enter": case "exit": Pointer(cmd, Live(a)); break;
                case "pos": { var t = Obj(Arg(a, 1)).transform; t.position = new Vector3(Num(Arg(a, 2)), Num(Arg(a, 3)), t.position.z); break; }
                case "add": { var t = FindType(Arg(a, 1)); StandIn.AddFilled(Obj(Arg(a, 2)), t); break; }
                case "mesh": Mesh(Obj(Arg(a, 1))); break;
                case "scene": SceneManager.LoadScene(Arg(a, 1)); break;
                case "wait": Wait(Num(Arg(a, 1))); break;
                case "quit": HasQuit = true; break;
                case "help": Print(help); break;
                default: throw new Fail("unknown command " + a[0] + " (help lists them)");
            }
        }

        static string Arg(string[] a, int i) => i < a.Length ? a[i] : throw new Fail("missing argument " + i + " of " + a[0]);
        static float Num(string s) => float.Parse(s, NumberStyles.Float, inv);

        // The text after the first n words of the line and the one space that follows them.
        static string Rest(string line, int n)
        {
            int i = 0;
            for (int k = 0; k < n; k++)
            {
                while (i < line.Length && char.IsWhiteSpace(line[i])) i++;
                while (i < line.Length && !char.IsWhiteSpace(line[i])) i++;
            }
            return i + 1 < line.Length ? line.Substring(i + 1) : "";
        }

        static GameObject TryObj(string s)
        {
            GameObject go = null;
            if (int.TryParse(s.TrimStart('#'), NumberStyles.Integer, inv, out int id)) go = StandIn.FindById(id);
            if (go == null) go = StandIn.FindByPath(s);
            return go == null ? null : go;
        }

        static GameObject Obj(string s) => TryObj(s) ?? throw new Fail("no object " + s);

        static GameObject Live(string[] a)
        {
            var go = Obj(Arg(a, 1));
            return go.activeInHierarchy ? go : throw new Fail(Name(go) + " is not active");
        }

        static T Need<T>(GameObject go) where T : Component
        {
            var c = go.GetComponent<T>();
            return c != null ? c : throw new Fail("no " + typeof(T).Name + " on " + Name(go));
        }

        static string Name(GameObject go) => "#" + go.GetInstanceID() + " " + StandIn.PathOf(go);

        static void Click(GameObject go)
        {
            var b = go.GetComponent<Button>();
            if (b != null) { b.onClick.Invoke(); return; }
            var t = go.GetComponent<Toggle>();
            if (t != null) { t.isOn = !t.isOn; return; }
            throw new Fail("no Button or Toggle on " + Name(go));
        }

        static bool Bool(string v) => v.ToLowerInvariant() switch
        {
            "on" or "true" or "1" => true,
            "off" or "false" or "0" => false,
            _ => throw new Fail("not on/off: " + v)
        };

        static void Set(GameObject go, string v)
        {
            var t = go.GetComponent<Toggle>();
            if (t != null) { t.isOn = Bool(v); return; }
            var d = go.GetComponent<Dropdown>();
            if (d != null) { d.value = int.Parse(v, inv); return; }
            var f = go.GetComponent<InputField>();
            if (f != null) { f.text = v; return; }
            throw new Fail("no Toggle, Dropdown or InputField on " + Name(go));
        }

        static void Pointer(string cmd, GameObject go)
        {
            // The event carries no position or button data, and only the object's own enabled
            // components receive it. Unity's input module fills in that data from the pointer.
            // When the object has no handler, Unity passes the event up to the nearest parent that
            // has one.
            var e = new PointerEventData();
            int n = 0;
            foreach (var c in go.GetComponents<Component>())
            {
                if (c is Behaviour b && !b.enabled) continue;
                if (cmd == "down" && c is IPointerDownHandler d) { d.OnPointerDown(e); n++; }
                if (cmd == "up" && c is IPointerUpHandler u) { u.OnPointerUp(e); n++; }
                if (cmd == "enter" && c is IPointerEnterHandler en) { en.OnPointerEnter(e); n++; }
                if (cmd == "exit" && c is IPointerExitHandler x) { x.OnPointerExit(e); n++; }
            }
            if (n == 0) throw new Fail("no pointer " + cmd + " handler on " + Name(go));
        }

        static Type FindType(string name)
        {
            Type other = null;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                string an = asm.GetName().Name;
                if (an.StartsWith("System") || an.StartsWith("Microsoft") || an == "mscorlib" || an == "netstandard") continue;
                Type[] ts;
                try { ts = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types; }
                foreach (var t in ts)
                {
                    if (t == null || t.Name != name || t.IsGenericTypeDefinition) continue;
                    if (typeof(Component).IsAssignableFrom(t)) return t;
                    other ??= t;
                }
            }
            return other ?? throw new Fail("no type " + name);
        }

        // call Type.Method args: the first active component of that type (or any, or a static method);
        // call obj Method args: the first component of obj that has such a method.
        void Call(string[] a)
        {
            string first = Arg(a, 1);
            string err = null;
            var go = a.Length > 2 ? TryObj(first) : null;
            if (go != null)
            {
                foreach (var c in go.GetComponents<Component>())
                    if (Invoke(c, c.GetType(), a[2], a.Skip(3).ToArray(), ref err)) return;
                throw new Fail(err ?? "no method " + a[2] + " on " + Name(go));
            }
            int dot = first.LastIndexOf('.');
            if (dot < 0) throw new Fail("call Type.Method [args] or call <obj> Method [args]");
            var type = FindType(first.Substring(0, dot));
            string method = first.Substring(dot + 1);
            object target = null;
            if (typeof(Component).IsAssignableFrom(type))
            {
                var cs = StandIn.AllObjects().Select(g => g.GetComponent(type)).Where(c => c != null).ToList();
                target = cs.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? cs.FirstOrDefault();
            }
            if (!Invoke(target, type, method, a.Skip(2).ToArray(), ref err))
                throw new Fail(err ?? (target == null && typeof(Component).IsAssignableFrom(type) ? "no " + type.Name + " in the scene"
                    : "no method " + method + " taking " + (a.Length - 2) + " arguments on " + type.Name));
        }

        bool Invoke(object target, Type type, string name, string[] args, ref string err)
        {
            var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly | (target != null ? BindingFlags.Instance : 0);
            for (var t = type; t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(flags))
                {
                    var ps = m.GetParameters();
                    if (m.Name != name || m.IsGenericMethodDefinition || args.Length > ps.Length || ps.Skip(args.Length).Any(p => !p.HasDefaultValue)) continue;
                    object[] vals;
                    try { vals = ps.Select((p, i) => i < args.Length ? Param(args[i], p.ParameterType) : p.DefaultValue).ToArray(); }
                    catch (Exception e) { err = "bad arguments for " + name + ": " + e.Message; continue; }
                    object r = m.Invoke(m.IsStatic ? null : target, vals);
                    if (r is IEnumerator en && target is MonoBehaviour mb) mb.StartCoroutine(en);
                    else if (m.ReturnType != typeof(void)) Print(Fmt(r));
                    return true;
                }
            return false;
        }

        static object Param(string s, Type t)
        {
            if (t == typeof(string)) return s;
            if (s == "null" && !t.IsValueType) return null;
            if (t == typeof(bool)) return Bool(s);
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(GameObject)) return Obj(s);
            if (typeof(Component).IsAssignableFrom(t)) { var go = Obj(s); var c = go.GetComponent(t); return c != null ? c : throw new Fail("no " + t.Name + " on " + Name(go)); }
            return Convert.ChangeType(s, t, inv);
        }

        static string Fmt(object r) => r switch
        {
            null => "null",
            Object o => o == null ? "null" : o is Component c ? Name(c.gameObject) + " " + c.GetType().Name : o.name,
            IFormattable f => f.ToString(null, inv),
            _ => r.ToString()
        };

        static string F(float f) => f.ToString("0.##", inv);
        static string V(Vector3 v) => "(" + F(v.x) + ", " + F(v.y) + ")";
        static string Hex(Color32 c) => $"#{c.r:X2}{c.g:X2}{c.b:X2}{c.a:X2}";
        static string Col(Color c) { string h = Hex(c); return h == "#FFFFFFFF" ? "" : " " + h; }
        static string Nm(Object o) => o != null ? o.name : "none";
        static string Q(string s)
        {
            s = (s ?? "").Replace("\n", "\\n");
            return "\"" + (s.Length > 120 ? s.Substring(0, 117) + "..." : s) + "\"";
        }

        // The screen: every active object with a UI or sprite component, in hierarchy order; with an object,
        // that object and what is under it with a UI or sprite component, inactive ones marked.
        void Show(GameObject root)
        {
            int n = 0;
            if (root != null) Walk(root.transform, true, ref n);
            else
                foreach (var go in StandIn.AllObjects().ToList())
                    if (go.transform.parent == null) Walk(go.transform, false, ref n);
            if (n == 0) Print("(nothing to show)");
        }

        void Walk(Transform t, bool all, ref int n)
        {
            var go = t.gameObject;
            if (!all && !go.activeSelf) return;
            string d = Describe(go);
            if (d != null || (all && n == 0))
            {
                Print(Name(go) + d + (go.activeInHierarchy ? "" : " (inactive)"));
                n++;
            }
            for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), all, ref n);
        }

        static string Describe(GameObject go)
        {
            var s = new StringBuilder();
            foreach (var c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    case Text x: s.Append(" text ").Append(Q(x.text)).Append(Col(x.color)); break;
                    case Image x:
                        s.Append(" image ").Append(Nm(x.sprite)).Append(Col(x.color));
                        if (x.fillAmount < 1) s.Append(" fill ").Append(F(x.fillAmount));
                        break;
                    case Button: s.Append(" button"); break;
                    case Toggle x: s.Append(" toggle ").Append(x.isOn ? "on" : "off"); break;
                    case InputField x: s.Append(" input ").Append(Q(x.text)); break;
                    case Dropdown x:
                        s.Append(" dropdown ").Append(x.value);
                        if (x.value >= 0 && x.value < x.options.Count) s.Append(' ').Append(Q(x.options[x.value].text));
                        break;
                    case SpriteRenderer x:
                        s.Append(" sprite ").Append(Nm(x.sprite)).Append(Col(x.color)).Append(" at ").Append(V(x.transform.position));
                        break;
                    default: continue;
                }
                if (c is Behaviour b && !b.enabled) s.Append(" (disabled)");
            }
            return s.Length > 0 ? s.ToString() : null;
        }

        void Mesh(GameObject go)
        {
            var g = Need<Graphic>(go);
            g.Rebuild();
            var m = g.mesh;
            Print(Name(go) + ": " + m.Count + " vertices");
            for (int i = 0; i < m.Count; i++) Print(i + " " + V(m[i].position) + " " + Hex(m[i].color));
        }

        void Wait(float s)
        {
            if (s < 0) throw new Fail("negative wait");
            if (realTime) { pendingWait += s; return; }
            float dt = FrameTime;
            int n = Math.Max(1, (int)Math.Round(s / dt));
            for (int i = 0; i < n; i++) { StandIn.Step(dt); Thread.Sleep(1); }
        }
    }
}

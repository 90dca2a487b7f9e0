// Stands in for the Unity engine: the player loop (lifecycle messages, coroutines, destroy, scene loads, cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
#pragma warning disable SYSLIB0050
namespace UnityEngine
{
    /// <summary>
    /// Runs a simplified player loop in one static class: each Step advances the clock, then calls
    /// Start, a per-frame physics pass, Update, Invoke timers and coroutines, LateUpdate,
    /// end-of-frame coroutines, queued destroys and any pending scene load, in that order. Objects,
    /// scene builders and activation flags are shared static state. The building and quiet flags
    /// hold back Awake and OnEnable while a scene is built or a clone is assembled, and those
    /// messages are sent once the whole tree exists.
    /// </summary>
    internal static class Engine
    {
        internal sealed class Timer { public string method; public double due, rate; }
        internal static List<GameObject> objects = new List<GameObject>();
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene;
        internal static bool building;
        internal static int quiet;
        internal static double clock;
        // True while the frame's end-of-frame coroutines run, when the drawn screen can be read.
        internal static bool frameEnd;
        static List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        static HashSet<(int, int)> contacts = new HashSet<(int, int)>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static bool Waking => !building && quiet == 0;

        internal static IEnumerable<Transform> Tree(Transform t)
        {
            yield return t;
            foreach (var c in t.children.ToArray()) foreach (var d in Tree(c)) yield return d;
        }
        internal static bool PathMatches(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
            {
                if (parts[i] == "" && i == 0) return t == null;
                if (t == null || t.gameObject.name != parts[i]) return false;
            }
            return true;
        }
        static IEnumerable<Behaviour> Behaviours() =>
            objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<Behaviour>();

        // ---- messages ----
        static MethodInfo Find(Type t, string name, int n)
        {
            if (methods.TryGetValue((t, name, n), out var m)) return m;
            for (var x = t; m == null && x != null && x != typeof(MonoBehaviour); x = x.BaseType)
                m = x.GetMethods(All).FirstOrDefault(i => i.Name == name && i.GetParameters().Length == n);
            return methods[(t, name, n)] = m;
        }
        internal static void Call(Component c, string name, params object[] args)
        {
            if (!(c is MonoBehaviour mb)) return;
            var m = Find(c.GetType(), name, args.Length);
            if (m == null) return;
            try { if (m.Invoke(c, args) is IEnumerator e) StartCoroutine(mb, e); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        // ---- components and activation ----
        internal static void Attach(GameObject go, Component c) { c.go = go; go.components.Add(c); }
        internal static Component AddComponent(GameObject go, Type t, bool wake)
        {
            if (typeof(Transform).IsAssignableFrom(t))
            {
                var old = go.transform;
                if (t.IsInstanceOfType(old)) return old;
                var rt = (Transform)Activator.CreateInstance(t, true);
                rt.go = go; rt.parentT = old.parentT; rt.children = old.children;
                rt.localPosition = old.localPosition; rt.localRotation = old.localRotation; rt.localScale = old.localScale;
                foreach (var ch in rt.children) ch.parentT = rt;
                if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
                go.components[0] = rt;
                old.destroyed = true;
                return rt;
            }
            var c = (Component)Activator.CreateInstance(t, true);
            Attach(go, c);
            if (wake && Waking && go.activeInHierarchy) Wake(c);
            return c;
        }
        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabledRaw && !b.onEnabled && !b.destroyed && b.go.activeInHierarchy) { b.onEnabled = true; Call(b, "OnEnable"); }
        }
        internal static void WakeTree(Transform root)
        {
            if (!Waking) return;
            foreach (var t in Tree(root))
                foreach (var c in t.gameObject.components.ToArray())
                    if (t.gameObject.activeInHierarchy) Wake(c);
        }
        internal static void WakeNew(GameObject go) { if (Waking && go.activeInHierarchy) foreach (var c in go.components.ToArray()) Wake(c); }
        static void Disable(Behaviour b) { if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); } }
        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value) return;
            bool was = go.activeInHierarchy;
            go.active = value;
            ActiveChanged(go, was);
        }
        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            if (now) { WakeTree(go.transform); return; }
            foreach (var t in Tree(go.transform))
                foreach (var c in t.gameObject.components.ToArray())
                {
                    if (c is Behaviour b) Disable(b);
                    if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                }
        }
        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.enabledRaw == value) return;
            b.enabledRaw = value;
            if (b.go == null || !b.go.activeInHierarchy || !Waking) return;
            if (value) Wake(b); else Disable(b);
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float delay) { if (obj != null) destroyQueue.Add((obj, clock + delay)); }
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            if (obj is GameObject go)
            {
                var tree = Tree(go.transform).ToList();
                foreach (var t in tree) foreach (var c in t.gameObject.components.ToArray()) if (c is Behaviour b) Disable(b);
                foreach (var t in tree)
                {
                    foreach (var c in t.gameObject.components.ToArray()) End(c);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
            }
            else if (obj is Component c) { if (c is Behaviour b) Disable(b); End(c); c.go.components.Remove(c); }
            else obj.destroyed = true;
        }
        static void End(Component c)
        {
            if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
            if (c is Behaviour b && b.awoken) Call(b, "OnDestroy");
            c.destroyed = true;
        }
        internal static void DontDestroy(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects.");
            else go.dontDestroy = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e)
        {
            if (e == null) return null;
            if (!mb.gameObject.activeInHierarchy) { Debug.LogError($"Coroutine couldn't be started: '{mb.name}' is inactive"); return null; }
            var c = new Coroutine();
            c.stack.Push(e);
            mb.routines.Add(c);
            Advance(c);
            return c;
        }
        static void Advance(Coroutine c)
        {
            c.frame = Time.frameCount;
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (!more) { c.stack.Pop(); if (c.stack.Count == 0) c.done = true; continue; }
                var y = top.Current;
                c.waiting = y;
                if (y is WaitForSeconds w) { c.until = clock + w.seconds - 1e-5; return; }
                if (y is CustomYieldInstruction || y is WaitForEndOfFrame || y is Coroutine || !(y is IEnumerator)) return;
                c.waiting = null;
                c.stack.Push((IEnumerator)y);
            }
        }
        static bool Ready(Coroutine c) => c.waiting switch
        {
            WaitForSeconds _ => clock >= c.until,
            WaitForEndOfFrame _ => false,
            Coroutine o => o.done,
            CustomYieldInstruction y => !y.keepWaiting,
            _ => true
        };

        // ---- frame ----
        internal static void Step(float dt)
        {
            Time.deltaTime = dt;
            clock += dt;
            Time.time = (float)clock;
            Time.frameCount++;
            Input.BeginFrame();
            foreach (var b in Behaviours())
                if (!b.started && b.awoken && b.isActiveAndEnabled && !b.destroyed) { b.started = true; Call(b, "Start"); }
            // Physics runs once per frame using that frame's step, and no FixedUpdate message is
            // ever sent. Unity steps physics on a fixed timestep and calls FixedUpdate before each
            // step.
            Physics(dt);
            foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");
            foreach (var mb in Behaviours().OfType<MonoBehaviour>())
            {
                // Invokes run on inactive objects too, catching up when the rate is under a frame.
                foreach (var t in mb.invokes.ToArray())
                    while (!mb.destroyed && mb.invokes.Contains(t) && t.due <= clock + 1e-5)
                    {
                        if (t.rate > 0) t.due += t.rate; else mb.invokes.Remove(t);
                        Call(mb, t.method);
                    }
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                foreach (var c in mb.routines.ToArray()) if (!c.done && c.frame != Time.frameCount && Ready(c)) Advance(c);
                mb.routines.RemoveAll(c => c.done);
            }
            foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "LateUpdate");
            frameEnd = true;
            foreach (var mb in Behaviours().OfType<MonoBehaviour>())
                foreach (var c in mb.routines.ToArray()) if (!c.done && c.waiting is WaitForEndOfFrame) Advance(c);
            frameEnd = false;
            foreach (var d in destroyQueue.ToArray())
                if (d.due <= clock + 1e-5) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            Input.EndFrame();
            if (pendingScene != null) LoadNow();
        }
        static void LoadNow()
        {
            var name = pendingScene;
            pendingScene = null;
            if (!scenes.TryGetValue(name, out var build)) { Debug.LogError($"Scene '{name}' couldn't be loaded: no builder"); return; }
            foreach (var go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null && !go.dontDestroy) DestroyNow(go);
            building = true;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building = false; }
            foreach (var go in objects.ToArray()) WakeNew(go);
        }
        internal static void Reset()
        {
            foreach (var go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            objects.Clear(); destroyQueue.Clear(); contacts.Clear();
            pendingScene = null; building = false; quiet = 0; clock = 0;
            Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0;
            Input.Clear();
        }

        // ---- physics: velocity moves, overlapping boxes start triggers ----
        static void Physics(float dt)
        {
            var live = objects.Where(g => g.activeInHierarchy).ToList();
            // This step only adds velocity times the frame's time to the position. Nothing here
            // applies gravity or drag, which a default dynamic Rigidbody2D in Unity gets.
            foreach (var rb in live.SelectMany(g => g.GetComponents<Rigidbody2D>())) rb.transform.position += (Vector3)(rb.velocity * dt);
            var cols = live.SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).Select(c => (c, rb: c.attachedRigidbody, at: c.Corners())).ToList();
            var now = new HashSet<(int, int)>();
            var enter = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var (a, ra, pa) = cols[i]; var (b, rb, pb) = cols[j];
                    if (ra == null && rb == null || ra == rb || !Overlap(pa, pb)) continue;
                    var key = (Math.Min(a.id, b.id), Math.Max(a.id, b.id));
                    now.Add(key);
                    // Every overlapping pair that has a body gets OnTriggerEnter2D once, when the
                    // overlap begins, and isTrigger is not consulted. In Unity, solid colliders
                    // would instead get OnCollisionEnter2D and be pushed apart, and Unity also
                    // sends OnTriggerStay2D and OnTriggerExit2D, which are never sent here.
                    if (!contacts.Contains(key)) enter.Add((a, b));
                }
            contacts = now;
            foreach (var (a, b) in enter)
            {
                if (a.destroyed || b.destroyed) continue;
                foreach (var c in a.gameObject.components.ToArray()) Call(c, "OnTriggerEnter2D", b);
                if (a.destroyed || b.destroyed) continue;
                foreach (var c in b.gameObject.components.ToArray()) Call(c, "OnTriggerEnter2D", a);
            }
        }
        /// <summary>
        /// Tests two four-cornered polygons by separating axes, so every collider counts as a box
        /// here. Unity tests circles and other shapes by their true outline.
        /// </summary>
        static bool Overlap(Vector2[] p, Vector2[] q)
        {
            foreach (var poly in new[] { p, q })
                for (int i = 0; i < 4; i++)
                {
                    var e = poly[(i + 1) % 4] - poly[i];
                    var n = new Vector2(-e.y, e.x);
                    float a0 = float.MaxValue, a1 = float.MinValue, b0 = float.MaxValue, b1 = float.MinValue;
                    foreach (var v in p) { float d = v.x * n.x + v.y * n.y; a0 = Math.Min(a0, d); a1 = Math.Max(a1, d); }
                    foreach (var v in q) { float d = v.x * n.x + v.y * n.y; b0 = Math.Min(b0, d); b1 = Math.Max(b1, d); }
                    if (a1 < b0 || b1 < a0) return false;
                }
            return true;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object orig, (Vector3 pos, Quaternion rot)? at)
        {
            if (orig == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcRoot = orig as GameObject ?? (orig as Component)?.gameObject;
            if (srcRoot == null) return orig.CloneAsset();
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            quiet++;
            try
            {
                foreach (var st in Tree(srcRoot.transform))
                {
                    var sg = st.gameObject;
                    var g = new GameObject(sg == srcRoot ? sg.name + "(Clone)" : sg.name, st.GetType()) { tag = sg.tag };
                    g.active = sg.active;
                    map[sg] = g; map[st] = g.transform;
                    pairs.Add((st, g.transform));
                    if (sg != srcRoot) { var p = (Transform)map[st.parentT]; g.transform.parentT = p; p.children.Add(g.transform); }
                    foreach (var c in sg.components.Skip(1))
                    {
                        var n = (Component)Activator.CreateInstance(c.GetType(), true);
                        Attach(g, n);
                        map[c] = n; pairs.Add((c, n));
                    }
                }
                foreach (var (s, d) in pairs) CopyFields(s, d, map);
                var root = ((GameObject)map[srcRoot]).transform;
                var src = srcRoot.transform;
                root.localPosition = at?.pos ?? src.position; root.localRotation = at?.rot ?? src.rotation; root.localScale = src.lossyScale;
            }
            finally { quiet--; }
            WakeTree(((GameObject)map[srcRoot]).transform);
            return (Object)map[orig];
        }
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(All))
                    if (!f.IsNotSerialized && !f.IsLiteral && (engine || Serialized(f)))
                        f.SetValue(dst, CopyValue(f.GetValue(src), map));
            }
        }
        internal static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType);
        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)
                || t.Assembly == typeof(Object).Assembly && t.IsValueType || t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType;
        }
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
            if (v is UnityEventBase ev)
            {
                var ne = (UnityEventBase)Activator.CreateInstance(t, true);
                ne.persistent = ev.persistent.Select(c => new UnityEventBase.Call { target = (Object)CopyValue(c.target, map), method = c.method, argument = CopyValue(c.argument, map) }).ToList();
                return ne;
            }
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) nl.Add(CopyValue(x, map));
                return nl;
            }
            if (!t.IsSerializable || typeof(Delegate).IsAssignableFrom(t)) return v;
            var copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, copy, map);
            return copy;
        }

        // ---- filling a component's empty references as a designer would ----
        internal static T Fill<T>(T c) where T : Component
        {
            for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(All))
                {
                    if (!Serialized(f) || f.GetValue(c) is Object o && o != null) continue;
                    var ft = f.FieldType;
                    object v = null;
                    if (ft == typeof(GameObject)) v = Child(c, f.Name).gameObject;
                    else if (typeof(Transform).IsAssignableFrom(ft)) v = Child(c, f.Name);
                    else if (typeof(Component).IsAssignableFrom(ft) && ft.Assembly == typeof(Object).Assembly && !ft.IsAbstract)
                        v = Child(c, f.Name).gameObject.AddComponent(ft);
                    else if (ft == typeof(Sprite)) v = new Sprite(f.Name);
                    else if (ft == typeof(AudioClip)) v = AudioClip.Create(f.Name, 44100, 1, 44100, false);
                    if (v != null) f.SetValue(c, v);
                }
            return c;
        }
        static Transform Child(Component c, string name)
        {
            var g = new GameObject(name, typeof(RectTransform));
            g.transform.SetParent(c.transform, false);
            return g.transform;
        }
    }
}

// Stands in for the Unity engine: UnityEvent and UnityAction (runtime and persistent listeners).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal sealed class Call { public Object target; public string method; public object argument; }
        internal List<Call> persistent = new List<Call>();
        // Stand-in only: a listener set as in the editor; it survives Instantiate with its target remapped.
        public void AddPersistentListener(Object target, string method, object argument = null) =>
            persistent.Add(new Call { target = target, method = method, argument = argument });
        protected void InvokePersistent(object[] dynamicArgs)
        {
            foreach (var c in persistent.ToArray())
            {
                if (c.target == null) continue;
                var ms = c.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == c.method).ToArray();
                object[] args = c.argument != null ? new[] { c.argument } : dynamicArgs;
                var m = ms.FirstOrDefault(x => Fits(x, args)) ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0);
                if (m == null) { Debug.LogError($"UnityEvent: no method {c.method} on {c.target}"); continue; }
                try { m.Invoke(m.IsStatic ? null : c.target, m.GetParameters().Length == 0 ? null : args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }
        static bool Fits(MethodInfo m, object[] args)
        {
            var ps = m.GetParameters();
            if (ps.Length != args.Length) return false;
            for (int i = 0; i < ps.Length; i++) if (args[i] != null && !ps[i].ParameterType.IsInstanceOfType(args[i])) return false;
            return ps.Length > 0;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction a) => calls.Add(a);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { InvokePersistent(new object[0]); foreach (var a in calls.ToArray()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>
        /// This stub's UnityEvent&lt;T0&gt; runs only persistent listeners and has no AddListener,
        /// unlike Unity, whose UnityEvent&lt;T0&gt; also takes runtime UnityAction&lt;T0&gt;
        /// listeners.
        /// </summary>
        public void Invoke(T0 arg) => InvokePersistent(new object[] { arg });
    }
}

// Stands in for the Unity engine: the player's hooks (scene registry, frame stepping, object lookup, filling references).
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine
{
    public static class StandIn
    {
        public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;
        public static void Step(float dt) => Engine.Step(dt);
        public static void Reset() => Engine.Reset();
        public static IEnumerable<GameObject> AllObjects() => Engine.objects.Where(g => !g.destroyed).ToList();
        public static GameObject FindById(int instanceId) =>
            Engine.objects.FirstOrDefault(g => !g.destroyed && (g.id == instanceId || g.components.Any(c => c.id == instanceId)));
        public static string PathOf(GameObject go) => go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        public static GameObject FindByPath(string path)
        {
            var all = Engine.objects.Where(g => !g.destroyed && PathOf(g) == path).ToList();
            return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
        }
        // Sends OnApplicationPause(paused) to the scripts of active objects, as a phone does on leaving or returning.
        public static void Pause(bool paused)
        {
            foreach (var go in Engine.objects.ToArray()) if (go.activeInHierarchy) foreach (var c in go.components.ToArray()) Engine.Call(c, "OnApplicationPause", paused);
        }
        public static T Fill<T>(T c) where T : Component => Engine.Fill(c);
        public static Component AddFilled(GameObject go, Type t)
        {
            var c = Engine.AddComponent(go, t, false);
            Engine.Fill(c);
            Engine.WakeTree(go.transform);
            return c;
        }
    }
}

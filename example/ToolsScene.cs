// The Tools scene: the two export tools, CreatePath over two drawn paths and GroupBoss over a boss group; each logs its JSON.
using UnityEngine;
using B = global::Build;

public static class ToolsScene
{
    public static void Build()
    {
        B.MainCamera();
        var cp = new GameObject("CreatePath").AddComponent<CreatePath>();
        cp.pathManager = new GameObject("pathManager").transform;
        float[][] paths = { new[] { -7f, 2, -2, 3, 2, 1, 7, 2 }, new[] { -7f, -2, -3, -3, 3, -1, 7, -3 } };
        for (int p = 0; p < paths.Length; p++)
        {
            var pm = At("Path" + (p + 1), cp.pathManager, 0, 0).gameObject.AddComponent<PathManager>();
            pm.waypoints = new Transform[paths[p].Length / 2];
            for (int i = 0; i < pm.waypoints.Length; i++) pm.waypoints[i] = At("Waypoint" + i, pm.transform, paths[p][2 * i], paths[p][2 * i + 1]);
        }
        // the fish are markers here: their scripts stay disabled so they do not swim
        var gb = new GameObject("GroupBoss").AddComponent<GroupBoss>();
        gb.IdGroup = 1;
        gb.NameGroup = "Rồng vàng";
        gb.SpeedGroup = 1.5f;
        At("Boss", gb.transform, 6, 0).gameObject.AddComponent<SpriteRenderer>();
        var fish = At("Fish", gb.transform, 0, 0);
        int[] types = { 1, 2, 3, 5 }, ys = { 2, 1, -1, -2 };
        for (int i = 0; i < types.Length; i++)
        {
            var go = At("Fish" + i, fish, 5 + i % 2, ys[i]).gameObject;
            var f = go.AddComponent<Fish>();
            f.typeFish = types[i];
            f.spriteFish = go.AddComponent<SpriteRenderer>();
            f.splineMove = go.AddComponent<SplineMove>();
            StandIn.Fill(f).enabled = false;
        }
    }

    static Transform At(string name, Transform parent, float x, float y)
    {
        var t = new GameObject(name).transform;
        t.SetParent(parent, false);
        t.localPosition = new Vector3(x, y, 0);
        return t;
    }
}

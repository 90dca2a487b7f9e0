// Stand-in for the SmartFox client API's typed data containers (SFSObject, SFSArray) and a JSON line codec.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// SmartFox defines more data types than these eight, among them byte, short, double, text,
    /// null and other array kinds; this stub can hold and encode only these eight.
    /// </summary>
    enum SFSDataType { INT, LONG, FLOAT, BOOL, UTF_STRING, INT_ARRAY, SFS_OBJECT, SFS_ARRAY }

    public interface ISFSObject
    {
        bool ContainsKey(string key);
        int GetInt(string key);
        long GetLong(string key);
        float GetFloat(string key);
        bool GetBool(string key);
        string GetUtfString(string key);
        int[] GetIntArray(string key);
        ISFSObject GetSFSObject(string key);
        ISFSArray GetSFSArray(string key);
        void PutInt(string key, int val);
        void PutLong(string key, long val);
        void PutFloat(string key, float val);
        void PutBool(string key, bool val);
        void PutUtfString(string key, string val);
        void PutIntArray(string key, int[] val);
        void PutSFSObject(string key, ISFSObject val);
        void PutSFSArray(string key, ISFSArray val);
    }

    public interface ISFSArray : IEnumerable
    {
        int Count { get; }
        ISFSObject GetSFSObject(int index);
        void AddSFSObject(ISFSObject val);
    }

    public class SFSObject : ISFSObject
    {
        internal readonly Dictionary<string, (SFSDataType t, object v)> data = new Dictionary<string, (SFSDataType, object)>();

        public bool ContainsKey(string key) { return data.ContainsKey(key); }

        object Get(string key, SFSDataType t)
        {
            if (key == null || !data.TryGetValue(key, out var e)) throw new KeyNotFoundException("SFSObject has no key '" + key + "'");
            if (e.t != t) throw new InvalidCastException("SFSObject key '" + key + "' holds " + e.t + ", not " + t);
            return e.v;
        }
        void Put(string key, SFSDataType t, object v)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            data[key] = (t, v);
        }

        public int GetInt(string key) { return (int)Get(key, SFSDataType.INT); }
        public long GetLong(string key) { return (long)Get(key, SFSDataType.LONG); }
        public float GetFloat(string key) { return (float)Get(key, SFSDataType.FLOAT); }
        public bool GetBool(string key) { return (bool)Get(key, SFSDataType.BOOL); }
        public string GetUtfString(string key) { return (string)Get(key, SFSDataType.UTF_STRING); }
        public int[] GetIntArray(string key) { return (int[])Get(key, SFSDataType.INT_ARRAY); }
        public ISFSObject GetSFSObject(string key) { return (ISFSObject)Get(key, SFSDataType.SFS_OBJECT); }
        public ISFSArray GetSFSArray(string key) { return (ISFSArray)Get(key, SFSDataType.SFS_ARRAY); }
        public void PutInt(string key, int val) { Put(key, SFSDataType.INT, val); }
        public void PutLong(string key, long val) { Put(key, SFSDataType.LONG, val); }
        public void PutFloat(string key, float val) { Put(key, SFSDataType.FLOAT, val); }
        public void PutBool(string key, bool val) { Put(key, SFSDataType.BOOL, val); }
        public void PutUtfString(string key, string val) { Put(key, SFSDataType.UTF_STRING, val); }
        public void PutIntArray(string key, int[] val) { Put(key, SFSDataType.INT_ARRAY, val ?? new int[0]); }
        public void PutSFSObject(string key, ISFSObject val) { Put(key, SFSDataType.SFS_OBJECT, val ?? new SFSObject()); }
        public void PutSFSArray(string key, ISFSArray val) { Put(key, SFSDataType.SFS_ARRAY, val ?? new SFSArray()); }

        public override string ToString() { return SFSCodec.Encode(this); }
    }

    public class SFSArray : ISFSArray
    {
        internal readonly List<ISFSObject> items = new List<ISFSObject>();

        public int Count { get { return items.Count; } }
        public ISFSObject GetSFSObject(int index) { return items[index]; }
        public void AddSFSObject(ISFSObject val) { items.Add(val ?? new SFSObject()); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    // Wire form: a JSON object whose every key maps to [type, value], e.g. {"IdUser":["int",7],"Ways":["arr",[{...}]]}.
    public static class SFSCodec
    {
        static readonly string[] tags = { "int", "long", "float", "bool", "utf", "int[]", "obj", "arr" };
        static readonly JsonWriterOptions wopt = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>
        /// SmartFox's client serializes an SFSObject to its own binary format; this stub writes it
        /// as one JSON text instead.
        /// </summary>
        public static string Encode(ISFSObject obj)
        {
            using (var ms = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(ms, wopt)) Write(w, (SFSObject)obj);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static SFSObject Decode(string json)
        {
            using (var doc = JsonDocument.Parse(json)) return Read(doc.RootElement);
        }

        static void Write(Utf8JsonWriter w, SFSObject o)
        {
            w.WriteStartObject();
            foreach (var kv in o.data)
            {
                w.WriteStartArray(kv.Key);
                w.WriteStringValue(tags[(int)kv.Value.t]);
                object v = kv.Value.v;
                switch (kv.Value.t)
                {
                    case SFSDataType.INT: w.WriteNumberValue((int)v); break;
                    case SFSDataType.LONG: w.WriteNumberValue((long)v); break;
                    case SFSDataType.FLOAT: w.WriteNumberValue((float)v); break;
                    case SFSDataType.BOOL: w.WriteBooleanValue((bool)v); break;
                    case SFSDataType.UTF_STRING: if (v == null) w.WriteNullValue(); else w.WriteStringValue((string)v); break;
                    case SFSDataType.INT_ARRAY:
                        w.WriteStartArray();
                        foreach (int i in (int[])v) w.WriteNumberValue(i);
                        w.WriteEndArray();
                        break;
                    case SFSDataType.SFS_OBJECT: Write(w, (SFSObject)v); break;
                    case SFSDataType.SFS_ARRAY:
                        w.WriteStartArray();
                        foreach (SFSObject i in (SFSArray)v) Write(w, i);
                        w.WriteEndArray();
                        break;
                }
                w.WriteEndArray();
            }
            w.WriteEndObject();
        }

        static SFSObject Read(JsonElement e)
        {
            var o = new SFSObject();
            foreach (var p in e.EnumerateObject())
            {
                string tag = p.Value[0].GetString();
                JsonElement v = p.Value[1];
                switch (Array.IndexOf(tags, tag))
                {
                    case 0: o.PutInt(p.Name, v.GetInt32()); break;
                    case 1: o.PutLong(p.Name, v.GetInt64()); break;
                    case 2: o.PutFloat(p.Name, v.GetSingle()); break;
                    case 3: o.PutBool(p.Name, v.GetBoolean()); break;
                    case 4: o.PutUtfString(p.Name, v.ValueKind == JsonValueKind.Null ? null : v.GetString()); break;
                    case 5:
                        var ints = new List<int>();
                        foreach (var i in v.EnumerateArray()) ints.Add(i.GetInt32());
                        o.PutIntArray(p.Name, ints.ToArray());
                        break;
                    case 6: o.PutSFSObject(p.Name, Read(v)); break;
                    case 7:
                        var a = new SFSArray();
                        foreach (var i in v.EnumerateArray()) a.AddSFSObject(Read(i));
                        o.PutSFSArray(p.Name, a);
                        break;
                    default: throw new FormatException("Unknown SFS type '" + tag + "' for key '" + p.Name + "'");
                }
            }
            return o;
        }
    }
}

// Stands in for the Unity engine: assets and services (Sprite, Texture2D, WWW, Resources, JsonUtility, Android bridge).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3 }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGB24, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
        // Nothing is drawn: the screen read is black, as the texture already is. Outside the end of a
        // frame there is no drawn screen to read.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            if (!Engine.frameEnd) Debug.LogError("ReadPixels: the screen can only be read at the end of a frame");
        }
        public void Apply() { }
        /// <summary>
        /// The stub keeps no pixels, so this always encodes an all-black RGB image of the texture's
        /// size. Unity encodes what the texture actually holds.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            var row = new byte[width * 3 + 1];
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = 0; y < height; y++) z.Write(row);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var hdr = new byte[13];
            BE(hdr, 0, width); BE(hdr, 4, height); hdr[8] = 8; hdr[9] = 2;
            Chunk(png, "IHDR", hdr); Chunk(png, "IDAT", raw.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void BE(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[data.Length + 12];
            BE(b, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < b.Length - 4; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
            }
            BE(b, b.Length - 4, (int)~crc);
            s.Write(b);
        }
        // Size from a PNG header, or null for anything else.
        internal static Texture2D FromPng(byte[] b) =>
            b != null && b.Length >= 24 && b[0] == 137 && b[1] == 80 && b[2] == 78 && b[3] == 71
                ? new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]) : null;
    }

    public class Sprite : Object
    {
        internal Sprite(string name) { this.name = name; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite(texture?.name);
    }

    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        readonly Task<byte[]> load;
        public WWW(string url)
        {
            if (url != null && url.StartsWith("file://")) load = Task.Run(() => File.ReadAllBytes(new Uri(url).LocalPath));
            else if (url != null && (url.StartsWith("http://") || url.StartsWith("https://"))) load = Task.Run(() => http.GetByteArrayAsync(url));
            else load = Task.FromException<byte[]>(new ArgumentException("Unsupported URL"));
        }
        public override bool keepWaiting => !load.IsCompleted;
        public string error => load.IsFaulted ? load.Exception.InnerException?.Message ?? "error" : null;
        public Texture2D texture => load.IsCompletedSuccessfully ? Texture2D.FromPng(load.Result) : null;
        public void Dispose() { }
    }

    public static class Resources
    {
        // Stand-in: the folder the assets are read from (the example's Resources folder).
        public static string root = "Resources";
        static Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static Object Asset(string file, Type type)
        {
            if (!cache.TryGetValue(file, out var o))
            {
                var name = Path.GetFileNameWithoutExtension(file);
                var ext = Path.GetExtension(file).ToLowerInvariant();
                // Only .png and .jpg files become assets here, and only as Sprite. Unity's
                // Resources also loads text, audio, prefabs and other asset kinds, and can return
                // an image as a Texture2D.
                if (ext == ".png" || ext == ".jpg") o = new Sprite(name);
                cache[file] = o;
            }
            return o != null && type.IsInstanceOfType(o) ? o : null;
        }
        public static Object Load(string path, Type systemTypeInstance)
        {
            var dir = Path.GetDirectoryName(Path.Combine(root, path));
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path) && !f.EndsWith(".meta"))
                .OrderBy(f => f, StringComparer.Ordinal).Select(f => Asset(f, systemTypeInstance)).FirstOrDefault(a => a != null);
        }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var dir = Path.Combine(root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Asset(f, systemTypeInstance)).Where(a => a != null).ToArray();
        }
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { var sb = new StringBuilder(); Obj(sb, obj); return sb.ToString(); }
        static void Obj(StringBuilder sb, object o)
        {
            sb.Append('{');
            bool first = true;
            var types = new List<Type>();
            for (var t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) types.Insert(0, t);
            foreach (var t in types)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Engine.Serialized(f) || typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                    if (!first) sb.Append(',');
                    first = false;
                    sb.Append('"').Append(f.Name).Append("\":");
                    Value(sb, f.GetValue(o), f.FieldType);
                }
            sb.Append('}');
        }
        static void Value(StringBuilder sb, object v, Type t)
        {
            if (typeof(Object).IsAssignableFrom(t)) { sb.Append("{\"instanceID\":").Append(v is Object u && u != null ? u.GetInstanceID() : 0).Append('}'); return; }
            if (t == typeof(string)) { Str(sb, (string)v ?? ""); return; }
            if (t == typeof(bool)) { sb.Append((bool)v ? "true" : "false"); return; }
            if (t.IsEnum) { sb.Append(Convert.ToInt64(v)); return; }
            if (t.IsPrimitive)
            {
                var s = Convert.ToString(v, CultureInfo.InvariantCulture);
                sb.Append(s).Append((v is float || v is double) && !s.Contains('.') && !s.Contains('E') ? ".0" : ""); return;
            }
            if (v is IList list && (t.IsArray || t.IsGenericType))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                sb.Append('[');
                for (int i = 0; i < list.Count; i++) { if (i > 0) sb.Append(','); Value(sb, list[i], et); }
                sb.Append(']'); return;
            }
            if (v == null && t.IsArray || v == null && t.IsGenericType) { sb.Append("[]"); return; }
            Obj(sb, v ?? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t));
        }
        static void Str(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
                sb.Append(c switch { '"' => "\\\"", '\\' => "\\\\", '\n' => "\\n", '\r' => "\\r", '\t' => "\\t", _ => c < ' ' ? $"\\u{(int)c:x4}" : c.ToString() });
            sb.Append('"');
        }
    }

    public class AndroidJavaObject
    {
        internal readonly string desc;
        // Stand-in: the calls made on this object, as "method(arg, ...)".
        public readonly List<string> calls = new List<string>();
        public AndroidJavaObject(string className, params object[] args) { desc = args.Length == 0 ? className : $"{className}({Args(args)})"; }
        internal static string Args(object[] args) => string.Join(", ", args.Select(a => a is AndroidJavaObject j ? j.desc : Convert.ToString(a, CultureInfo.InvariantCulture)));
        protected string Record(string method, object[] args) { var s = $"{method}({Args(args)})"; calls.Add(s); return s; }
        /// <summary>
        /// No Java runs here: each call is only recorded in calls, and startActivity also prints
        /// the intent. Unity's AndroidJavaObject invokes the Java method through JNI.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
            if (methodName == "startActivity" && args.Length > 0 && args[0] is AndroidJavaObject intent)
            {
                Console.Out.WriteLine("startActivity " + intent.desc);
                foreach (var c in intent.calls) Console.Out.WriteLine("  " + c);
            }
        }
        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)this : default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        /// <summary>
        /// A string field gives back its own name, and an object field gives a new recording
        /// object; Unity reads the value of the Java static field.
        /// </summary>
        public T GetStatic<T>(string fieldName) =>
            typeof(T) == typeof(string) ? (T)(object)fieldName : typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(desc + "." + fieldName) : default;
        public T CallStatic<T>(string methodName, params object[] args)
        {
            var s = Record(methodName, args);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(desc + "." + s) : default;
        }
    }
}

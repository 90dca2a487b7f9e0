// Stand-in for Unity UI (UnityEngine.UI): graphics that build their meshes and run mesh effects, and the controls.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Events;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public static UIVertex simpleVert = new UIVertex { color = new Color32(255, 255, 255, 255) };
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        List<UIVertex> verts = new List<UIVertex>();
        List<int> indices = new List<int>();
        public int currentVertCount => verts.Count;
        public void AddVert(UIVertex v) => verts.Add(v);
        public void AddTriangle(int a, int b, int c) { indices.Add(a); indices.Add(b); indices.Add(c); }
        public void AddUIVertexTriangleStream(List<UIVertex> stream)
        {
            foreach (var v in stream) { indices.Add(verts.Count); verts.Add(v); }
        }
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices) stream.Add(verts[i]);
        }
        public void PopulateUIVertex(ref UIVertex v, int i) => v = verts[i];
        public void SetUIVertex(UIVertex v, int i) => verts[i] = v;
        public void Clear() { verts.Clear(); indices.Clear(); }
        /// <summary>
        /// Unity's VertexHelper has no ToList. Here it returns the indexed triangle stream, which
        /// Graphic.Rebuild stores and Shadow rewrites.
        /// </summary>
        public List<UIVertex> ToList() { var l = new List<UIVertex>(); GetUIVertexStream(l); return l; }
    }

    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [NonSerialized] bool dirty = true;
        [NonSerialized] List<UIVertex> lastMesh = new List<UIVertex>();
        public virtual Color color { get => m_Color; set { m_Color = value; SetVerticesDirty(); } }
        public RectTransform rectTransform => transform as RectTransform;
        public void SetVerticesDirty() => dirty = true;
        // The triangle stream of the last rebuild, after the mesh effects.
        public List<UIVertex> mesh { get { if (dirty) Rebuild(); return lastMesh; } }
        protected virtual void OnEnable() => SetVerticesDirty();
        /// <summary>
        /// Unity rebuilds dirty graphics through the canvas update cycle, not in LateUpdate. This
        /// stub rebuilds here, or when mesh is read.
        /// </summary>
        protected void LateUpdate() { if (dirty) Rebuild(); }
        public void Rebuild()
        {
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            // Unity calls ModifyMesh on every mesh modifier and leaves the active check to each
            // effect. This stub skips disabled effects itself.
            foreach (var e in GetComponents<BaseMeshEffect>())
                if (e.enabled) e.ModifyMesh(vh);
            lastMesh = vh.ToList();
            dirty = false;
        }
        /// <summary>
        /// Without a RectTransform, this stub falls back to a fixed 100 by 30 rect centred on the
        /// origin. In Unity a Graphic always has a RectTransform.
        /// </summary>
        protected Rect GetRect() { var rt = rectTransform; return rt != null ? rt.rect : new Rect(-50, -15, 100, 30); }
        protected static UIVertex Vert(float x, float y, Color32 c) { var v = UIVertex.simpleVert; v.position = new Vector3(x, y, 0); v.color = c; return v; }
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = GetRect();
            Color32 c = color;
            vh.AddVert(Vert(r.xMin, r.yMin, c));
            vh.AddVert(Vert(r.xMin, r.yMax, c));
            vh.AddVert(Vert(r.xMax, r.yMax, c));
            vh.AddVert(Vert(r.xMax, r.yMin, c));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1;
        public Sprite sprite { get => m_Sprite; set { m_Sprite = value; SetVerticesDirty(); } }
        /// <summary>
        /// Sprite and fill only mark the mesh dirty here, and the mesh stays the plain rect quad.
        /// Unity's Image shapes its mesh by sprite and fill.
        /// </summary>
        public float fillAmount { get => m_FillAmount; set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }
    }

    public class Text : Graphic
    {
        static readonly Regex tags = new Regex(@"</?(b|i|size|color|material|quad)(=[^>]*)?>");
        [SerializeField] string m_Text = "";
        public int fontSize = 14;
        public virtual string text { get => m_Text; set { m_Text = value ?? ""; SetVerticesDirty(); } }
        // One quad per visible character (rich-text tags and spaces make none), laid out from the top left
        // of the rect; each quad goes in as six vertices: top left, top right, bottom right, bottom right,
        // bottom left, top left.
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = GetRect();
            Color32 c = color;
            float w = fontSize * 0.5f, h = fontSize;
            int col = 0, line = 0;
            var quad = new List<UIVertex>();
            foreach (char ch in tags.Replace(m_Text, ""))
            {
                if (ch == '\n') { line++; col = 0; continue; }
                if (!char.IsWhiteSpace(ch))
                {
                    float x = r.xMin + col * w, y = r.yMax - line * h;
                    quad.Clear();
                    quad.Add(Vert(x, y, c)); quad.Add(Vert(x + w, y, c)); quad.Add(Vert(x + w, y - h, c));
                    quad.Add(Vert(x + w, y - h, c)); quad.Add(Vert(x, y - h, c)); quad.Add(Vert(x, y, c));
                    vh.AddUIVertexTriangleStream(quad);
                }
                col++;
            }
        }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    public class Toggle : MonoBehaviour
    {
        [SerializeField] bool m_IsOn;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class InputField : MonoBehaviour
    {
        [SerializeField] string m_Text = "";
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }
        [SerializeField] int m_Value;
        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        public int value
        {
            get => m_Value;
            set
            {
                if (options.Count > 0) value = Mathf.Clamp(value, 0, options.Count - 1);
                if (m_Value == value) return;
                m_Value = value; onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>
    /// Empty in this stub, so children are never laid out, unlike Unity's VerticalLayoutGroup.
    /// </summary>
    public class VerticalLayoutGroup : MonoBehaviour { }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public Graphic graphic => GetComponent<Graphic>();
        protected virtual void OnEnable() => Dirty();
        protected virtual void OnDisable() => Dirty();
        protected void Dirty() { var g = graphic; if (g != null) g.SetVerticesDirty(); }
        public bool IsActive() => enabled && gameObject.activeInHierarchy;
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        [SerializeField] Color m_EffectColor = new Color(0, 0, 0, 0.5f);
        [SerializeField] Vector2 m_EffectDistance = new Vector2(1, -1);
        [SerializeField] bool m_UseGraphicAlpha = true;
        public Color effectColor { get => m_EffectColor; set { m_EffectColor = value; Dirty(); } }
        public Vector2 effectDistance { get => m_EffectDistance; set { m_EffectDistance = value; Dirty(); } }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            var verts = vh.ToList();
            ApplyShadow(verts, effectColor, 0, verts.Count, effectDistance.x, effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }

        // Appends unshifted copies of [start, end), then moves the vertices in [start, end) by (x, y) in color
        // (its alpha scaled by the vertex's own when m_UseGraphicAlpha).
        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; i++)
            {
                var v = verts[i];
                verts.Add(v);
                Color32 c = color;
                if (m_UseGraphicAlpha) c.a = (byte)(c.a * v.color.a / 255);
                v.position = new Vector3(v.position.x + x, v.position.y + y, v.position.z);
                v.color = c;
                verts[i] = v;
            }
        }
    }
}

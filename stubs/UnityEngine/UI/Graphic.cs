// Stand-in for UnityEngine.UI: Graphic, MaskableGraphic, Image, Text, mesh effects, Canvas and CanvasGroup (no drawing; meshes are built on request).
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1 }
    public enum FontStyle { Normal = 0 }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera;
        public int sortingOrder;
    }

    public class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }
}

namespace UnityEngine.UI
{
    public interface IMeshModifier { void ModifyMesh(VertexHelper verts); }

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get => m_Color; set { if (m_Color != value) { m_Color = value; SetVerticesDirty(); } } }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();

        public virtual void SetAllDirty() { SetMaterialDirty(); SetVerticesDirty(); }
        /// <summary>
        /// Does nothing in this stub, whereas Unity queues the graphic for a canvas rebuild; here a
        /// mesh is only built when FillMesh is called.
        /// </summary>
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            var r = rectTransform != null ? rectTransform.rect : new Rect(0, 0, 0, 0);
            AddQuad(vh, new Vector2(r.xMin, r.yMin), new Vector2(r.xMax, r.yMax), color);
        }

        protected static void AddQuad(VertexHelper vh, Vector2 min, Vector2 max, Color32 c)
        {
            int start = vh.currentVertCount;
            vh.AddVert(new Vector3(min.x, min.y), c, new Vector2(0, 0));
            vh.AddVert(new Vector3(min.x, max.y), c, new Vector2(0, 1));
            vh.AddVert(new Vector3(max.x, max.y), c, new Vector2(1, 1));
            vh.AddVert(new Vector3(max.x, min.y), c, new Vector2(1, 0));
            vh.AddTriangle(start, start + 1, start + 2);
            vh.AddTriangle(start + 2, start + 3, start);
        }

        // Builds this graphic's mesh as the canvas would: OnPopulateMesh, then every enabled IMeshModifier on the object.
        public void FillMesh(VertexHelper vh)
        {
            OnPopulateMesh(vh);
            foreach (var m in GetComponents<IMeshModifier>())
                if (!(m is Behaviour b) || b.enabled) m.ModifyMesh(vh);
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    /// <summary>
    /// Draws as a plain quad over the whole rect, since sprite and fillAmount change no vertices
    /// here, whereas Unity's Image uses the sprite's UVs and the fill settings.
    /// </summary>
    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        float m_FillAmount = 1f;

        public Sprite sprite { get => m_Sprite; set { if (m_Sprite != value) { m_Sprite = value; SetAllDirty(); } } }
        public float fillAmount { get => m_FillAmount; set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        public Font font;
        public int fontSize = 14;
        public FontStyle fontStyle;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize = 10;
        public int resizeTextMaxSize = 40;
        public float lineSpacing = 1f;

        public virtual string text { get => m_Text; set { value ??= string.Empty; if (m_Text != value) { m_Text = value; SetVerticesDirty(); } } }

        // One quad per character (a newline keeps an empty quad), each character half the font size wide.
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            var r = rectTransform != null ? rectTransform.rect : new Rect(0, 0, 0, 0);
            // Ignores font, style, alignment, wrapping and best fit, all of which Unity's Text
            // applies from the font's glyphs.
            float w = fontSize * 0.5f, h = fontSize, x = r.xMin, y = r.yMax;
            foreach (char ch in m_Text)
            {
                if (ch == '\n') { AddQuad(vh, new Vector2(x, y), new Vector2(x, y), color); x = r.xMin; y -= h * lineSpacing; continue; }
                AddQuad(vh, new Vector2(x, y - h), new Vector2(x + w, y), color);
                x += w;
            }
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        public Graphic graphic => GetComponent<Graphic>();
        protected override void OnEnable() { if (graphic != null) graphic.SetVerticesDirty(); }
        protected override void OnDisable() { if (graphic != null) graphic.SetVerticesDirty(); }
        public abstract void ModifyMesh(VertexHelper vh);
    }
}

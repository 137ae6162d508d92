// Stand-in for the Unity engine (not rebuilt): UI graphics (Graphic, Image, RawImage) that hold what the screen would show.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultMaterial;
        static Material defaultGraphicMaterial => s_DefaultMaterial ??= new Material { name = "Default UI Material" };

        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public virtual Material material { get => m_Material != null ? m_Material : defaultGraphicMaterial; set => m_Material = value; }
        public RectTransform rectTransform => GetComponent<RectTransform>();
        public Canvas canvas => GetComponentInParent<Canvas>();

        public virtual void SetNativeSize() { }

        // True when the screen point lies on this graphic's rect as the camera (null for an overlay canvas) sees it,
        // no CanvasGroup above blocks raycasts and its canvas's GraphicRaycaster (if any) is enabled.
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled || !raycastTarget) return false;
            var gr = canvas != null ? canvas.GetComponent<GraphicRaycaster>() : null;
            if (gr != null && !gr.enabled) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.blocksRaycasts) return false;
            }
            var rt = rectTransform;
            if (rt == null) return false;
            Rect r = rt.rect;
            // The hit area is the screen-space box around the four projected corners, so a rect
            // turned 45° also takes points in the corners of that box. Unity's GraphicRaycaster
            // tests the rect itself, and its Graphic.Raycast leaves the rect test out.
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach (var c in new[] { new Vector2(r.xMin, r.yMin), new Vector2(r.xMin, r.yMax), new Vector2(r.xMax, r.yMin), new Vector2(r.xMax, r.yMax) })
            {
                Vector3 w = rt.TransformPoint(new Vector3(c.x, c.y, 0));
                Vector3 s = eventCamera != null ? eventCamera.WorldToScreenPoint(w) : w;
                minX = Mathf.Min(minX, s.x); maxX = Mathf.Max(maxX, s.x); minY = Mathf.Min(minY, s.y); maxY = Mathf.Max(maxY, s.y);
            }
            return sp.x >= minX && sp.x <= maxX && sp.y >= minY && sp.y <= maxY;
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }

        public override void SetNativeSize()
        {
            var rt = rectTransform;
            if (m_Sprite == null || rt == null) return;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get => m_Texture; set => m_Texture = value; }
    }
}

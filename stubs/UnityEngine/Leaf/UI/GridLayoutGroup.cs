// Stand-in for the Unity engine (not rebuilt): GridLayoutGroup placing its active children in rows of cells each frame while enabled.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        public RectOffset padding { get => m_Padding; set => m_Padding = value; }
        public RectTransform rectTransform => GetComponent<RectTransform>();

        public abstract void SetLayout();
        protected virtual void LateUpdate() { if (isActiveAndEnabled) SetLayout(); }
    }

    /// <summary>
    /// The fill order is fixed: upper-left start corner, horizontal axis, flexible column count,
    /// upper-left alignment. Unity's startCorner, startAxis, constraint and childAlignment settings
    /// have no counterpart here.
    /// </summary>
    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] Vector2 m_Spacing = Vector2.zero;
        public Vector2 cellSize { get => m_CellSize; set => m_CellSize = value; }
        public Vector2 spacing { get => m_Spacing; set => m_Spacing = value; }

        // Left to right, then top to bottom, as many columns as the width holds (at least one).
        public override void SetLayout()
        {
            var rt = rectTransform;
            if (rt == null) return;
            Rect r = rt.rect;
            float step = m_CellSize.x + m_Spacing.x;
            int cols = step > 0 ? Mathf.FloorToInt((r.width - m_Padding.horizontal + m_Spacing.x + 0.001f) / step) : 1;
            if (cols < 1) cols = 1;
            int i = 0;
            foreach (Transform t in transform)
            {
                var child = t as RectTransform ?? t.GetComponent<RectTransform>();
                if (child == null || !child.gameObject.activeSelf) continue;
                int col = i % cols, row = i / cols;
                i++;
                child.anchorMin = child.anchorMax = new Vector2(0, 1);
                child.sizeDelta = m_CellSize;
                Vector2 pivot = child.pivot;
                child.anchoredPosition = new Vector2(
                    m_Padding.left + col * step + m_CellSize.x * pivot.x,
                    -(m_Padding.top + row * (m_CellSize.y + m_Spacing.y) + m_CellSize.y * (1 - pivot.y)));
            }
        }
    }
}

// Stand-in for the Unity engine (not rebuilt): ScrollRect moving its content by drags and reporting the normalized position.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        public bool inertia = true;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        // Without the asset's content a blank "Content" child stands in (top-stretched, as the engine's default scroll view has it).
        public RectTransform content
        {
            get
            {
                if (m_Content == null)
                {
                    var go = new GameObject("Content");
                    m_Content = go.AddComponent<RectTransform>();
                    m_Content.SetParent(transform, false);
                    m_Content.anchorMin = new Vector2(0, 1); m_Content.anchorMax = new Vector2(1, 1); m_Content.pivot = new Vector2(0, 1);
                    m_Content.sizeDelta = new Vector2(0, 300); m_Content.anchoredPosition = Vector2.zero;
                }
                return m_Content;
            }
            set => m_Content = value;
        }
        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        // The scroll rect's own rectangle is the view (no separate viewport here).
        RectTransform View => GetComponent<RectTransform>();

        // 0 when the content's left/bottom edge is at the view's, 1 when its right/top edge is; outside 0..1 past the ends.
        public Vector2 normalizedPosition
        {
            get
            {
                var view = View;
                if (view == null) return Vector2.zero;
                Rect v = view.rect, c = content.rect;
                Vector3 p = view.InverseTransformPoint(content.TransformPoint(Vector3.zero));
                float cx = p.x + c.xMin, cy = p.y + c.yMin;
                float x = c.width > v.width ? (v.xMin - cx) / (c.width - v.width) : (v.xMin > cx ? 1 : 0);
                float y = c.height > v.height ? (v.yMin - cy) / (c.height - v.height) : (v.yMin > cy ? 1 : 0);
                return new Vector2(x, y);
            }
        }

        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!isActiveAndEnabled) return;
            if (eventData.delta == Vector2.zero) return;
            content.anchoredPosition += eventData.delta;
            m_OnValueChanged.Invoke(normalizedPosition);
        }
    }
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZenmeNia
{
    /// <summary>
    /// A scroll list: a ScrollRect whose content is a grid of items (TallenorScrollDragButton).
    /// Drags in DragType's direction scroll it; an item can be lifted out to DragRootObj and
    /// inserted back. Items made under the control itself are taken into the grid by InitSize.
    /// </summary>
    public class TallenorScrollControl : MonoBehaviour
    {
        private const float InsertMoveTime = 0.2f;

        [SerializeField]
        private ScrollRect m_ScrollRect;
        [SerializeField]
        private GridLayoutGroup m_GridGroup;
        [SerializeField]
        private GameObject m_DragRootObj;
        [SerializeField]
        private DragMoveType m_DragType = DragMoveType.Vertical;
        public bool Enable_Insert_Action;
        [HideInInspector]
        public bool InDrag;

        private bool m_Bound;
        private Vector3 m_GridStartPos;

        /// <summary>
        /// The direction the list scrolls in.
        /// </summary>
        public DragMoveType DragType
        {
            get { return m_DragType; }
        }

        public ScrollRect ScrollRect
        {
            get { Bind(); return m_ScrollRect; }
        }

        public GridLayoutGroup GridGroup
        {
            get { Bind(); return m_GridGroup; }
        }

        /// <summary>
        /// Where a lifted item goes while it follows the pointer: the given root, else the canvas.
        /// </summary>
        public GameObject DragRootObj
        {
            get
            {
                if (m_DragRootObj == null)
                {
                    Canvas canvas = GetComponentInParent<Canvas>();
                    m_DragRootObj = canvas != null ? canvas.gameObject : transform.root.gameObject;
                }
                return m_DragRootObj;
            }
        }

        private void Awake()
        {
            Bind();
        }

        // Finds the scroll rect and grid when the scene did not set them; the grid is what scrolls.
        private void Bind()
        {
            if (m_Bound)
            {
                return;
            }
            if (m_GridGroup == null)
            {
                m_GridGroup = GetComponent<GridLayoutGroup>() ?? GetComponentInChildren<GridLayoutGroup>(true);
            }
            if (m_GridGroup == null)
            {
                return;
            }
            if (m_ScrollRect == null)
            {
                m_ScrollRect = m_GridGroup.GetComponentInParent<ScrollRect>() ?? GetComponentInChildren<ScrollRect>(true);
            }
            m_Bound = true;
            m_GridStartPos = m_GridGroup.transform.localPosition;
            if (m_ScrollRect != null && m_GridGroup.rectTransform != null)
            {
                m_ScrollRect.content = m_GridGroup.rectTransform;
            }
        }

        public void OnDragStart(PointerEventData eventData)
        {
            if (ScrollRect != null)
            {
                ScrollRect.OnBeginDrag(eventData);
            }
        }

        /// <summary>
        /// Scrolls by the drag's move along DragType only.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            if (ScrollRect == null)
            {
                return;
            }
            Vector2 delta = eventData.delta;
            if (m_DragType == DragMoveType.Horizontal)
            {
                eventData.delta = new Vector2(delta.x, 0);
            }
            else if (m_DragType == DragMoveType.Vertical)
            {
                eventData.delta = new Vector2(0, delta.y);
            }
            ScrollRect.OnDrag(eventData);
            eventData.delta = delta;
        }

        public void OnDragEnd(PointerEventData eventData)
        {
            if (ScrollRect != null)
            {
                ScrollRect.OnEndDrag(eventData);
            }
        }

        /// <summary>
        /// Turns the grid's own layout on or off (off while items are dragged or placed by hand).
        /// </summary>
        public void SetGridEnable(bool enable)
        {
            if (GridGroup != null)
            {
                GridGroup.enabled = enable;
            }
        }

        /// <summary>
        /// Takes the items into the grid, sizes the grid along the scroll direction to hold them,
        /// puts the list back at its start and places each item in its cell.
        /// </summary>
        public void InitSize()
        {
            if (GridGroup == null)
            {
                return;
            }
            Transform grid = GridGroup.transform;
            foreach (Transform item in LooseItems())
            {
                item.SetParent(grid, false);
            }
            RectTransform rect = GridGroup.rectTransform;
            if (rect != null)
            {
                int count = ActiveItems().Count;
                Vector2 cell = GridGroup.cellSize, space = GridGroup.spacing;
                RectOffset pad = GridGroup.padding;
                Vector2 size = rect.rect.size;
                if (m_DragType == DragMoveType.Horizontal)
                {
                    int rows = Lines(size.y - pad.top - pad.bottom, cell.y, space.y);
                    int cols = (count + rows - 1) / rows;
                    size.x = pad.horizontal + (cols > 0 ? cols * cell.x + (cols - 1) * space.x : 0);
                }
                else
                {
                    int cols = Lines(size.x - pad.horizontal, cell.x, space.x);
                    int rows = (count + cols - 1) / cols;
                    size.y = pad.top + pad.bottom + (rows > 0 ? rows * cell.y + (rows - 1) * space.y : 0);
                }
                rect.SetSize(size);
            }
            LeanTween.cancel(grid.gameObject);
            grid.localPosition = m_GridStartPos;
            UpdateGrid(false);
        }

        // How many cells fit in a length, at least one.
        private static int Lines(float length, float cell, float space)
        {
            float step = cell + space;
            return step > 0 ? Mathf.Max(1, Mathf.FloorToInt((length + space + 0.001f) / step)) : 1;
        }

        /// <summary>
        /// Places the grid's active items in their cells in sibling order, sliding them there
        /// when action is set.
        /// </summary>
        public void UpdateGrid(bool action)
        {
            RectTransform rect = GridGroup != null ? GridGroup.rectTransform : null;
            if (rect == null)
            {
                return;
            }
            Vector2 cell = GridGroup.cellSize, space = GridGroup.spacing;
            RectOffset pad = GridGroup.padding;
            int cols = Lines(rect.rect.width - pad.horizontal, cell.x, space.x);
            List<RectTransform> items = ActiveItems();
            for (int i = 0; i < items.Count; i++)
            {
                RectTransform item = items[i];
                Vector3 from = item.localPosition;
                item.anchorMin = item.anchorMax = new Vector2(0, 1);
                item.sizeDelta = cell;
                item.anchoredPosition = new Vector2(pad.left + (i % cols) * (cell.x + space.x) + cell.x * item.pivot.x,
                    -(pad.top + (i / cols) * (cell.y + space.y) + cell.y * (1 - item.pivot.y)));
                Vector3 to = item.localPosition;
                LeanTween.cancel(item.gameObject);
                if (action && from != to)
                {
                    item.localPosition = from;
                    LeanTween.moveLocal(item.gameObject, to, InsertMoveTime);
                }
            }
        }

        /// <summary>
        /// Puts a dragged-out item back into the grid at index, where it is now on screen; the
        /// next UpdateGrid moves it into its cell.
        /// </summary>
        public void Insert(GameObject item, int index)
        {
            if (GridGroup == null || item == null)
            {
                return;
            }
            item.transform.SetParent(GridGroup.transform, true);
            item.transform.SetSiblingIndex(index);
        }

        /// <summary>
        /// Removes every item from the list (hidden at once, destroyed at the end of the frame).
        /// </summary>
        public void Clear()
        {
            List<Transform> items = LooseItems();
            if (GridGroup != null)
            {
                foreach (Transform item in GridGroup.transform)
                {
                    items.Add(item);
                }
            }
            foreach (Transform item in items)
            {
                item.gameObject.SetActive(false);
                Destroy(item.gameObject);
            }
            InDrag = false;
        }

        private List<RectTransform> ActiveItems()
        {
            List<RectTransform> items = new List<RectTransform>();
            foreach (Transform item in GridGroup.transform)
            {
                if (item.gameObject.activeSelf && item is RectTransform)
                {
                    items.Add((RectTransform)item);
                }
            }
            return items;
        }

        // Items made under the control itself rather than in the grid (not the grid, scroll rect or drag root).
        private List<Transform> LooseItems()
        {
            List<Transform> items = new List<Transform>();
            if (GridGroup == null || GridGroup.transform == transform)
            {
                return items;
            }
            foreach (Transform child in transform)
            {
                bool frame = GridGroup.transform.IsChildOf(child)
                    || (m_ScrollRect != null && m_ScrollRect.transform.IsChildOf(child))
                    || (m_DragRootObj != null && m_DragRootObj.transform.IsChildOf(child));
                if (!frame)
                {
                    items.Add(child);
                }
            }
            return items;
        }
    }
}

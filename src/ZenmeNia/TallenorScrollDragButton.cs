using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ZenmeNia
{
    /// <summary>
    /// A button in a scroll list (TallenorScrollControl above it). A drag scrolls the list, unless
    /// moving is enabled and the drag starts in m_DefaultDragType's direction: then the item
    /// itself follows the pointer and, when dropped, goes back to its slot (AutoBack or EnableBack).
    /// The direction is fixed by the first move.
    /// </summary>
    public class TallenorScrollDragButton : TallenorUINormalButton, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private const float MoveBackTime = 0.2f;

        [SerializeField]
        protected bool m_EnableMove;
        [SerializeField]
        protected bool m_EnableSetPos = true;
        [SerializeField]
        protected DragMoveType m_DefaultDragType = DragMoveType.Vertical;
        public bool AutoBack = true;

        protected TallenorScrollControl m_ScrollView;
        protected Transform m_DragTrans;
        protected bool m_InDrag;
        protected int startSiblingIndex;
        protected Vector2 DragStartPos;
        protected DragMoveType CurMoveType = DragMoveType.None;
        private Transform m_StartParent;
        private Vector3 m_StartLocalPos;

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (IsTouchEnabled)
            {
                OnCCDragStart(eventData);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            OnCCDragMove(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            OnCCDragEnd(eventData);
        }

        protected virtual void OnCCDragStart(PointerEventData eventData)
        {
            if (m_DragTrans == null)
            {
                m_DragTrans = transform;
            }
            if (m_ScrollView == null)
            {
                m_ScrollView = GetComponentInParent<TallenorScrollControl>();
            }
            m_InDrag = true;
            CurMoveType = DragMoveType.None;
            DragStartPos = eventData.pressPosition;
            m_StartParent = m_DragTrans.parent;
            m_StartLocalPos = m_DragTrans.localPosition;
            startSiblingIndex = m_DragTrans.GetSiblingIndex();
            if (m_ScrollView != null)
            {
                m_ScrollView.InDrag = true;
            }
        }

        protected virtual void OnCCDragMove(PointerEventData eventData)
        {
            if (!m_InDrag)
            {
                return;
            }
            if (CurMoveType == DragMoveType.None)
            {
                CurMoveType = GetMoveType(DragStartPos, eventData.position);
                if (IsMovingItem)
                {
                    OnButtonPress(false);
                    OnStartDarg();
                }
                else if (m_ScrollView != null)
                {
                    m_ScrollView.OnDragStart(eventData);
                }
            }
            if (IsMovingItem)
            {
                if (m_EnableSetPos)
                {
                    m_DragTrans.position = CCTool.GetScreenToUIWorldPos(eventData.position);
                }
            }
            else if (m_ScrollView != null)
            {
                m_ScrollView.OnDrag(eventData);
            }
        }

        protected virtual void OnCCDragEnd(PointerEventData eventData)
        {
            if (!m_InDrag)
            {
                return;
            }
            if (IsMovingItem)
            {
                if (AutoBack || EnableBack())
                {
                    StartCoroutine(ScrollMoveBack(eventData));
                }
            }
            else if (m_ScrollView != null)
            {
                m_ScrollView.OnDragEnd(eventData);
            }
            InitStatus();
            if (m_ScrollView != null)
            {
                m_ScrollView.InDrag = false;
            }
        }

        private bool IsMovingItem
        {
            get { return m_EnableMove && CurMoveType == m_DefaultDragType; }
        }

        /// <summary>
        /// The main direction of the move from start to pos.
        /// </summary>
        protected DragMoveType GetMoveType(Vector2 start, Vector2 pos)
        {
            Vector2 delta = pos - start;
            return Mathf.Abs(delta.x) >= Mathf.Abs(delta.y) ? DragMoveType.Horizontal : DragMoveType.Vertical;
        }

        /// <summary>
        /// Runs when the item starts to follow the pointer out of the list.
        /// </summary>
        protected virtual void OnStartDarg()
        {
        }

        /// <summary>
        /// Whether a dropped item goes back to its slot when AutoBack is off.
        /// </summary>
        protected virtual bool EnableBack()
        {
            return false;
        }

        protected void InitStatus()
        {
            m_InDrag = false;
            CurMoveType = DragMoveType.None;
        }

        /// <summary>
        /// Slides the item back to its slot, puts it back in its list place, then OnMoveBackFinish.
        /// </summary>
        protected IEnumerator ScrollMoveBack(PointerEventData eventData)
        {
            Transform parent = m_StartParent;
            Vector3 from = m_DragTrans.position;
            Vector3 to = parent != null ? parent.TransformPoint(m_StartLocalPos) : m_StartLocalPos;
            for (float t = 0; t < MoveBackTime; t += Time.deltaTime)
            {
                m_DragTrans.position = Vector3.Lerp(from, to, t / MoveBackTime);
                yield return null;
            }
            m_DragTrans.SetParent(parent);
            m_DragTrans.localPosition = m_StartLocalPos;
            m_DragTrans.SetSiblingIndex(startSiblingIndex);
            OnMoveBackFinish();
        }

        protected virtual void OnMoveBackFinish()
        {
        }
    }
}

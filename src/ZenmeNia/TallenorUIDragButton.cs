using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZenmeNia
{
    /// <summary>
    /// A UI button that the user drags: m_DragTrans follows the pointer from the drag start, and
    /// when the drag ends or is stopped it slides back to where it was at the press, then
    /// OnMoveBackFinish runs. A press without a drag is a click.
    /// </summary>
    public class TallenorUIDragButton : TallenorUINormalButton, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private const float MoveBackTime = 0.2f;

        [SerializeField]
        protected Image MainImage;
        [SerializeField]
        protected Transform m_DragTrans;
        [SerializeField]
        protected TallenorClickAudio clickAudio = new TallenorClickAudio();

        protected bool m_InDrag;
        private Transform m_HomeParent;
        private Vector3 m_HomeLocalPos;

        protected override void Start()
        {
            base.Start();
            if (m_DragTrans == null)
            {
                m_DragTrans = MainImage != null ? MainImage.transform : transform;
            }
        }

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

        /// <summary>
        /// A press (not during a drag) marks the place the dragged object goes back to.
        /// </summary>
        protected override void OnButtonPress(bool press)
        {
            if (press && !m_InDrag)
            {
                m_HomeParent = m_DragTrans.parent;
                m_HomeLocalPos = m_DragTrans.localPosition;
            }
            base.OnButtonPress(press);
        }

        protected virtual void OnCCDragStart(PointerEventData eventData)
        {
            m_InDrag = true;
        }

        protected virtual void OnCCDragMove(PointerEventData eventData)
        {
            if (!m_InDrag)
            {
                return;
            }
            m_DragTrans.position = CCTool.GetScreenToUIWorldPos(eventData.position);
        }

        protected virtual void OnCCDragEnd(PointerEventData eventData)
        {
            StopDrag(eventData);
        }

        /// <summary>
        /// Ends the drag at once: the pointer's drag is let go (no more moves or end reach this
        /// button), and the object goes back.
        /// </summary>
        protected virtual void StopDrag(PointerEventData eventData)
        {
            if (!m_InDrag)
            {
                return;
            }
            m_InDrag = false;
            if (eventData != null)
            {
                eventData.pointerDrag = null;
            }
            if (isActiveAndEnabled)
            {
                StartCoroutine(MoveBack());
            }
        }

        protected void StopDrag()
        {
            StopDrag(null);
        }

        private IEnumerator MoveBack()
        {
            Vector3 from = m_DragTrans.position;
            Vector3 to = m_HomeParent != null ? m_HomeParent.TransformPoint(m_HomeLocalPos) : m_HomeLocalPos;
            for (float t = 0; t < MoveBackTime; t += Time.deltaTime)
            {
                m_DragTrans.position = Vector3.Lerp(from, to, t / MoveBackTime);
                yield return null;
            }
            m_DragTrans.SetParent(m_HomeParent);
            m_DragTrans.localPosition = m_HomeLocalPos;
            OnMoveBackFinish();
        }

        protected virtual void OnMoveBackFinish()
        {
        }
    }

    /// <summary>
    /// The sounds of a button: First on its first use, Second after.
    /// </summary>
    [Serializable]
    public class TallenorClickAudio
    {
        public Game.TallenorAudioID First;
        public Game.TallenorAudioID Second;
        private bool m_Used;

        /// <summary>
        /// True the first time it is read, false after.
        /// </summary>
        public bool FirstUsed
        {
            get
            {
                bool first = !m_Used;
                m_Used = true;
                return first;
            }
        }
    }
}

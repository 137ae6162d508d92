/*
 * Extends a drag button that sits in a scroll list. A drag either scrolls the list, plus any
 * ScrollSnapVertical parent, or lifts the item out and moves it with the pointer. The direction of
 * the first move decides which: the list's DragType scrolls, m_DefaultDragType lifts. At drag end
 * a lifted item either returns or is reinserted at its start index, or the grid is refreshed. Then
 * the state is reset.
 */
using ZenmeNia;
using UnityEngine.EventSystems;

public class TallenorScrollDragButtonOverride : TallenorScrollDragButton {

	protected ScrollSnapVertical m_ScrollSnap;

	protected override void OnCCDragStart (PointerEventData eventData)
	{
		base.OnCCDragStart (eventData);
        // The grid layout is turned off for the drag. OnMoveBackFinish turns it off again after a
        // return.
        m_ScrollView.SetGridEnable(false);
		// The snap component is looked up once and cached for later moves.
		if(m_ScrollSnap == null && GetComponentInParent<ScrollSnapVertical>() != null)
		{
			m_ScrollSnap = GetComponentInParent<ScrollSnapVertical>();
		}
	}

	protected override void OnCCDragMove (PointerEventData eventData)
	{
        if(!m_InDrag)
        {
            return;
        }
		// When moving is disabled, every move only scrolls the list and the snap.
		if (!m_EnableMove && m_ScrollView != null)
		{
			m_ScrollView.OnDrag (eventData);
			if(m_ScrollSnap!=null)
			{
				m_ScrollSnap.OnDrag(eventData);
			}
			return;
		}
		// The first move fixes the direction for the rest of the drag.
		if(CurMoveType == DragMoveType.None)
		{
			CurMoveType = GetMoveType (DragStartPos , eventData.position);
			if (CurMoveType == m_ScrollView.DragType)
			{//判断方向 是否是横向抬头或者竖向抬头，如果是，滚动列表（避免在全显区域滚动）
				// The button press is released before handing the drag to the scroll view.
				OnButtonPress(false);
				if (m_ScrollView != null)
				{
					m_ScrollView.OnDragStart(eventData);
				}
			}
			else if(CurMoveType == m_DefaultDragType)
			{
				// The item is moved to the last sibling position, reparented under the scroll
				// view's drag root, and placed under the pointer.
				m_DragTrans.SetSiblingIndex (1000);
				m_DragTrans.SetParent (m_ScrollView.DragRootObj.transform);
				m_DragTrans.position =  CCTool.GetScreenToUIWorldPos(eventData.position);
				OnStartDarg();
			}
		}
		else if (CurMoveType == m_DefaultDragType) {
			if(m_EnableSetPos)
			{
				m_DragTrans.position = CCTool.GetScreenToUIWorldPos(eventData.position);
			}
		} 
		else
		{
			// A drag in any other direction restores the sibling index and forwards the move to
			// the scroll view and the snap.
			m_DragTrans.SetSiblingIndex (startSiblingIndex);
			if (m_ScrollView != null)
			{
				m_ScrollView.OnDrag(eventData);
			}
			if(m_ScrollSnap!=null)
			{
				m_ScrollSnap.OnDrag(eventData);
			}
		}
	}
	
	protected override void OnCCDragEnd (PointerEventData eventData)
	{
        if(!m_InDrag)
        {
            return;
        }
        m_DragTrans.SetSiblingIndex (startSiblingIndex);
		if (!m_EnableMove && m_ScrollView != null)
		{
			m_ScrollView.OnDragEnd(eventData);
			if(m_ScrollSnap!=null)
			{
				m_ScrollSnap.OnEndDrag(eventData);
			}
		}
		else if (CurMoveType == m_DefaultDragType || CurMoveType == DragMoveType.None)
		{
			// A return is needed when AutoBack or EnableBack holds, or when position setting is
			// off. Without insert it animates back to the start. With insert it goes back at
			// startSiblingIndex.
			if (AutoBack || EnableBack() ||!m_EnableSetPos)
			{
				if(!m_ScrollView.Enable_Insert_Action)
				{
					StartCoroutine (ScrollMoveBack(eventData));
				}
				else
				{
					m_ScrollView.Insert (gameObject , startSiblingIndex);
					m_ScrollView.UpdateGrid(true);
				}
			}
			else
			{
				m_ScrollView.UpdateGrid(true);
			}
		}
		else if (m_ScrollView != null)
		{
			m_ScrollView.OnDragEnd(eventData);
			if(m_ScrollSnap!=null)
			{
				m_ScrollSnap.OnEndDrag(eventData);
			}
		}
		// Resets the drag state and clears the list's in-drag flag on every path that got past the
		// m_InDrag check.
		InitStatus();
		m_ScrollView.InDrag = false;
	}
	protected override void OnMoveBackFinish ()
	{
		base.OnMoveBackFinish ();
		m_ScrollView.SetGridEnable(false);
	}
}

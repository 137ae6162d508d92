// Stand-in for a UI snap-scroll component (outside code, not rebuilt): horizontal snap with MoveToIndex and an onRelease(index) event.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ScrollSnap : ScrollSnapBase
{
    [Serializable] public class ReleaseEvent : UnityEvent<int> { }

    public ReleaseEvent onRelease = new ReleaseEvent();
    protected override int Axis => 0;

    // Glides the content to centre the item at index (clamped to the items there are).
    public void MoveToIndex(int index)
    {
        int count = 0;
        if (Scroll != null) foreach (UnityEngine.Transform item in Scroll.content) if (item.gameObject.activeSelf) count++;
        m_Target = count > 0 ? Math.Clamp(index, 0, count - 1) : -1;
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        if (m_Target >= 0) onRelease.Invoke(m_Target);
    }
}

// Stand-in for a UI snap-scroll component (outside code, not rebuilt): on release the parent ScrollRect's content glides so its nearest item is centred.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class ScrollSnapBase : MonoBehaviour, IDragHandler, IEndDragHandler
{
    const float SnapSpeed = 12f;
    protected abstract int Axis { get; }
    protected int m_Target = -1;
    ScrollRect m_ScrollRect;

    protected ScrollRect Scroll => m_ScrollRect != null ? m_ScrollRect : (m_ScrollRect = GetComponentInParent<ScrollRect>());

    // A drag stops the glide; the ScrollRect moves the content.
    public void OnDrag(PointerEventData eventData) => m_Target = -1;

    public virtual void OnEndDrag(PointerEventData eventData) => m_Target = Nearest();

    // Index of the active content child whose centre is nearest the view's centre along the axis; -1 when empty.
    protected int Nearest()
    {
        var content = Scroll != null ? Scroll.content : null;
        if (content == null) return -1;
        int best = -1, i = 0;
        float bestDist = float.MaxValue;
        foreach (Transform item in content)
        {
            if (!item.gameObject.activeSelf) continue;
            float d = Mathf.Abs(Offset(item));
            if (d < bestDist) { bestDist = d; best = i; }
            i++;
        }
        return best;
    }

    protected Transform Item(int index)
    {
        int i = 0;
        foreach (Transform item in Scroll.content)
            if (item.gameObject.activeSelf && i++ == index) return item;
        return null;
    }

    // How far the content has to move (in its parent's space) to bring the item's centre to the view's centre.
    float Offset(Transform item)
    {
        var content = Scroll.content;
        Transform space = content.parent != null ? content.parent : content;
        Vector3 d = space.InverseTransformPoint(Centre(Scroll.transform)) - space.InverseTransformPoint(Centre(item));
        return d[Axis];
    }

    static Vector3 Centre(Transform t)
    {
        if (!(t is RectTransform rt)) return t.position;
        var c = new Vector3[4];
        rt.GetWorldCorners(c);
        return (c[0] + c[2]) * 0.5f;
    }

    void Update()
    {
        if (m_Target < 0 || Scroll == null) return;
        var item = Item(m_Target);
        if (item == null) { m_Target = -1; return; }
        float off = Offset(item);
        if (Mathf.Abs(off) < 0.5f) m_Target = -1;
        else off *= Mathf.Clamp01(Time.unscaledDeltaTime * SnapSpeed);
        Vector2 p = Scroll.content.anchoredPosition;
        p[Axis] += off;
        Scroll.content.anchoredPosition = p;
    }
}

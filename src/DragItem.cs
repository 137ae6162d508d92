using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Passes a list item's drag on to whoever scrolls the list (the item wheels).
/// </summary>
public class DragItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public readonly Signal<PointerEventData> onBeginDragSignal = new Signal<PointerEventData>();
    public readonly Signal<PointerEventData> onDragSignal = new Signal<PointerEventData>();
    public readonly Signal<PointerEventData> onEndDragSignal = new Signal<PointerEventData>();

    public void OnBeginDrag(PointerEventData eventData)
    {
        onBeginDragSignal.Dispatch(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        onDragSignal.Dispatch(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        onEndDragSignal.Dispatch(eventData);
    }
}

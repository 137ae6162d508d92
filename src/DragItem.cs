/*
 * Relays the event system's drag callbacks for this object to three signals, one per phase,
 * passing the pointer event on unchanged, so listeners subscribe to the phase they need without
 * implementing the handler interfaces.
 */
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Passes an item's drag on to whoever listens: the item wheels, the age wheel.
/// </summary>
public class DragItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Readonly fixes each signal object, while listeners are still added and removed on it.
    /// </summary>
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

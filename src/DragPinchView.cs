/*
 * Turns UI drag and scroll events on this view into injected signals. Drag begin, move and end
 * each dispatch the drag signal with phase 0, 1 or 2 plus the event data, and a scroll dispatches
 * the pinch signal.
 */
using strange.extensions.signal.api;
using strange.extensions.signal.impl;
using UnityEngine;
using TabTale;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

public class DragUISignal : Signal<int, PointerEventData>
{
}

public class PinchUISignal : Signal<PointerEventData>
{
}

public class DragPinchView : GameView, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler

{
    [Inject]
    public DragUISignal dragUISignal { get; set; }

    [Inject]
    public PinchUISignal pinchUISignal { get; set; }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // The phase codes 0, 1 and 2 are the only way listeners can tell begin, move and end
        // apart.
        dragUISignal.Dispatch(0,eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        dragUISignal.Dispatch(1,eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        dragUISignal.Dispatch(2,eventData);
    }

    public void OnScroll(PointerEventData eventData)
    {
        pinchUISignal.Dispatch(eventData);
    }
}

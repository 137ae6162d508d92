using strange.extensions.signal.impl;

namespace ZenmeNia
{
    /// <summary>
    /// A one-finger drag on the screen, passed on with its FingerGestures DragGesture (phase, position, delta).
    /// </summary>
    public class DragGestureSignal : Signal<DragGesture>
    {
    }
}

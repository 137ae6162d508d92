using strange.extensions.signal.impl;

namespace ZenmeNia
{
    /// <summary>
    /// A quick one-finger stroke, passed on with its direction when the finger lifts.
    /// </summary>
    public class SwipeGestureSignal : Signal<SwipeGesture>
    {
    }

    /// <summary>
    /// A drag with two fingers, passed on with their mid point as a DragGesture.
    /// </summary>
    public class TwoFingerDragGestureSignal : Signal<DragGesture>
    {
    }

    /// <summary>
    /// Switches the screen gestures on (true) or off (false).
    /// </summary>
    public class EnableFingerGestureSignal : Signal<bool>
    {
    }

    /// <summary>
    /// A finger touches the screen.
    /// </summary>
    public class DownEventSignal : Signal<FingerDownEvent>
    {
    }

    /// <summary>
    /// A finger leaves the screen.
    /// </summary>
    public class UpEventSignal : Signal<FingerUpEvent>
    {
    }
}

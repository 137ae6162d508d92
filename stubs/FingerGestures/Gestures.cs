// Stand-in for FingerGestures (not rebuilt): the gesture and finger event types that src reads.
using UnityEngine;

public class FingerGestures
{
    public enum SwipeDirection { None, Right, Left, Up, Down, UpperLeftDiagonal, UpperRightDiagonal, LowerRightDiagonal, LowerLeftDiagonal }
}

public enum ContinuousGesturePhase { None, Started, Updated, Ended }

public class Gesture
{
    public Vector2 Position { get; set; }
    public Vector2 StartPosition { get; set; }
}

public class TapGesture : Gesture { }

public class DragGesture : Gesture
{
    public ContinuousGesturePhase Phase { get; set; }
    public Vector2 DeltaMove { get; set; }
}

public class SwipeGesture : Gesture
{
    public FingerGestures.SwipeDirection Direction { get; set; }
}

public class FingerEvent
{
    public Vector2 Position { get; set; }
}

public class FingerDownEvent : FingerEvent { }

public class FingerUpEvent : FingerEvent { }

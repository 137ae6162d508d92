// Stand-in for FingerGestures (not rebuilt): small recognizers that read Input (touches, else the mouse) each frame and raise gestures.
using System;
using UnityEngine;

public abstract class PointerRecognizer : MonoBehaviour
{
    public int RequiredFingerCount = 1;
    public float MoveTolerance = 5f;   // pixels

    protected bool isDown;
    protected Vector2 startPos, lastPos;
    protected float startTime;

    protected virtual void Update()
    {
        Vector2 pos;
        bool pressed = Read(out pos);
        if (pressed && !isDown) { isDown = true; startPos = lastPos = pos; startTime = Time.unscaledTime; Began(pos); }
        else if (pressed) { Moved(pos); lastPos = pos; }
        else if (isDown) { isDown = false; Ended(lastPos); }
    }

    bool Read(out Vector2 pos)
    {
        pos = Vector2.zero;
        if (Input.touchCount > 0)
        {
            if (Input.touchCount < RequiredFingerCount) return false;
            for (int i = 0; i < RequiredFingerCount; i++)
            {
                var t = Input.GetTouch(i);
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) return false;
                pos += t.position;
            }
            pos /= RequiredFingerCount;
            return true;
        }
        if (RequiredFingerCount != 1 || !Input.GetMouseButton(0)) return false;
        pos = Input.mousePosition;
        return true;
    }

    protected virtual void Began(Vector2 pos) { }
    protected virtual void Moved(Vector2 pos) { }
    protected virtual void Ended(Vector2 pos) { }
}

public class FingerDownDetector : PointerRecognizer
{
    public event Action<FingerDownEvent> OnFingerDown;
    protected override void Began(Vector2 pos) { OnFingerDown?.Invoke(new FingerDownEvent { Position = pos }); }
}

public class FingerUpDetector : PointerRecognizer
{
    public event Action<FingerUpEvent> OnFingerUp;
    protected override void Ended(Vector2 pos) { OnFingerUp?.Invoke(new FingerUpEvent { Position = pos }); }
}

public class TapRecognizer : PointerRecognizer
{
    public event Action<TapGesture> OnGesture;
    bool moved;
    protected override void Began(Vector2 pos) { moved = false; }
    protected override void Moved(Vector2 pos) { if ((pos - startPos).magnitude > MoveTolerance * 4f) moved = true; }
    protected override void Ended(Vector2 pos) { if (!moved) OnGesture?.Invoke(new TapGesture { Position = pos, StartPosition = startPos }); }
}

public class DragRecognizer : PointerRecognizer
{
    public event Action<DragGesture> OnGesture;
    bool dragging;

    void Raise(ContinuousGesturePhase phase, Vector2 pos, Vector2 delta)
    {
        OnGesture?.Invoke(new DragGesture { Phase = phase, Position = pos, StartPosition = startPos, DeltaMove = delta });
    }

    protected override void Began(Vector2 pos) { dragging = false; }

    protected override void Moved(Vector2 pos)
    {
        if (!dragging)
        {
            if ((pos - startPos).magnitude <= MoveTolerance) return;
            dragging = true;
            Raise(ContinuousGesturePhase.Started, pos, pos - lastPos);
        }
        else if (pos != lastPos) Raise(ContinuousGesturePhase.Updated, pos, pos - lastPos);
    }

    protected override void Ended(Vector2 pos) { if (dragging) Raise(ContinuousGesturePhase.Ended, pos, Vector2.zero); dragging = false; }
}

public class SwipeRecognizer : PointerRecognizer
{
    public float MinDistance = 50f;    // pixels
    public float MaxDuration = 1f;     // seconds
    public event Action<SwipeGesture> OnGesture;

    static readonly FingerGestures.SwipeDirection[] Sectors =
    {
        FingerGestures.SwipeDirection.Right, FingerGestures.SwipeDirection.UpperRightDiagonal, FingerGestures.SwipeDirection.Up,
        FingerGestures.SwipeDirection.UpperLeftDiagonal, FingerGestures.SwipeDirection.Left, FingerGestures.SwipeDirection.LowerLeftDiagonal,
        FingerGestures.SwipeDirection.Down, FingerGestures.SwipeDirection.LowerRightDiagonal
    };

    protected override void Ended(Vector2 pos)
    {
        var move = pos - startPos;
        if (move.magnitude < MinDistance || Time.unscaledTime - startTime > MaxDuration) return;
        float angle = Mathf.Atan2(move.y, move.x) * Mathf.Rad2Deg;
        int sector = Mathf.RoundToInt((angle < 0 ? angle + 360f : angle) / 45f) % 8;
        OnGesture?.Invoke(new SwipeGesture { Direction = Sectors[sector], Position = pos, StartPosition = startPos });
    }
}

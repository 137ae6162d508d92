/*
 * Reads the pointer each frame and turns it into finger-down, drag, tap, swipe, finger-up and
 * two-finger drag events. Each event is built in Update from the mouse button and position, or
 * from the first two touches when two or more are down. Events go both to the injected signals
 * and, through ToScene, to handlers registered per TallenorGestureType. Tap goes only to handlers,
 * and two-finger drag only to its signal. Within one press the order is finger down, drag Started,
 * drag updates, finger up, then either a tap or drag Ended followed by an optional swipe.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ZenmeNia
{
    /// <summary>
    /// Turns the touches on the screen into gestures. Every touch goes out on the gesture signals
    /// (finger down/up, drag, swipe, two-finger drag) while gestures are switched on
    /// (EnableFingerGestureSignal). The UI comes first: a touch that begins on a UI object is not
    /// handed to the scene's own handlers (EnableGesture, EnabledFingerEvent). Made by TallenorRoot
    /// for the life of the app.
    /// </summary>
    public class TallenorTouchPriorityControl : MonoBehaviour
    {
        /// <summary>
        /// Pixels a finger moves before a press becomes a drag.
        /// </summary>
        public const float DragThreshold = 10f;
        /// <summary>
        /// Pixels and seconds within which a stroke counts as a swipe.
        /// </summary>
        public const float SwipeMinDistance = 50f;
        public const float SwipeMaxDuration = 1f;

        [Inject] public DragGestureSignal dragGestureSignal { get; set; }
        [Inject] public SwipeGestureSignal swipeGestureSignal { get; set; }
        [Inject] public TwoFingerDragGestureSignal twoFingerDragGestureSignal { get; set; }
        [Inject] public EnableFingerGestureSignal enableGestureSignal { get; set; }
        [Inject] public DownEventSignal downEventSignal { get; set; }
        [Inject] public UpEventSignal upEventSignal { get; set; }

        /// <summary>
        /// One combined delegate per gesture type; every handler under a type must be Action of the
        /// same T that ToScene passes for it, or the cast there fails.
        /// </summary>
        private readonly Dictionary<TallenorGestureType, Delegate> m_Handlers = new Dictionary<TallenorGestureType, Delegate>();
        private bool m_Enabled = true;
        private bool m_Touching;
        /// <summary>
        /// Set once at press time and kept for the whole touch, so a drag that leaves the UI still
        /// stays out of the scene handlers.
        /// </summary>
        private bool m_OnUI;
        private float m_StartTime;
        private DragGesture m_Drag;
        private DragGesture m_TwoFingerDrag;

        public void EnableGesture<T>(TallenorGestureType type, Action<T> handler) where T : Gesture
        {
            Add(type, handler);
        }

        public void DisableGesture<T>(TallenorGestureType type, Action<T> handler) where T : Gesture
        {
            Remove(type, handler);
        }

        public void EnabledFingerEvent<T>(TallenorGestureType type, Action<T> handler) where T : FingerEvent
        {
            Add(type, handler);
        }

        public void DisableFingerEvent<T>(TallenorGestureType type, Action<T> handler) where T : FingerEvent
        {
            Remove(type, handler);
        }

        private void Add(TallenorGestureType type, Delegate handler)
        {
            Delegate cur;
            m_Handlers.TryGetValue(type, out cur);
            // TryGetValue leaves cur null for a new type, and combining with null yields the
            // handler itself.
            m_Handlers[type] = Delegate.Combine(cur, handler);
        }

        private void Remove(TallenorGestureType type, Delegate handler)
        {
            Delegate cur;
            if (m_Handlers.TryGetValue(type, out cur))
            {
                // Removing the last handler leaves null in the map, which ToScene treats as having
                // no handlers.
                m_Handlers[type] = Delegate.Remove(cur, handler);
            }
        }

        private void Start()
        {
            enableGestureSignal.AddListener(OnEnableGesture);
        }

        private void OnDestroy()
        {
            if (enableGestureSignal != null)
            {
                enableGestureSignal.RemoveListener(OnEnableGesture);
            }
        }

        private void OnEnableGesture(bool enable)
        {
            // Resetting the state drops any press or two-finger drag in progress without sending
            // its up or Ended event.
            m_Enabled = enable;
            m_Touching = false;
            m_Drag = m_TwoFingerDrag = null;
        }

        /// <summary>
        /// Hands a gesture to the scene's handlers of its type, unless the touch began on the UI.
        /// </summary>
        private void ToScene<T>(TallenorGestureType type, T gesture)
        {
            Delegate handler;
            // Signals have already been sent before this call, so UI presses reach signal
            // listeners but not scene handlers.
            if (!m_OnUI && m_Handlers.TryGetValue(type, out handler) && handler != null)
            {
                ((Action<T>)handler)(gesture);
            }
        }

        private void Update()
        {
            if (!m_Enabled)
            {
                return;
            }
            // While two or more fingers are down the single-pointer logic is skipped completely.
            if (Input.touchCount >= 2)
            {
                UpdateTwoFingers();
                return;
            }
            // On the first frame with fewer than two fingers, the two-finger drag is closed with
            // an Ended event.
            EndTwoFingers();
            Vector2 pos = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                m_Touching = true;
                // Tests whether the pointer is over a UI object only at the press.
                m_OnUI = EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
                m_StartTime = Time.unscaledTime;
                m_Drag = new DragGesture { StartPosition = pos, Position = pos };
                FingerDownEvent down = new FingerDownEvent { Position = pos };
                downEventSignal.Dispatch(down);
                ToScene(TallenorGestureType.FingerDown, down);
            }
            if (!m_Touching)
            {
                return;
            }
            // On the press frame the position was just set to pos, so delta is zero.
            Vector2 delta = pos - m_Drag.Position;
            m_Drag.Position = pos;
            m_Drag.DeltaMove = delta;
            // With a 10 pixel threshold, a press at (100,100) that reaches (106,108) is 10 away
            // and starts the drag.
            if (m_Drag.Phase == ContinuousGesturePhase.None && (pos - m_Drag.StartPosition).magnitude >= DragThreshold)
            {
                m_Drag.Phase = ContinuousGesturePhase.Started;
                SendDrag();
                // The same DragGesture object is sent each time and then changed, so listeners
                // that keep it see later values.
                m_Drag.Phase = ContinuousGesturePhase.Updated;
            }
            else if (m_Drag.Phase == ContinuousGesturePhase.Updated && delta != Vector2.zero)
            {
                SendDrag();
            }
            // Releases are checked after the move, so the last movement goes out as an update
            // before the end.
            if (Input.GetMouseButton(0))
            {
                return;
            }
            m_Touching = false;
            FingerUpEvent up = new FingerUpEvent { Position = pos };
            upEventSignal.Dispatch(up);
            ToScene(TallenorGestureType.FingerUp, up);
            // A press that never passed the threshold ends as a tap, with no drag end and no swipe
            // check.
            if (m_Drag.Phase == ContinuousGesturePhase.None)
            {
                ToScene(TallenorGestureType.Tap, new TapGesture { StartPosition = m_Drag.StartPosition, Position = pos });
                return;
            }
            // DeltaMove is zeroed so the Ended event carries no movement.
            m_Drag.Phase = ContinuousGesturePhase.Ended;
            m_Drag.DeltaMove = Vector2.zero;
            SendDrag();
            Vector2 move = pos - m_Drag.StartPosition;
            // A stroke of (60,0) finished within 0.5 seconds is 60 pixels, at least 50, and
            // becomes a Right swipe; unscaled time keeps slow motion or pause from changing the
            // duration.
            if (move.magnitude >= SwipeMinDistance && Time.unscaledTime - m_StartTime <= SwipeMaxDuration)
            {
                SwipeGesture swipe = new SwipeGesture { StartPosition = m_Drag.StartPosition, Position = pos, Direction = GetSwipeDirection(move) };
                swipeGestureSignal.Dispatch(swipe);
                ToScene(TallenorGestureType.Swipe, swipe);
            }
        }

        private void SendDrag()
        {
            dragGestureSignal.Dispatch(m_Drag);
            ToScene(TallenorGestureType.Drag, m_Drag);
        }

        /// <summary>
        /// The nearest of the eight directions, each 45 degrees wide.
        /// </summary>
        public static FingerGestures.SwipeDirection GetSwipeDirection(Vector2 move)
        {
            float angle = Mathf.Atan2(move.y, move.x) * Mathf.Rad2Deg;
            int sector = Mathf.RoundToInt(angle / 45f);
            // Adding 8 maps negative sectors into 0 to 7: -30 degrees gives sector -1, then 7,
            // LowerRightDiagonal; 100 degrees gives 2, Up; both 180 and -180 give Left.
            switch ((sector + 8) % 8)
            {
                case 0: return FingerGestures.SwipeDirection.Right;
                case 1: return FingerGestures.SwipeDirection.UpperRightDiagonal;
                case 2: return FingerGestures.SwipeDirection.Up;
                case 3: return FingerGestures.SwipeDirection.UpperLeftDiagonal;
                case 4: return FingerGestures.SwipeDirection.Left;
                case 5: return FingerGestures.SwipeDirection.LowerLeftDiagonal;
                case 6: return FingerGestures.SwipeDirection.Down;
                default: return FingerGestures.SwipeDirection.LowerRightDiagonal;
            }
        }

        private void UpdateTwoFingers()
        {
            Vector2 mid = (Input.GetTouch(0).position + Input.GetTouch(1).position) * 0.5f;
            if (m_TwoFingerDrag == null)
            {
                // A single-finger press that turns into two fingers is dropped without a finger-up
                // event.
                m_Touching = false;
                m_TwoFingerDrag = new DragGesture { StartPosition = mid, Position = mid, Phase = ContinuousGesturePhase.Started };
            }
            else
            {
                // The delta is measured between midpoints of the two fingers, so moving one finger
                // 20 pixels moves the drag 10.
                m_TwoFingerDrag.DeltaMove = mid - m_TwoFingerDrag.Position;
                m_TwoFingerDrag.Position = mid;
                m_TwoFingerDrag.Phase = ContinuousGesturePhase.Updated;
            }
            twoFingerDragGestureSignal.Dispatch(m_TwoFingerDrag);
        }

        private void EndTwoFingers()
        {
            if (m_TwoFingerDrag != null)
            {
                m_TwoFingerDrag.Phase = ContinuousGesturePhase.Ended;
                m_TwoFingerDrag.DeltaMove = Vector2.zero;
                twoFingerDragGestureSignal.Dispatch(m_TwoFingerDrag);
                m_TwoFingerDrag = null;
            }
        }
    }
}

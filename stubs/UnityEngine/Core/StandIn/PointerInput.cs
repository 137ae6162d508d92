// Stand-in for the Unity engine (not rebuilt): the input module: one pointer's press, drag and release sent to the EventSystem handlers.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.StandIn
{
    internal static class PointerInput
    {
        static PointerEventData s_Data;

        public static void Reset() => s_Data = null;

        static bool Enabled => EventSystem.current == null || EventSystem.current.isActiveAndEnabled;

        public static bool IsOverUI() => s_Data != null && s_Data.pointerCurrentRaycast.gameObject != null
                                         || Raycast(Input.mousePosition) != null;

        // Topmost live UI object whose Graphic reports a hit at the screen point (Graphic.Raycast checks rect, canvas group, raycaster).
        public static GameObject Raycast(Vector2 screen)
        {
            // The topmost hit is chosen only by hierarchy position, and only UI graphics are hit;
            // Unity's raycasters also sort by canvas sorting order and can hit physics colliders.
            GameObject hit = null;
            foreach (var go in World.LiveObjects())
                if (go.activeInHierarchy && go.transform is RectTransform && HitsGraphic(go, screen) && (hit == null || DrawsAfter(go, hit))) hit = go;
            return hit;
        }

        static bool HitsGraphic(GameObject go, Vector2 screen)
        {
            foreach (var g in go.GetComponents<UI.Graphic>())
                if (g.isActiveAndEnabled && g.Raycast(screen, EventCamera(go))) return true;
            return false;
        }

        // The camera a screen-space-camera or world-space canvas is seen through; null for an overlay canvas.
        static Camera EventCamera(GameObject go)
        {
            var canvas = go.GetComponentInParent<Canvas>();
            // A screen-space-camera canvas with no camera set falls back to the main camera here,
            // while Unity's GraphicRaycaster treats it like an overlay, with no camera.
            return canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera ?? Camera.main : null;
        }

        static List<int> Path(Transform t)
        {
            var l = new List<int>();
            for (; t != null; t = t.parent) l.Insert(0, t.GetSiblingIndex());
            return l;
        }

        static bool DrawsAfter(GameObject a, GameObject b)
        {
            List<int> pa = Path(a.transform), pb = Path(b.transform);
            for (int i = 0; i < Mathf.Min(pa.Count, pb.Count); i++) if (pa[i] != pb[i]) return pa[i] > pb[i];
            return pa.Count > pb.Count;
        }

        // Where the object is on the screen: its rect's centre for UI, else its position through the main camera.
        public static Vector2 ScreenPoint(GameObject go)
        {
            Vector3 w = go.transform.position;
            Camera cam = null;
            if (go.transform is RectTransform rt) { var c = new Vector3[4]; rt.GetWorldCorners(c); w = (c[0] + c[2]) * 0.5f; cam = EventCamera(go); }
            else cam = Camera.main;
            return cam != null ? (Vector2)cam.WorldToScreenPoint(w) : (Vector2)w;
        }

        public static void Press(Vector2 pos, GameObject target)
        {
            var ev = new PointerEventData(EventSystem.current)
            {
                position = pos, pressPosition = pos, eligibleForClick = true, button = PointerEventData.InputButton.Left,
                pointerCurrentRaycast = new RaycastResult { gameObject = target, screenPosition = pos }
            };
            s_Data = ev;
            if (!Enabled || target == null) return;
            ev.pointerPress = ExecuteEvents.ExecuteHierarchy(target, ev, ExecuteEvents.pointerDownHandler)
                              ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            // Unlike Unity's input module, no initializePotentialDrag event goes to the drag
            // handler, and clickCount and clickTime stay unset.
            ev.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(target);
        }

        public static void Move(Vector2 pos, GameObject target)
        {
            var ev = s_Data;
            if (ev == null) return;
            ev.delta = pos - ev.position; ev.position = pos;
            ev.pointerCurrentRaycast = new RaycastResult { gameObject = target, screenPosition = pos };
            if (!Enabled || ev.pointerDrag == null) return;
            if (!ev.dragging && (pos - ev.pressPosition).sqrMagnitude >= Sq(EventSystem.current?.pixelDragThreshold ?? 10))
            {
                ExecuteEvents.Execute(ev.pointerDrag, ev, ExecuteEvents.beginDragHandler);
                ev.dragging = true;
            }
            if (!ev.dragging) return;
            if (ev.pointerPress != ev.pointerDrag && ev.pointerPress != null)
            {
                ExecuteEvents.Execute(ev.pointerPress, ev, ExecuteEvents.pointerUpHandler);
                ev.eligibleForClick = false; ev.pointerPress = null;
            }
            ExecuteEvents.Execute(ev.pointerDrag, ev, ExecuteEvents.dragHandler);
        }
        static float Sq(float v) => v * v;

        public static void Release(Vector2 pos, GameObject target)
        {
            var ev = s_Data;
            if (ev == null) return;
            ev.delta = pos - ev.position; ev.position = pos;
            ev.pointerCurrentRaycast = new RaycastResult { gameObject = target, screenPosition = pos };
            if (Enabled)
            {
                ExecuteEvents.Execute(ev.pointerPress, ev, ExecuteEvents.pointerUpHandler);
                var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
                if (ev.pointerPress != null && ev.pointerPress == clickHandler && ev.eligibleForClick)
                    ExecuteEvents.Execute(ev.pointerPress, ev, ExecuteEvents.pointerClickHandler);
                // No drop event reaches the object under the pointer when a drag ends, while
                // Unity's module sends one there.
                if (ev.pointerDrag != null && ev.dragging) ExecuteEvents.Execute(ev.pointerDrag, ev, ExecuteEvents.endDragHandler);
            }
            ev.eligibleForClick = false; ev.pointerPress = null; ev.dragging = false; ev.pointerDrag = null;
            s_Data = null;
        }
    }
}

// Stand-in for the Unity engine (not rebuilt): EventSystem, UIBehaviour and ExecuteEvents (handler lookup and bubbling).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Gives scenes an event system and delivers pointer and drag events to the enabled components
    /// that handle them, either on one object or on the nearest one found by walking up from a
    /// given object through its parents.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
    }

    // The scene's event system. current stays set while it is disabled, so that the game can switch UI input off and on.
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public int pixelDragThreshold { get; set; } = 10;

        protected override void OnEnable() { if (current == null) current = this; }
        protected override void OnDestroy() { if (current == (object)this) current = null; }

        public bool IsPointerOverGameObject() => StandIn.PointerInput.IsOverUI();
        /// <summary>
        /// The pointer id is ignored here, so every pointer gets the same answer from
        /// StandIn.PointerInput.IsOverUI(), unlike Unity, which answers for the given pointer.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) => StandIn.PointerInput.IsOverUI();
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown((PointerEventData)d);
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp((PointerEventData)d);
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag((PointerEventData)d);
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag((PointerEventData)d);
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag((PointerEventData)d);

        static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
        {
            var l = new List<T>();
            if (go == null || !go.activeInHierarchy) return l;
            foreach (var c in go.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) l.Add(h);
            return l;
        }

        public static bool CanHandle<T>(GameObject go) where T : IEventSystemHandler => Handlers<T>(go).Count > 0;

        // Calls every active handler of T on the target; an exception is logged, as the engine does.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var hs = Handlers<T>(target);
            foreach (var h in hs)
            {
                try { functor(h, eventData); }
                catch (System.Exception e) { Debug.LogException(e); }
            }
            return hs.Count > 0;
        }

        // The first object from root up through its parents that handles T.
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                if (CanHandle<T>(t.gameObject)) return t.gameObject;
            return null;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            var h = GetEventHandler<T>(root);
            if (h != null) Execute(h, eventData, callbackFunction);
            return h;
        }
    }
}

// Stand-in for the Unity engine (not rebuilt): Canvas (a root canvas covers the screen as the engine sizes it), CanvasGroup, GraphicRaycaster.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] Camera m_Camera;
        [SerializeField] float m_PlaneDistance = 100f;

        public RenderMode renderMode { get => m_RenderMode; set { m_RenderMode = value; Drive(); } }
        public Camera worldCamera { get => m_Camera; set { m_Camera = value; Drive(); } }

        void Awake() => Drive();
        void LateUpdate() => Drive();

        // A root screen-space canvas is the size of the screen: at screen pixels for an overlay, in front of its camera
        // and scaled to fill its view for a camera canvas.
        void Drive()
        {
            var rt = transform as RectTransform;
            if (rt == null || m_RenderMode == RenderMode.WorldSpace) return;
            for (var t = transform.parent; t != null; t = t.parent) if (t.GetComponent<Canvas>() != null) return;
            float w = Screen.width, h = Screen.height;
            rt.anchorMin = rt.anchorMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(w, h);
            var cam = m_RenderMode == RenderMode.ScreenSpaceCamera ? m_Camera : null;
            float s = 1f;
            if (cam == null) { rt.position = new Vector3(w / 2, h / 2, 0); rt.rotation = Quaternion.identity; }
            else
            {
                var ct = cam.transform;
                rt.position = ct.position + ct.rotation * Vector3.forward * m_PlaneDistance;
                rt.rotation = ct.rotation;
                s = (cam.orthographic ? 2 * cam.orthographicSize : 2 * m_PlaneDistance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad)) / h;
            }
            Vector3 ps = transform.parent != null ? transform.parent.lossyScale : Vector3.one;
            rt.localScale = new Vector3(ps.x != 0 ? s / ps.x : s, ps.y != 0 ? s / ps.y : s, ps.z != 0 ? s / ps.z : s);
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    // Disabled, it keeps the graphics of its canvas from being hit (see Graphic.Raycast).
    public class GraphicRaycaster : UIBehaviour { }
}

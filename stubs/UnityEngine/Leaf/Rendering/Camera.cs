// Stand-in for the Unity engine (not rebuilt): Camera with real perspective/orthographic projection from its transform and the screen size.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();
        public Camera() { s_All.Add(this); }

        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float depth;
        public Rect rect = new Rect(0, 0, 1, 1);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture;

        // The first enabled camera tagged MainCamera; without one, the enabled camera drawn first (lowest depth),
        // so that an overlay camera (a UI camera of higher depth) is not taken for the scene's.
        public static Camera main
        {
            get
            {
                s_All.RemoveAll(c => c == null);
                Camera any = null;
                foreach (var c in s_All)
                {
                    if (!c.isActiveAndEnabled || !c.gameObject.IsLive) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (any == null || c.depth < any.depth) any = c;
                }
                return any;
            }
        }

        Rect PixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
        }
        public float aspect => PixelRect.height > 0 ? PixelRect.width / PixelRect.height : 1f;

        // Camera space: x right, y up, z forward (the transform's scale is not used, as in the engine).
        Vector3 ToLocal(Vector3 world) => Quaternion.Inverse(transform.rotation) * (world - transform.position);
        Vector3 ToWorld(Vector3 local) => transform.position + transform.rotation * local;
        float HalfHeightAt(float z) => orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = ToLocal(position);
            float hh = HalfHeightAt(l.z), hw = hh * aspect;
            if (hh == 0) return new Vector3(0.5f, 0.5f, l.z);
            return new Vector3(0.5f + 0.5f * l.x / hw, 0.5f + 0.5f * l.y / hh, l.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hh = HalfHeightAt(position.z), hw = hh * aspect;
            return ToWorld(new Vector3((position.x - 0.5f) * 2 * hw, (position.y - 0.5f) * 2 * hh, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect p = PixelRect;
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect p = PixelRect;
            return ViewportToWorldPoint(new Vector3(p.width > 0 ? (position.x - p.x) / p.width : 0.5f, p.height > 0 ? (position.y - p.y) / p.height : 0.5f, position.z));
        }

        // From the near plane through the screen point (parallel to the view for an orthographic camera).
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 o = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 d = orthographic ? transform.rotation * Vector3.forward : o - transform.position;
            return new Ray(o, d);
        }

        // Nothing is drawn: a render only clears the target to the background colour (there is no skybox here either).
        public void Render()
        {
            if (targetTexture != null && (clearFlags == CameraClearFlags.SolidColor || clearFlags == CameraClearFlags.Skybox)) targetTexture.Fill(backgroundColor);
        }
    }
}

// Stand-in for the Unity engine (not rebuilt): Physics raycasts against the colliders that exist, and trigger enter/stay/exit by bounds overlap (no simulation).
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool any = false;
            foreach (var h in RaycastAll(ray, maxDistance, layerMask))
                if (!any || h.distance < hitInfo.distance) { hitInfo = h; any = true; }
            return any;
        }

        // Every enabled collider on an active object in the layer mask that the ray meets within maxDistance.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Collider.s_All.RemoveAll(c => c == null);
            var hits = new List<RaycastHit>();
            var r = new Ray(ray.origin, ray.direction);
            foreach (var c in Collider.s_All.ToArray())
            {
                if (!Live(c) || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Hit(r, maxDistance, out var h)) hits.Add(h);
            }
            return hits.ToArray();
        }
    
        static int s_Frame = -1;
        static Physics() { Player.OnReset += () => { s_Frame = -1; s_Touching.Clear(); }; }
        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        static bool Live(Collider c) => c != null && c.enabled && c.gameObject.IsLive && c.gameObject.activeInHierarchy;

        // Once a frame: a trigger and another collider, one of them with a Rigidbody, touch while their world bounds overlap.
        internal static void StepTriggers()
        {
            if (s_Frame == Time.frameCount) return;
            s_Frame = Time.frameCount;
            Collider.s_All.RemoveAll(c => c == null);
            var live = Collider.s_All.FindAll(Live);
            var bounds = live.ConvertAll(c => c.bounds);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null || ra != null && ra == rb) continue;
                    if (bounds[i].Intersects(bounds[j])) now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            var before = s_Touching;
            s_Touching = now;
            foreach (var p in now) Notify(p, before.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in before) if (!now.Contains(p) && Live(p.Item1) && Live(p.Item2)) Notify(p, "OnTriggerExit");
        }

        static void Notify((Collider a, Collider b) p, string message)
        {
            Send(p.a, p.b, message);
            Send(p.b, p.a, message);
        }

        // To the scripts on the collider's object and on its Rigidbody's object, disabled ones too, as the engine does.
        static void Send(Collider self, Collider other, string message)
        {
            var targets = new List<GameObject> { self.gameObject };
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (var go in targets)
                foreach (var mb in go.GetComponents<MonoBehaviour>())
                    if (mb != null) Messages.Send(mb, message, other);
        }
    }
}

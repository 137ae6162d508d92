// Stand-in for the Unity engine (not rebuilt): 3D colliders (box, sphere, capsule, mesh as its bounds) that rays can hit.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Colliders of each shape test rays in world space, and each one adds itself to a shared list
    /// when it is built so that Physics can scan them. Boxes, mesh bounds and the base collider use
    /// a slab test on their local box, mapped back to world distance. Spheres and the capsule's end
    /// caps use a world-sphere test, and the capsule's side solves a quadratic about its axis.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        // For a mesh collider: where the hit lies across the mesh bounds on their two widest axes (there is no UV data here).
        public Vector2 textureCoord;
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
    }

    // A plain Collider (a placeholder of unknown shape) is an empty box at its transform.
    public class Collider : Component
    {
        internal static readonly List<Collider> s_All = new List<Collider>();
        protected Collider() { s_All.Add(this); }

        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal override bool IsEnabled => enabled;
        void FixedUpdate() => Physics.StepTriggers();

        // A ray in the collider's local space whose parameter t is the world distance along the world ray.
        protected void LocalRay(Ray ray, out Vector3 o, out Vector3 d)
        {
            o = transform.InverseTransformPoint(ray.origin);
            d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
        }

        internal virtual bool Hit(Ray ray, float maxDistance, out RaycastHit hit) => HitBox(ray, maxDistance, LocalBounds, out hit);

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            return enabled && gameObject.activeInHierarchy && Hit(new Ray(ray.origin, ray.direction), maxDistance, out hitInfo);
        }

        // World-space box around the collider.
        public Bounds bounds => WorldBounds(LocalBounds);
        internal virtual Bounds LocalBounds => new Bounds();

        protected Bounds WorldBounds(Bounds local)
        {
            Vector3 c = local.center, e = local.extents;
            var b = new Bounds(transform.TransformPoint(c), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
            return b;
        }

        // Ray against a local axis-aligned box (slab test); fills the hit in world space.
        protected bool HitBox(Ray ray, float maxDistance, Bounds box, out RaycastHit hit)
        {
            hit = default;
            LocalRay(ray, out var o, out var d);
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = -1; float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                float oi = o[i], di = d[i], lo = box.min[i], hi = box.max[i];
                if (Mathf.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return false; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                float s = -1;
                if (t1 > t2) { (t1, t2) = (t2, t1); s = 1; }
                if (t1 > tMin) { tMin = t1; axis = i; sign = s; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            // A ray starting inside the collider does not hit it, as in the engine.
            float t = tMin;
            if (t < 0 || axis < 0 || t > maxDistance) return false;
            Vector3 n = Vector3.zero;
            n[axis] = sign;
            hit = new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = this, normal = (transform.rotation * n).normalized };
            return true;
        }

        // Ray against a world sphere.
        protected bool HitSphere(Ray ray, float maxDistance, Vector3 c, float r, out RaycastHit hit)
        {
            hit = default;
            Vector3 m = ray.origin - c;
            float b = Vector3.Dot(m, ray.direction), cc = Vector3.Dot(m, m) - r * r;
            if (cc <= 0 || b > 0) return false;
            float disc = b * b - cc;
            if (disc < 0) return false;
            float t = -b - Mathf.Sqrt(disc);
            if (t > maxDistance) return false;
            Vector3 p = ray.origin + ray.direction * t;
            hit = new RaycastHit { point = p, distance = t, collider = this, normal = (p - c).normalized };
            return true;
        }

        protected float MaxScale { get { Vector3 s = transform.lossyScale; return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds LocalBounds => new Bounds(center, size);
        internal override bool Hit(Ray ray, float maxDistance, out RaycastHit hit) => HitBox(ray, maxDistance, LocalBounds, out hit);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Bounds LocalBounds => new Bounds(center, Vector3.one * (2 * radius));
        internal override bool Hit(Ray ray, float maxDistance, out RaycastHit hit)
            => HitSphere(ray, maxDistance, transform.TransformPoint(center), radius * MaxScale, out hit);
    }

    // The mesh's triangles are not tested: its bounds stand for it.
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        internal override Bounds LocalBounds => sharedMesh != null ? sharedMesh.bounds : new Bounds();
        internal override bool Hit(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            if (sharedMesh == null || !HitBox(ray, maxDistance, LocalBounds, out hit)) return false;
            Bounds b = LocalBounds;
            Vector3 p = transform.InverseTransformPoint(hit.point), s = b.size;
            int narrow = s.x <= s.y && s.x <= s.z ? 0 : s.y <= s.z ? 1 : 2, u = narrow == 0 ? 1 : 0, v = narrow == 2 ? 1 : 2;
            hit.textureCoord = new Vector2(s[u] > 0 ? (p[u] - b.min[u]) / s[u] : 0, s[v] > 0 ? (p[v] - b.min[v]) / s[v] : 0);
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        Vector3 Axis { get { var a = Vector3.zero; a[direction] = 1; return a; } }
        internal override Bounds LocalBounds { get { var s = Vector3.one * (2 * radius); s[direction] = Mathf.Max(height, 2 * radius); return new Bounds(center, s); } }

        internal override bool Hit(Ray ray, float maxDistance, out RaycastHit hit)
        {
            Vector3 ls = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(ls[(direction + 1) % 3]), Mathf.Abs(ls[(direction + 2) % 3]));
            float half = Mathf.Max(0, height * Mathf.Abs(ls[direction]) * 0.5f - r);
            Vector3 c = transform.TransformPoint(center), ax = (transform.rotation * Axis).normalized;
            Vector3 p1 = c - ax * half, p2 = c + ax * half;
            float along0 = Mathf.Clamp(Vector3.Dot(ray.origin - p1, ax), 0, 2 * half);
            if ((ray.origin - (p1 + ax * along0)).sqrMagnitude <= r * r) { hit = default; return false; }
            bool any = HitSphere(ray, maxDistance, p1, r, out hit);
            if (HitSphere(ray, maxDistance, p2, r, out var h2) && (!any || h2.distance < hit.distance)) { hit = h2; any = true; }
            // The side: solve |(o + t d - p1) x ax| = r, keeping points between the end caps.
            Vector3 m = ray.origin - p1, dn = ray.direction - ax * Vector3.Dot(ray.direction, ax), mn = m - ax * Vector3.Dot(m, ax);
            float a = Vector3.Dot(dn, dn), b = Vector3.Dot(mn, dn), cc = Vector3.Dot(mn, mn) - r * r;
            if (a > 1e-9f && b * b - a * cc >= 0)
            {
                float t = (-b - Mathf.Sqrt(b * b - a * cc)) / a;
                Vector3 p = ray.origin + ray.direction * t;
                float along = Vector3.Dot(p - p1, ax);
                if (t >= 0 && t <= maxDistance && along >= 0 && along <= 2 * half && (!any || t < hit.distance))
                {
                    Vector3 onAxis = p1 + ax * along;
                    hit = new RaycastHit { point = p, distance = t, collider = this, normal = (p - onAxis).normalized };
                    any = true;
                }
            }
            return any;
        }
    }
}

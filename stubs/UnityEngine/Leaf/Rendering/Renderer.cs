// Stand-in for the Unity engine (not rebuilt): renderers holding their materials (instanced on first .material access, as Unity does).
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Renderer : Component
    {
        // Which renderer made each material instance (kept outside the component, so that a copy made by Instantiate
        // shares the instances with the original until it asks for its own, as in the engine).
        static readonly ConditionalWeakTable<Material, Renderer> s_InstanceOwner = new ConditionalWeakTable<Material, Renderer>();
        [SerializeField] Material[] m_Materials;
        public bool enabled = true;
        internal override bool IsEnabled => enabled;

        Material[] Shared => m_Materials ??= new[] { new Material { name = "Default-Material" } };

        public Material sharedMaterial { get => Shared.Length > 0 ? Shared[0] : null; set => m_Materials = new[] { value }; }
        Material[] sharedMaterials { get => (Material[])Shared.Clone(); set => m_Materials = (Material[])value.Clone(); }

        void Instance()
        {
            var src = Shared;
            for (int i = 0; i < src.Length; i++)
                if (src[i] != null && !(s_InstanceOwner.TryGetValue(src[i], out var r) && ReferenceEquals(r, this)))
                {
                    var m = new Material(src[i]) { name = src[i].name.EndsWith(" (Instance)") ? src[i].name : src[i].name + " (Instance)" };
                    s_InstanceOwner.AddOrUpdate(m, this);
                    src[i] = m;
                }
        }

        // Set through material(s), the given materials become this renderer's own.
        void Own() { foreach (var m in Shared) if (m != null) s_InstanceOwner.AddOrUpdate(m, this); }

        public Material material { get { Instance(); return sharedMaterial; } set { sharedMaterial = value; Own(); } }
        public Material[] materials { get { Instance(); return sharedMaterials; } set { sharedMaterials = value; Own(); } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        readonly System.Collections.Generic.Dictionary<int, float> m_Weights = new System.Collections.Generic.Dictionary<int, float>();
        public Mesh sharedMesh;
        public void SetBlendShapeWeight(int index, float value) => m_Weights[index] = value;
        public float GetBlendShapeWeight(int index) => m_Weights.TryGetValue(index, out var v) ? v : 0f;
        // The current pose is the mesh itself here (no skinning): its vertices are copied; a placeholder mesh that has
        // only its bounds keeps them.
        public void BakeMesh(Mesh mesh)
        {
            if (mesh == null) return;
            mesh.vertices = sharedMesh != null ? sharedMesh.vertices : new Vector3[0];
            if (sharedMesh != null && mesh.vertices.Length == 0) mesh.bounds = sharedMesh.bounds;
        }
    }

    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        public Mesh() { }
        public Bounds bounds { get; set; }
        public Vector3[] vertices
        {
            get => (Vector3[])m_Vertices.Clone();
            set { m_Vertices = (Vector3[])value.Clone(); RecalculateBounds(); }
        }
        void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (var v in m_Vertices) b.Encapsulate(v);
            bounds = b;
        }
    }
}

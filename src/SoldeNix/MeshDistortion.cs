/*
 * Deforms a mesh by trilinear interpolation of the offsets of eight control points placed at the
 * corners of the mesh's bounding box. Initialize records the original vertices, makes a copy of
 * the mesh, finds the box, and stores eight weights per vertex taken from its normalized position
 * in the box; it also creates the control points at the corners. UpdateMesh then adds to each
 * original vertex the weighted sum of the corners' displacements and puts the result on the
 * MeshFilter through the copy. Start initializes from the filter's shared mesh only when no
 * OriginalMesh has been assigned.
 */
using UnityEngine;

namespace SoldeNix
{
    /// <summary>
    /// A distortion point that stores Vector3 control data.
    /// </summary>
    [System.Serializable]
    public class DistortionPoint
    {
        /// <summary>
        /// Rest position fixed at construction; displacement is always measured from it.
        /// </summary>
        [SerializeField]
        private Vector3 m_startPoint;
        public Vector3 Position;

        public DistortionPoint(Vector3 startValue)
        {
            m_startPoint = startValue;
            Position = m_startPoint;
        }

        /// <summary>
        /// Zero until Position is moved away from where the point was created.
        /// </summary>
        public Vector3 GetDisplacement()
        {
            return Position - m_startPoint;
        }

        /// <summary>
        /// Resets position to the starting point.
        /// </summary>
        public void Reset()
        {
            Position = m_startPoint;
        }
    }

    /// <summary>
    /// Also runs in the editor, so Start can set up the distortion without entering play mode.
    /// </summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof(MeshFilter))]
    public class MeshDistortion : MonoBehaviour
    {
        /// <summary>
        /// Each point must stay paired with its weight slot in Initialize: ControlPoint1 uses slot
        /// 0 (the min corner), ControlPoint7 uses slot 6 (the max corner), and so on in order.
        /// </summary>
        public DistortionPoint ControlPoint1;
        public DistortionPoint ControlPoint2;
        public DistortionPoint ControlPoint3;
        public DistortionPoint ControlPoint4;
        public DistortionPoint ControlPoint5;
        public DistortionPoint ControlPoint6;
        public DistortionPoint ControlPoint7;
        public DistortionPoint ControlPoint8;

        private MeshFilter m_meshFilter;
        public Mesh OriginalMesh;

        /// <summary>
        /// These start at the extreme float values so the first vertex replaces them. They are not
        /// reset inside Initialize, so a later call keeps any wider box found earlier.
        /// </summary>
        private Vector3 m_min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        private Vector3 m_max = new Vector3(float.MinValue, float.MinValue, float.MinValue);

        /// <summary>
        /// Serialized but hidden, so the copy, the weights and the original vertices are stored
        /// with the component.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        internal Mesh m_distortedMesh;

        /// <summary>
        /// Eight weights per vertex: vertex i uses indices i*8 through i*8+7.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private float[] m_newDisplacementValues;

        [SerializeField]
        [HideInInspector]
        private Vector3[] m_originalVertices;

        public void Start()
        {
            m_meshFilter = GetComponent<MeshFilter>();

            // Setup happens here only when OriginalMesh is unset. Otherwise the serialized weights
            // and copy are used, and m_meshFilter is still fetched for UpdateMesh.
            if (OriginalMesh == null)
            {
                OriginalMesh = m_meshFilter.sharedMesh;

                if (OriginalMesh != null)
                {
                    Initialize(OriginalMesh);
                }
            }
        }

        /// <summary>
        /// Rebuilds the weights and control points, then writes the mesh. All displacements are
        /// zero at that point, so the vertices come out unchanged.
        /// </summary>
        public void Reset()
        {
            if (OriginalMesh != null)
            {
                Initialize(OriginalMesh);
                UpdateMesh(OriginalMesh);
            }
        }

        public void Initialize(Mesh mesh)
        {
            // Unity's Mesh.vertices returns a fresh array. This one holds the undeformed positions
            // that UpdateMesh adds offsets to.
            m_originalVertices = mesh.vertices;
            // The copy is what gets edited and assigned, so the source mesh asset keeps its
            // vertices. An earlier copy is destroyed, as CopyMesh does.
            if (m_distortedMesh != null)
            {
                DestroyImmediate(m_distortedMesh);
            }
            m_distortedMesh = Instantiate(mesh);
            Vector3[] vertices = mesh.vertices;
            m_newDisplacementValues = new float[mesh.vertexCount * 8];

            Vector3[] positions = new Vector3[mesh.vertexCount];
            for (int i = 0; i < mesh.vertexCount; i++)
            {
                Vector3 v = vertices[i];
                for (int j = 0; j < 3; j++)
                {
                    m_min[j] = v[j] < m_min[j] ? v[j] : m_min[j];
                    m_max[j] = v[j] > m_max[j] ? v[j] : m_max[j];
                }
            }

            Vector3 size = m_max - m_min;
            for (int i = 0; i < mesh.vertexCount; i++)
            {
                Vector3 v = vertices[i];
                positions[i] = v;
                // Each coordinate maps into 0..1 within the box. For example, with the box
                // spanning x from -1 to 3 and v.x = 0, the result is (0 - -1) / 4 = 0.25. A flat
                // axis, such as a quad's, maps to 0.
                positions[i] -= m_min;
                positions[i].x /= size.x > 0 ? size.x : 1;
                positions[i].y /= size.y > 0 ? size.y : 1;
                positions[i].z /= size.z > 0 ? size.z : 1;

                // Each weight is the product of the vertex's nearness to one corner on each axis,
                // and the eight weights sum to 1. For example, at (0.25, 0, 1), slot 1 (min x, min
                // y, max z) gets 0.75·1·1 = 0.75, slot 2 (max x, min y, max z) gets 0.25, and
                // every other slot gets 0.
                m_newDisplacementValues[i * 8 + 0] = (1 - positions[i].x) * (1 - positions[i].y) * (1 - positions[i].z);
                m_newDisplacementValues[i * 8 + 1] = (1 - positions[i].x) * (1 - positions[i].y) * positions[i].z;
                m_newDisplacementValues[i * 8 + 2] = positions[i].x * (1 - positions[i].y) * positions[i].z;
                m_newDisplacementValues[i * 8 + 3] = positions[i].x * (1 - positions[i].y) * (1 - positions[i].z);
                m_newDisplacementValues[i * 8 + 4] = (1 - positions[i].x) * positions[i].y * (1 - positions[i].z);
                m_newDisplacementValues[i * 8 + 5] = (1 - positions[i].x) * positions[i].y * positions[i].z;
                m_newDisplacementValues[i * 8 + 6] = positions[i].x * positions[i].y * positions[i].z;
                m_newDisplacementValues[i * 8 + 7] = positions[i].x * positions[i].y * (1 - positions[i].z);
            }

            // Corners match the weight slots: slot 0 is all (1 - p) terms, hence m_min, and slot 6
            // is all p terms, hence m_max. New points also clear every earlier displacement.
            ControlPoint1 = new DistortionPoint(m_min);
            ControlPoint2 = new DistortionPoint(new Vector3(m_min.x, m_min.y, m_max.z));
            ControlPoint3 = new DistortionPoint(new Vector3(m_max.x, m_min.y, m_max.z));
            ControlPoint4 = new DistortionPoint(new Vector3(m_max.x, m_min.y, m_min.z));
            ControlPoint5 = new DistortionPoint(new Vector3(m_min.x, m_max.y, m_min.z));
            ControlPoint6 = new DistortionPoint(new Vector3(m_min.x, m_max.y, m_max.z));
            ControlPoint7 = new DistortionPoint(m_max);
            ControlPoint8 = new DistortionPoint(new Vector3(m_max.x, m_max.y, m_min.z));
        }

        /// <summary>
        /// The mesh argument supplies only the vertex count. Positions come from m_originalVertices
        /// and the weights, so Initialize must have run on a mesh with the same count.
        /// </summary>
        public void UpdateMesh(Mesh mesh)
        {
            Vector3[] vertices = new Vector3[mesh.vertexCount];

            Vector3 displacement1 = ControlPoint1.GetDisplacement();
            Vector3 displacement2 = ControlPoint2.GetDisplacement();
            Vector3 displacement3 = ControlPoint3.GetDisplacement();
            Vector3 displacement4 = ControlPoint4.GetDisplacement();
            Vector3 displacement5 = ControlPoint5.GetDisplacement();
            Vector3 displacement6 = ControlPoint6.GetDisplacement();
            Vector3 displacement7 = ControlPoint7.GetDisplacement();
            Vector3 displacement8 = ControlPoint8.GetDisplacement();

            for (int i = 0; i < mesh.vertexCount; i++)
            {
                // Each axis is the weighted sum of the eight displacements. For example, moving
                // only ControlPoint7 by (0, 2, 0) lifts a vertex at the max corner by 2 and a
                // vertex at the box centre by 2 × 0.125 = 0.25.
                float xvertex = displacement1.x * m_newDisplacementValues[i * 8 + 0] + displacement2.x * m_newDisplacementValues[i * 8 + 1] + displacement3.x * m_newDisplacementValues[i * 8 + 2] + displacement4.x * m_newDisplacementValues[i * 8 + 3] + displacement5.x * m_newDisplacementValues[i * 8 + 4] + displacement6.x * m_newDisplacementValues[i * 8 + 5] + displacement7.x * m_newDisplacementValues[i * 8 + 6] + displacement8.x * m_newDisplacementValues[i * 8 + 7];
                float yvertex = displacement1.y * m_newDisplacementValues[i * 8 + 0] + displacement2.y * m_newDisplacementValues[i * 8 + 1] + displacement3.y * m_newDisplacementValues[i * 8 + 2] + displacement4.y * m_newDisplacementValues[i * 8 + 3] + displacement5.y * m_newDisplacementValues[i * 8 + 4] + displacement6.y * m_newDisplacementValues[i * 8 + 5] + displacement7.y * m_newDisplacementValues[i * 8 + 6] + displacement8.y * m_newDisplacementValues[i * 8 + 7];
                float zvertex = displacement1.z * m_newDisplacementValues[i * 8 + 0] + displacement2.z * m_newDisplacementValues[i * 8 + 1] + displacement3.z * m_newDisplacementValues[i * 8 + 2] + displacement4.z * m_newDisplacementValues[i * 8 + 3] + displacement5.z * m_newDisplacementValues[i * 8 + 4] + displacement6.z * m_newDisplacementValues[i * 8 + 5] + displacement7.z * m_newDisplacementValues[i * 8 + 6] + displacement8.z * m_newDisplacementValues[i * 8 + 7];

                vertices[i] = m_originalVertices[i] + new Vector3(xvertex, yvertex, zvertex);
            }

            // Update the mesh
            m_distortedMesh.vertices = vertices;
            // Positions have changed, so normals are rebuilt to keep the shading in line with the
            // new surface.
            m_distortedMesh.RecalculateNormals();
            m_meshFilter.mesh = m_distortedMesh;
        }

        /// <summary>
        /// Builds a fresh mesh holding the given mesh's vertices, triangles, UVs, normals, colors
        /// and tangents, makes it the distorted mesh, and destroys the copy it replaces.
        /// </summary>
        private Mesh CopyMesh(Mesh mesh)
        {
            // Save off our current mesh so we can delete it later.
            Mesh original = m_distortedMesh;

            m_distortedMesh = new Mesh();
            // Vertices are assigned before triangles because Unity checks triangle indices against
            // the current vertex count.
            m_distortedMesh.vertices = mesh.vertices;
            m_distortedMesh.triangles = mesh.triangles;
            m_distortedMesh.uv = mesh.uv;
            m_distortedMesh.normals = mesh.normals;
            m_distortedMesh.colors = mesh.colors;
            m_distortedMesh.tangents = mesh.tangents;

            DestroyImmediate(original); // be sure to destroy instantiated meshes manually, or else they will stick around permanently

            return m_distortedMesh;
        }
    }
}

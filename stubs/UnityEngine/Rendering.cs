// Stand-in for Unity's Camera, Renderer (MeshRenderer, SpriteRenderer, LineRenderer), MeshFilter, Projector, Gizmos and UnityEngine.Rendering: nothing is drawn, they keep what is set on them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Every camera is orthographic, as the game's are: the screen maps onto a box of
	/// orthographicSize half-height around the camera, as wide as the pixel aspect makes it.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		/// <summary>When set, its size (not the screen's) is the camera's pixel size, as in Unity.</summary>
		public RenderTexture targetTexture { get; set; }

		/// <summary>Nothing is rendered, so no shader is replaced.</summary>
		public void SetReplacementShader(Shader shader, string replacementTag)
		{
		}

		/// <summary>
		/// Pixel (0,0) is the bottom-left corner; position.z is the distance in front of the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float pixelWidth = targetTexture != null ? targetTexture.width : Screen.width;
			float pixelHeight = targetTexture != null ? targetTexture.height : Screen.height;
			float halfHeight = orthographicSize;
			float halfWidth = halfHeight * pixelWidth / pixelHeight;
			Vector3 local = new Vector3((position.x / pixelWidth * 2f - 1f) * halfWidth, (position.y / pixelHeight * 2f - 1f) * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}
	}

	/// <summary>
	/// Reading material or materials gives this renderer its own copy of each shared material the
	/// first time, named "name (Instance)", as Unity does; the shared asset keeps its values.
	/// </summary>
	public class Renderer : Component
	{
		private Material[] m_materials = new Material[0];
		[NonSerialized] private readonly List<Material> m_instances = new List<Material>();

		public int sortingOrder { get; set; }

		public Material material
		{
			get { return Instance(0); }
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_materials.Length; i++)
				{
					Instance(i);
				}
				return (Material[])m_materials.Clone();
			}
		}

		/// <summary>The material as assigned, never copied (what the material setter stores).</summary>
		internal Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set
			{
				if (m_materials.Length == 0)
				{
					m_materials = new Material[1];
				}
				m_materials[0] = value;
			}
		}

		private Material Instance(int index)
		{
			if (index >= m_materials.Length)
			{
				return null;
			}
			Material shared = m_materials[index];
			if (shared == null || m_instances.Contains(shared))
			{
				return shared;
			}
			Material copy = Instantiate(shared);
			copy.name = shared.name + " (Instance)";
			m_materials[index] = copy;
			m_instances.Add(copy);
			return copy;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class LineRenderer : Renderer
	{
		private Vector3[] m_positions = { Vector3.zero, Vector3.forward };

		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;

		public int positionCount
		{
			get { return m_positions.Length; }
			set { Array.Resize(ref m_positions, value); }
		}

		public void SetPosition(int index, Vector3 position)
		{
			m_positions[index] = position;
		}
	}

	/// <summary>
	/// Reading mesh gives the filter its own copy of the shared mesh the first time, as Unity does;
	/// a mesh assigned through mesh is already the filter's own.
	/// </summary>
	public class MeshFilter : Component
	{
		private Mesh m_sharedMesh;
		[NonSerialized] private Mesh m_ownMesh;

		public Mesh sharedMesh
		{
			get { return m_sharedMesh; }
			set { m_sharedMesh = value; }
		}

		public Mesh mesh
		{
			get
			{
				if (m_sharedMesh != null && m_sharedMesh != m_ownMesh)
				{
					m_ownMesh = Instantiate(m_sharedMesh);
					m_ownMesh.name = m_sharedMesh.name + " Instance";
					m_sharedMesh = m_ownMesh;
				}
				return m_sharedMesh;
			}
			set
			{
				m_sharedMesh = value;
				m_ownMesh = value;
			}
		}
	}

	/// <summary>Unity's Projector uses its material as it is, without a copy.</summary>
	public class Projector : Behaviour
	{
		public Material material { get; set; }
	}

	/// <summary>Editor drawing only: nothing to do.</summary>
	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}
	}
}

namespace UnityEngine.Rendering
{
	/// <summary>The game imports this namespace but uses none of its types; this one makes it exist.</summary>
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}

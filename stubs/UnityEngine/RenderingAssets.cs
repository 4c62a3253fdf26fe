// Stand-in for Unity's Shader, Material, Texture, Texture2D, RenderTexture, Sprite, Mesh and Vector4: assets that keep the values set on them; a screenshot is a blank PNG.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> sm_shaders = new Dictionary<string, Shader>();

		static Shader()
		{
			Engine.Reset += () => sm_shaders.Clear();
		}

		private Shader()
		{
		}

		/// <summary>Every shader exists; the same name gives the same shader.</summary>
		public static Shader Find(string name)
		{
			if (!sm_shaders.TryGetValue(name, out Shader shader))
			{
				shader = new Shader { name = name };
				sm_shaders[name] = shader;
			}
			return shader;
		}
	}

	/// <summary>
	/// Keeps the floats, colours and texture offsets set on it by property name. color is
	/// "_Color" (white until set), mainTextureOffset is "_MainTex"'s offset. Instantiate copies all.
	/// </summary>
	public class Material : Object
	{
		private Dictionary<string, float> m_floats = new Dictionary<string, float>();
		private Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		private Dictionary<string, Vector2> m_textureOffsets = new Dictionary<string, Vector2>();

		/// <summary>For Instantiate, which copies the fields.</summary>
		private Material()
		{
		}

		/// <summary>Nothing is rendered, so the shader is not kept.</summary>
		internal Material(Shader shader)
		{
			m_colors["_Color"] = Color.white;
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return m_textureOffsets.TryGetValue("_MainTex", out Vector2 offset) ? offset : Vector2.zero; }
			set { m_textureOffsets["_MainTex"] = value; }
		}

		public void SetFloat(string name, float value)
		{
			m_floats[name] = value;
		}

		public void SetColor(string name, Color value)
		{
			m_colors[name] = value;
		}

		internal float GetFloat(string name)
		{
			return m_floats.TryGetValue(name, out float value) ? value : 0f;
		}

		internal Color GetColor(string name)
		{
			return m_colors.TryGetValue(name, out Color value) ? value : default(Color);
		}
	}

	public class Texture : Object
	{
		private int m_width;
		private int m_height;

		internal Texture(int width, int height)
		{
			m_width = width;
			m_height = height;
		}

		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
	}

	/// <summary>Nothing is rendered, so its pixels stay blank (transparent black).</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : base(width, height)
		{
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public byte[] EncodeToPNG()
		{
			return BigGustave.PngBuilder.Create(width, height, true).Save();
		}
	}

	public class RenderTexture : Texture
	{
		static RenderTexture()
		{
			Engine.Reset += () => active = null;
		}

		internal RenderTexture(int width, int height, int depth) : base(width, height)
		{
		}

		public static RenderTexture active { get; set; }
	}

	public class Sprite : Object
	{
		private Rect m_rect;
		private float m_pixelsPerUnit;
		private Texture2D m_texture;

		private Sprite()
		{
		}

		public Rect rect { get { return m_rect; } }
		public float pixelsPerUnit { get { return m_pixelsPerUnit; } }
		internal Texture2D texture { get { return m_texture; } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { m_texture = texture, m_rect = rect, m_pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : string.Empty };
		}
	}

	/// <summary>Arrays go in and out as copies, as in Unity.</summary>
	public class Mesh : Object
	{
		private Vector3[] m_vertices = new Vector3[0];
		private int[] m_triangles = new int[0];
		private Vector2[] m_uv = new Vector2[0];
		private Vector3[] m_normals = new Vector3[0];
		private Color[] m_colors = new Color[0];
		private Vector4[] m_tangents = new Vector4[0];

		public Vector3[] vertices { get { return Copy(m_vertices); } set { m_vertices = Copy(value); } }
		public int[] triangles { get { return Copy(m_triangles); } set { m_triangles = Copy(value); } }
		public Vector2[] uv { get { return Copy(m_uv); } set { m_uv = Copy(value); } }
		public Vector3[] normals { get { return Copy(m_normals); } set { m_normals = Copy(value); } }
		public Color[] colors { get { return Copy(m_colors); } set { m_colors = Copy(value); } }
		public Vector4[] tangents { get { return Copy(m_tangents); } set { m_tangents = Copy(value); } }
		public int vertexCount { get { return m_vertices.Length; } }

		/// <summary>Each vertex gets the normalised sum of its triangles' area-weighted normals.</summary>
		public void RecalculateNormals()
		{
			Vector3[] normals = new Vector3[m_vertices.Length];
			for (int i = 0; i + 2 < m_triangles.Length; i += 3)
			{
				int a = m_triangles[i], b = m_triangles[i + 1], c = m_triangles[i + 2];
				Vector3 face = Vector3.Cross(m_vertices[b] - m_vertices[a], m_vertices[c] - m_vertices[a]);
				normals[a] += face;
				normals[b] += face;
				normals[c] += face;
			}
			for (int i = 0; i < normals.Length; i++)
			{
				normals[i] = normals[i].normalized;
			}
			m_normals = normals;
		}

		private static T[] Copy<T>(T[] source)
		{
			return source == null ? new T[0] : (T[])source.Clone();
		}
	}

	/// <summary>Only carried through Mesh.tangents.</summary>
	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;
	}
}

// Stand-in for Unity's renderers, materials, shaders and textures: they keep their state (enabled,
// material properties, sprite, line points) and draw nothing. isVisible asks whether an enabled
// camera that renders the layer sees the object's position.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2 }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Renderer : Component
	{
		Material m_Material;
		bool m_Instanced;

		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get { return m_Material; } set { m_Material = value; m_Instanced = false; } }
		public Material material
		{
			get
			{
				if (!m_Instanced && m_Material != null)
				{
					m_Material = new Material(m_Material);
					m_Instanced = true;
				}
				return m_Material;
			}
			set { sharedMaterial = value; }
		}

		public bool isVisible
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy) return false;
				foreach (Camera c in Camera.allCameras)
				{
					if (c.Sees(transform.position, gameObject.layer)) return true;
				}
				return false;
			}
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.identity;
				for (Transform t = transform; t != null; t = t.parent) m = Matrix4x4.TRS(t.localPosition, t.localRotation, t.localScale) * m;
				return m;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.identity;
				for (Transform t = transform; t != null; t = t.parent)
				{
					Vector3 s = t.localScale;
					m = m * Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1f / s.x, 1f / s.y, 1f / s.z))
						* Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(t.localRotation), Vector3.one)
						* Matrix4x4.TRS(-t.localPosition, Quaternion.identity, Vector3.one);
				}
				return m;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[0];
		internal float m_StartWidth = 1f, m_EndWidth = 1f;
		internal Color m_StartColor = Color.white, m_EndColor = Color.white;

		public bool useWorldSpace { get; set; } = true;

		public void SetWidth(float start, float end) { m_StartWidth = start; m_EndWidth = end; }
		public void SetColors(Color start, Color end) { m_StartColor = start; m_EndColor = end; }
		public void SetVertexCount(int count) { Array.Resize(ref m_Positions, count); }
		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub, unlike Unity, which returns null when no
		/// shader of that name is found.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public bool isSupported { get { return SystemInfo.supportsImageEffects; } }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Properties;

		/// <summary>
		/// The shader argument is ignored and the material keeps no shader, unlike Unity, where a
		/// material holds the shader it was made with.
		/// </summary>
		public Material(Shader shader) { m_Properties = new Dictionary<string, object>(); }
		internal Material(Material source)
		{
			m_Properties = new Dictionary<string, object>(source.m_Properties);
			name = source.name;
		}
		internal Material() : this((Shader)null) { }

		public Texture mainTexture { get { return Get<Texture>("_MainTex"); } set { m_Properties["_MainTex"] = value; } }

		T Get<T>(string name)
		{
			object v;
			return m_Properties.TryGetValue(name, out v) && v is T ? (T)v : default(T);
		}
		public float GetFloat(string name) { return Get<float>(name); }
		public void SetFloat(string name, float value) { m_Properties[name] = value; }
		public void SetColor(string name, Color value) { m_Properties[name] = value; }
		public void SetVector(string name, Vector4 value) { m_Properties[name] = value; }
		public void SetTexture(string name, Texture value) { m_Properties[name] = value; }
		public void SetMatrix(string name, Matrix4x4 value) { m_Properties[name] = value; }
	}

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	public class Texture2D : Texture
	{
		internal Texture2D() { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { m_Width = width; m_Height = height; }

		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		/// <summary>
		/// This gives an empty array, and ReadPixels above copies nothing, whereas Unity returns
		/// the texture's pixels encoded as JPEG.
		/// </summary>
		public byte[] EncodeToJPG() { return new byte[0]; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
		{
			return new RenderTexture { m_Width = width, m_Height = height };
		}
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			return GetTemporary(width, height, depthBuffer);
		}
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public class Sprite : Object { }

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Every capability here reads false or zero, unlike Unity, which reports the hardware in
		/// use.
		/// </summary>
		public static bool supportsImageEffects { get { return false; } }
		public static bool supportsRenderTextures { get { return false; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return false; }
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class GUILayout
	{
		public static void Label(string text) { }
	}
}

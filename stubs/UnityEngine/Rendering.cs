// Stands in for the Unity engine: Camera, Renderer, Material, textures, Mesh, TextMesh and ParticleSystem (state only, nothing is drawn).
namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3
	}

	public enum TextAnchor
	{
	}

	// an orthographic camera over the whole screen
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public float farClipPlane { get; set; } = 1000f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// the enabled camera tagged MainCamera
		public static Camera main
		{
			get
			{
				GameObject go = PlayerLoop.FindActive(o => o.m_tag == "MainCamera" && o.camera != null && o.camera.enabled);
				return go == null ? null : go.camera;
			}
		}

		/// <summary>
		/// This stub treats every camera as orthographic and unrotated, unlike Unity, which uses
		/// the camera's own projection and full transform.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unit = orthographicSize / (Screen.height * 0.5f);
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - Screen.width * 0.5f) * unit, p.y + (position.y - Screen.height * 0.5f) * unit, p.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float unit = orthographicSize / (Screen.height * 0.5f);
			Vector3 p = transform.position;
			return new Vector3((position.x - p.x) / unit + Screen.width * 0.5f, (position.y - p.y) / unit + Screen.height * 0.5f, position.z - p.z);
		}
	}

	public class Renderer : Component
	{
		Material m_material;

		public Material material { get { return m_material ?? (m_material = new Material()); } set { m_material = value; } }
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset { get; set; }
		internal readonly System.Collections.Generic.Dictionary<string, Texture> m_textures = new System.Collections.Generic.Dictionary<string, Texture>();

		public void SetTexture(string propertyName, Texture texture) { m_textures[propertyName] = texture; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public Vector2 texelSize { get { return new Vector2(width == 0 ? 0f : 1f / width, height == 0 ? 0f : 1f / height); } }
	}

	public class Texture2D : Texture
	{
		Color[] m_pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			this.width = width;
			this.height = height;
			m_pixels = new Color[width * height];
		}

		public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
		public void SetPixels(Color[] colors) { m_pixels = (Color[])colors.Clone(); }
		public void Apply() { }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public Vector3[] normals { get; set; }
		public Vector2[] uv { get; set; }
		public Color[] colors { get; set; }
		public int[] triangles { get; set; }

		/// <summary>
		/// An empty body: Unity computes the mesh's bounds from its vertices here.
		/// </summary>
		public void RecalculateBounds() { }
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
	}

	public class ParticleSystem : Component
	{
		public float startSize { get; set; } = 1f;

		/// <summary>
		/// Empty here; Unity advances the particles by t seconds.
		/// </summary>
		public void Simulate(float t, bool withChildren, bool restart) { }
	}
}

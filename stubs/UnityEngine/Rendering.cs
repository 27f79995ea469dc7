// Stand-in for the Unity engine's cameras, renderers, meshes, materials, shaders, textures, sprites and GUI: they keep the values set on them and draw nothing; a camera's projections are real math.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4,
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Depth = 1,
		ARGBHalf = 2,
		Default = 7,
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;

		public bool orthographic { get; set; }

		public float orthographicSize { get; set; } = 5f;

		public float nearClipPlane { get; set; } = 0.3f;

		public float farClipPlane { get; set; } = 1000f;

		public int cullingMask { get; set; } = -1;

		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

		public bool useOcclusionCulling { get; set; } = true;

		public RenderTexture targetTexture { get; set; }

		/// <summary>The size in pixels of what the camera renders to: its target texture, else the screen.</summary>
		int pixelWidth
		{
			get { return targetTexture != null ? targetTexture.width : Screen.width; }
		}

		int pixelHeight
		{
			get { return targetTexture != null ? targetTexture.height : Screen.height; }
		}

		float aspect
		{
			get { return pixelHeight == 0 ? 1f : pixelWidth / (float)pixelHeight; }
		}

		/// <summary>Half the height of the view at one unit in front of the camera (or, orthographic, at any depth).</summary>
		float HalfHeight(float depth)
		{
			return orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		/// <summary>x and y from 0 to 1 across the view, z the distance in front of the camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(local.z);
			if (h == 0f)
			{
				return new Vector3(0.5f, 0.5f, local.z);
			}
			return new Vector3(0.5f + local.x / (2f * h * aspect), 0.5f + local.y / (2f * h), local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		/// <summary>The point at the screen position, position.z units in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			float vx = pixelWidth == 0 ? 0.5f : position.x / pixelWidth;
			float vy = pixelHeight == 0 ? 0.5f : position.y / pixelHeight;
			Vector3 local = new Vector3((vx - 0.5f) * 2f * h * aspect, (vy - 0.5f) * 2f * h, position.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>A ray from the near plane through the screen position.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(near, far - near);
		}
	}

	public class Shader : Object
	{
		Shader()
		{
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		internal Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			m_Properties = new Dictionary<string, object>(source.m_Properties);
		}

		public Shader shader { get; set; }

		public int renderQueue { get; set; } = -1;

		public Color color
		{
			get { return Get("_Color", Color.white); }
			set { SetColor("_Color", value); }
		}

		public Vector2 mainTextureScale
		{
			get { return Get("_MainTex_Scale", Vector2.one); }
			set { m_Properties["_MainTex_Scale"] = value; }
		}

		public Vector2 mainTextureOffset
		{
			get { return Get("_MainTex_Offset", Vector2.zero); }
			set { m_Properties["_MainTex_Offset"] = value; }
		}

		public void CopyPropertiesFromMaterial(Material mat)
		{
			foreach (KeyValuePair<string, object> p in mat.m_Properties)
			{
				m_Properties[p.Key] = p.Value;
			}
		}

		T Get<T>(string name, T fallback)
		{
			object value;
			return m_Properties.TryGetValue(name, out value) && value is T ? (T)value : fallback;
		}

		public void SetColor(string name, Color value)
		{
			m_Properties[name] = value;
		}
	}

	public class Texture : Object
	{
		protected Texture()
		{
		}

		public virtual int width { get; set; }

		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>A blank texture of the image's size (read from a PNG's header; other images give 0 by 0).</summary>
		internal static Texture2D FromImage(byte[] data)
		{
			bool png = data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G';
			return new Texture2D(png ? ReadInt(data, 16) : 0, png ? ReadInt(data, 20) : 0);
		}

		static int ReadInt(byte[] data, int at)
		{
			return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
		}
	}

	public class RenderTexture : Texture
	{
		RenderTexture()
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
		}
	}

	public sealed class Sprite : Object
	{
		Sprite()
		{
		}

		internal static Sprite FromImage(byte[] data)
		{
			Texture2D texture = Texture2D.FromImage(data);
			return new Sprite { rect = new Rect(0f, 0f, texture.width, texture.height) };
		}

		public Rect rect { get; private set; }
	}

	public class Renderer : Component
	{
		Material m_SharedMaterial;
		bool m_Instanced;

		public bool enabled { get; set; } = true;

		public string sortingLayerName { get; set; } = "Default";

		public int sortingOrder { get; set; }

		public Material sharedMaterial
		{
			get { return m_SharedMaterial; }
			set
			{
				m_SharedMaterial = value;
				m_Instanced = false;
			}
		}

		/// <summary>As in Unity, the first read makes a copy of the shared material that belongs to this renderer alone.</summary>
		public Material material
		{
			get
			{
				if (!m_Instanced)
				{
					m_SharedMaterial = m_SharedMaterial != null ? new Material(m_SharedMaterial) { name = m_SharedMaterial.name + " (Instance)" } : new Material();
					m_Instanced = true;
				}
				return m_SharedMaterial;
			}
			set
			{
				m_SharedMaterial = value;
				m_Instanced = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[0];

		public void SetVertexCount(int count)
		{
			Array.Resize(ref m_Positions, count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			m_Positions[index] = position;
		}
	}

	public class TrailRenderer : Renderer
	{
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;

		/// <summary>No mesh asset ships: the filter's own mesh starts empty.</summary>
		public Mesh mesh
		{
			get { return m_Mesh ?? (m_Mesh = new Mesh()); }
		}
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];

		public Vector2[] uv { get; set; } = new Vector2[0];
	}

	public static class ColorUtility
	{
		/// <summary>Reads #RGB, #RRGGBB, #RGBA, #RRGGBBAA or a few colour names.</summary>
		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			color = new Color(0f, 0f, 0f, 1f);
			if (string.IsNullOrEmpty(htmlString))
			{
				return false;
			}
			switch (htmlString.ToLowerInvariant())
			{
				case "white": color = Color.white; return true;
				case "black": color = Color.black; return true;
				case "red": color = Color.red; return true;
				case "green": color = Color.green; return true;
				case "blue": color = Color.blue; return true;
			}
			if (htmlString[0] != '#')
			{
				return false;
			}
			string hex = htmlString.Substring(1);
			if (hex.Length == 3 || hex.Length == 4)
			{
				string wide = string.Empty;
				foreach (char c in hex)
				{
					wide += new string(c, 2);
				}
				hex = wide;
			}
			uint value;
			if (hex.Length != 6 && hex.Length != 8 || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
			{
				return false;
			}
			if (hex.Length == 6)
			{
				value = value << 8 | 0xFF;
			}
			color = new Color32((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
			return true;
		}

		public static string ToHtmlStringRGBA(Color color)
		{
			Color32 c = color;
			return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a);
		}
	}

	public static class GUI
	{
		/// <summary>The text of the button the host has clicked (EngineHost.ClickGUIButton), until a button of that text is drawn.</summary>
		internal static string s_Clicked;

		/// <summary>Nothing is drawn; the button is pressed once when the host has clicked a button of its text.</summary>
		public static bool Button(Rect position, string text)
		{
			if (s_Clicked != text)
			{
				return false;
			}
			s_Clicked = null;
			return true;
		}
	}
}

// Stand-in for the Unity engine: materials, shaders, textures and sprites (values only, nothing drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		internal Renderer owner;

		public Shader shader;
		public int renderQueue = 2000;

		Material() : this((Shader)null)
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader == null ? "" : shader.name;
		}

		public Material(Material source)
		{
			shader = source.shader;
			renderQueue = source.renderQueue;
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		public void SetTextureOffset(string property, Vector2 offset)
		{
			offsets[property] = offset;
		}

		public Vector2 GetTextureOffset(string property)
		{
			Vector2 v;
			return offsets.TryGetValue(property, out v) ? v : new Vector2(0f, 0f);
		}

		public void SetColor(string property, Color value)
		{
			colors[property] = value;
		}

		public Color GetColor(string property)
		{
			Color c;
			return colors.TryGetValue(property, out c) ? c : new Color(1f, 1f, 1f, 1f);
		}

		public void SetFloat(string property, float value)
		{
			floats[property] = value;
		}

		public float GetFloat(string property)
		{
			float f;
			return floats.TryGetValue(property, out f) ? f : 0f;
		}

		public void SetTexture(string property, Texture value)
		{
			textures[property] = value;
		}

		public Texture GetTexture(string property)
		{
			Texture t;
			return textures.TryGetValue(property, out t) ? t : null;
		}
	}

	public sealed class Shader : Object
	{
		/// <summary>
		/// This does nothing, whereas Unity compiles every loaded shader up front.
		/// </summary>
		public static void WarmupAllShaders()
		{
		}
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D() : this(1, 1)
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public sealed class Sprite : Object
	{
	}
}

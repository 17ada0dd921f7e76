// Stand-in for the Unity engine: lights, flares, projectors, render and quality settings, text meshes, fonts (values only).
namespace UnityEngine
{
	public enum LightShadows
	{
		None,
		Hard,
		Soft
	}

	public sealed class Light : Behaviour
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
		public float intensity = 1f;
		public LightShadows shadows;
	}

	public sealed class LensFlare : Behaviour
	{
		public float brightness = 1f;
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public sealed class Projector : Behaviour
	{
		public int ignoreLayers;
	}

	public sealed class RenderSettings : Object
	{
		public static bool fog;
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public sealed class QualitySettings : Object
	{
		static int level = 3;

		public static float shadowDistance = 150f;

		public static int GetQualityLevel()
		{
			return level;
		}

		/// <summary>
		/// The applyExpensiveChanges flag is ignored here; in Unity it decides whether costly
		/// settings such as anti-aliasing change at once.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = index;
		}
	}

	public sealed class TextMesh : Component
	{
		public string text = "";
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public sealed class Font : Object
	{
	}
}

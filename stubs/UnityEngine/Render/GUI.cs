// Stand-in for the Unity engine: immediate-mode GUI and gizmos (they draw nothing; buttons are never pressed).
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor = new Color(0f, 0f, 0f, 1f);
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public sealed class GUILayer : Behaviour
	{
	}

	public sealed class GUILayoutOption
	{
	}

	public class GUI
	{
		public static Color color = new Color(1f, 1f, 1f, 1f);

		public static void Label(Rect position, string text)
		{
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}
	}

	public class GUILayout
	{
		static readonly GUILayoutOption option = new GUILayoutOption();

		/// <summary>
		/// The width is dropped and every call returns the same shared option, whereas Unity builds
		/// an option that carries the width.
		/// </summary>
		public static GUILayoutOption Width(float width)
		{
			return option;
		}

		public static GUILayoutOption Height(float height)
		{
			return option;
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return false;
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
		}

		public static void BeginArea(Rect screenRect)
		{
		}

		public static void EndArea()
		{
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
		}

		public static void EndHorizontal()
		{
		}

		public static void BeginVertical(string style, params GUILayoutOption[] options)
		{
		}

		public static void EndVertical()
		{
		}

		/// <summary>
		/// This returns the given position unchanged, whereas Unity returns the position after any
		/// scrolling the user did.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}
	}

	public sealed class Gizmos
	{
		public static Color color = new Color(1f, 1f, 1f, 1f);

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}
	}
}

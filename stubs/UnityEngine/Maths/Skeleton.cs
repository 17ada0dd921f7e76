// Stand-in for the Unity engine: temporary skeleton of the maths types, replaced by the maths files.
namespace UnityEngine
{
	public struct Vector2 { }
	public struct Vector3 { }
	public struct Vector4 { }
	public struct Quaternion { }
	public struct Color { }
	public struct Rect { }
	public static class Mathf { }
}

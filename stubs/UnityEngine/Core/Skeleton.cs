// Stand-in for the Unity engine: temporary skeleton of the core types, replaced by the core files.
namespace UnityEngine
{
	public class Object { }
	public class Component : Object { }
	public class Behaviour : Component { }
	public class MonoBehaviour : Behaviour { }
	public sealed class GameObject : Object { }
	public class Transform : Component { }
}

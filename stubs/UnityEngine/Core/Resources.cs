// Stand-in for the Unity engine: Resources (what the host registered under a path, else a blank placeholder).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Every load asks the host synchronously, so LoadAsync and UnloadUnusedAssets come back
	/// already done, unlike Unity's; UnloadAsset does nothing.
	/// </summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			return Host.LoadResource(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			return Host.LoadResource(path, systemTypeInstance);
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Host.LoadResource(path, typeof(T));
		}

		public static ResourceRequest LoadAsync(string path)
		{
			return LoadAsync(path, typeof(Object));
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest request = new ResourceRequest();
			request.m_Asset = Host.LoadResource(path, type);
			request.m_Done = true;
			return request;
		}

		public static Object GetBuiltinResource(Type type, string path)
		{
			return Host.LoadResource(path, type);
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.m_Done = true;
			return op;
		}

		public static void UnloadAsset(Object assetToUnload) { }
	}
}

// Stand-in for the Unity engine: the host side (not Unity API): object registry, frame loop, scenes, prefabs and settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		// Settings read by Application, Debug and the loop.
		public static float frameTime = 0.02f;
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static bool IsEditor;
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage Language = SystemLanguage.English;
		public static string Version = "1.0";
		public static string BundleIdentifier = "com.game.program";
		/// <summary>
		/// A per-process folder under the system temp directory, unlike Unity's persistentDataPath,
		/// which stays the same from one run of the app to the next.
		/// </summary>
		public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "program-data-" + Environment.ProcessId);
		public static bool LogToConsole = true;
		public static readonly List<string> OpenedUrls = new List<string>();
		public static readonly Dictionary<int, string> LayerNames = new Dictionary<int, string>();

		internal static readonly List<string> s_SceneNames = new List<string>();
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Object> s_Prefabs = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static GameObject[] s_ObjectArray;
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static MonoBehaviour[] s_BehaviourArray;
		static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly Dictionary<Type, MethodInfo[]> s_FrameMethods = new Dictionary<Type, MethodInfo[]>();
		static readonly string[] s_FrameNames = { "Start", "FixedUpdate", "Update", "LateUpdate", "OnGUI" };
		internal static string s_PendingLevel;
		static AsyncOperation s_PendingOp;
		static bool s_InFrame;
		static bool s_QuitSent;

		sealed class InvokeEntry
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double due;
			internal float rate;
			internal bool cancelled;
		}

		public static bool QuitRequested
		{
			get { return Application.s_Quit; }
		}

		public static void Reset()
		{
			foreach (GameObject go in LiveObjects())
			{
				if (go.transform.m_Parent == null)
					DestroyNow(go);
			}
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_ObjectArray = null;
			s_BehaviourArray = null;
			s_Destroys.Clear();
			s_Invokes.Clear();
			s_Prefabs.Clear();
			s_Placeholders.Clear();
			s_Scenes.Clear();
			s_SceneNames.Clear();
			OpenedUrls.Clear();
			Scheduler.Reset();
			Time.Reset();
			Application.ResetLog();
			Application.s_Quit = false;
			Application.s_LevelName = "";
			Application.s_Level = 0;
			s_PendingLevel = null;
			s_PendingOp = null;
			s_InFrame = false;
			s_QuitSent = false;
			Physics.ResetState();
			PhotonNetwork.HostReset();
			Random.seed = 0;
		}

		public static void RegisterPrefab(string path, Object prefab)
		{
			s_Prefabs[path] = prefab;
			GameObject go = prefab as GameObject;
			if (go != null && !go.m_IsAsset)
			{
				go.transform.SetParent(null, true);
				go.m_IsAsset = true;
				go.RefreshActive();
			}
		}

		// A blank prefab registered under path: its components get no Awake until it is instantiated.
		public static GameObject NewPrefab(string path)
		{
			GameObject go = new GameObject(Path.GetFileName(path));
			RegisterPrefab(path, go);
			return go;
		}

		public static void RegisterScene(string name, Action build)
		{
			if (!s_SceneNames.Contains(name))
				s_SceneNames.Add(name);
			s_Scenes[name] = build;
		}

		public static void Run(float seconds)
		{
			double end = Time.s_UnscaledTime + seconds - 1e-5;
			while (Time.s_UnscaledTime < end && !Application.s_Quit)
				Step();
		}

		public static void Step()
		{
			s_InFrame = true;
			// Each frame advances by the fixed frameTime, 0.02 s by default, unlike Unity, where a
			// frame's length follows the real clock.
			float dt = frameTime * Time.timeScale;
			Time.s_FrameCount++;
			Time.s_UnscaledDeltaTime = frameTime;
			Time.s_UnscaledTime += Exact(frameTime);
			Time.s_Time += Exact(dt);
			Time.s_SmoothDeltaTime = Time.s_FrameCount == 1 ? dt : Time.s_SmoothDeltaTime * 0.8f + dt * 0.2f;
			RunStarts();
			double now = Time.s_Time;
			float step = Time.fixedDeltaTime;
			Time.s_DeltaTime = step;
			int guard = 0;
			while (Time.s_FixedTime + Exact(step) <= now + 1e-6)
			{
				// After 50 fixed steps in one frame, the rest of the backlog is dropped by moving
				// fixed time up to the frame time; Unity instead bounds this catch-up with
				// Time.maximumDeltaTime.
				if (++guard > 50)
				{
					Time.s_FixedTime = now;
					break;
				}
				Time.s_FixedTime += Exact(step);
				Time.s_Time = Time.s_FixedTime;
				CallAll(1);
				try
				{
					Physics.Simulate(step);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				Scheduler.Resume(Phase.Fixed);
			}
			Time.s_Time = now;
			Time.s_DeltaTime = dt;
			RunStarts();
			CallAll(2);
			Scheduler.Resume(Phase.Update);
			CallAll(3);
			RunInvokes();
			CallAll(4);
			Scheduler.Resume(Phase.EndOfFrame);
			RunDestroys();
			if (s_PendingLevel != null)
			{
				string level = s_PendingLevel;
				s_PendingLevel = null;
				LoadLevelNow(level, s_PendingOp);
			}
			if (Application.s_Quit && !s_QuitSent)
			{
				s_QuitSent = true;
				foreach (GameObject go in LiveObjects())
					Messages.Send(go, "OnApplicationQuit", null, false, SendMessageOptions.DontRequireReceiver);
			}
			s_InFrame = false;
		}

		// A float setting as the decimal value it was written as, so that time adds up evenly.
		static double Exact(float f)
		{
			return Math.Round((double)f, 6);
		}

		// Registry

		internal static void AddObject(GameObject go)
		{
			s_Objects.Add(go);
			s_ObjectArray = null;
		}

		internal static void AddComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				s_Behaviours.Add(mb);
				s_BehaviourArray = null;
			}
		}

		internal static GameObject[] LiveObjects()
		{
			if (s_ObjectArray == null)
			{
				s_Objects.RemoveAll(go => go.m_Destroyed);
				s_ObjectArray = s_Objects.ToArray();
			}
			return s_ObjectArray;
		}

		static MonoBehaviour[] Behaviours()
		{
			if (s_BehaviourArray == null)
			{
				s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
				s_BehaviourArray = s_Behaviours.ToArray();
			}
			return s_BehaviourArray;
		}

		// Brings a component's enabled state in line with its object and its own flag: Awake at the
		// first activation, then OnEnable/OnDisable (or the engine hooks of built-in components).
		internal static void SyncState(Component c)
		{
			GameObject go = c.m_GameObject;
			if (go == null || c.m_Destroyed)
				return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && go.m_Active && !mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Messages.Frame(mb, "Awake");
				if (c.m_Destroyed)
					return;
			}
			bool want = go.m_Active && !go.m_Destroyed && c.EnabledSelf;
			if (want && !c.m_EngineEnabled)
			{
				c.m_EngineEnabled = true;
				if (mb != null)
					Messages.Frame(mb, "OnEnable");
				else
					Engine(c, 0);
			}
			else if (!want && c.m_EngineEnabled)
			{
				c.m_EngineEnabled = false;
				if (mb != null)
					Messages.Frame(mb, "OnDisable");
				else
					Engine(c, 1);
			}
			if (mb != null && !go.m_Active)
				Scheduler.StopAll(mb);
		}

		static void Engine(Component c, int what)
		{
			try
			{
				if (what == 0)
					c.OnEngineEnable();
				else if (what == 1)
					c.OnEngineDisable();
				else
					c.OnEngineDestroy();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		// Destroying

		internal static void QueueDestroy(Object obj, float t)
		{
			s_Destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + Math.Max(0f, t)));
		}

		static void RunDestroys()
		{
			if (s_Destroys.Count == 0)
				return;
			List<Object> due = new List<Object>();
			for (int i = s_Destroys.Count - 1; i >= 0; i--)
			{
				if (s_Destroys[i].Value <= Time.s_Time + 1e-5)
				{
					due.Add(s_Destroys[i].Key);
					s_Destroys.RemoveAt(i);
				}
			}
			for (int i = due.Count - 1; i >= 0; i--)
				DestroyNow(due[i]);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				Transform t = go.transform;
				if (t.m_Parent != null)
					t.m_Parent.m_Children.Remove(t);
				t.m_Parent = null;
				MarkDying(go);
				go.RefreshActive();
				Kill(go);
			}
			else if (c is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (c != null)
			{
				if (c.m_EngineEnabled)
				{
					c.m_EngineEnabled = false;
					if (c is MonoBehaviour)
						Messages.Frame((MonoBehaviour)c, "OnDisable");
					else
						Engine(c, 1);
				}
				KillComponent(c);
				if (c.m_GameObject != null)
					c.m_GameObject.m_Components.Remove(c);
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		static void MarkDying(GameObject go)
		{
			go.m_Dying = true;
			go.m_ActiveSelf = false;
			foreach (Transform child in go.transform.m_Children)
				MarkDying(child.gameObject);
		}

		static void Kill(GameObject go)
		{
			if (go.m_Destroyed)
				return;
			foreach (Component c in go.m_Components.ToArray())
				KillComponent(c);
			go.m_Destroyed = true;
			s_ObjectArray = null;
			foreach (Transform child in go.transform.m_Children.ToArray())
				Kill(child.gameObject);
		}

		static void KillComponent(Component c)
		{
			if (c.m_Destroyed)
				return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.m_Awoken)
					Messages.Frame(mb, "OnDestroy");
				Scheduler.StopAll(mb);
				CancelInvoke(mb, null);
				s_BehaviourArray = null;
			}
			else
			{
				Engine(c, 2);
			}
			c.m_Destroyed = true;
		}

		// Frame messages

		static MethodInfo[] FrameMethods(Type type)
		{
			MethodInfo[] ms;
			if (!s_FrameMethods.TryGetValue(type, out ms))
			{
				ms = new MethodInfo[s_FrameNames.Length];
				for (int i = 0; i < ms.Length; i++)
					ms[i] = Messages.Plain(type, s_FrameNames[i]);
				s_FrameMethods[type] = ms;
			}
			return ms;
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.m_Started || !mb.m_EngineEnabled || mb.m_Destroyed)
					continue;
				mb.m_Started = true;
				if (FrameMethods(mb.GetType())[0] != null)
					Messages.Frame(mb, "Start");
			}
		}

		static void CallAll(int which)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.m_Started || !mb.m_EngineEnabled || mb.m_Destroyed)
					continue;
				MethodInfo m = FrameMethods(mb.GetType())[which];
				if (m != null)
					Messages.Call(m, mb, null);
			}
		}

		// Invoke

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			if (owner == null)
				return;
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.method = method;
			e.due = Time.s_Time + Math.Max(0f, time);
			e.rate = rate;
			s_Invokes.Add(e);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in s_Invokes)
			{
				if (ReferenceEquals(e.owner, owner) && (method == null || e.method == method))
					e.cancelled = true;
			}
			s_Invokes.RemoveAll(e => e.cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in s_Invokes)
			{
				if (!e.cancelled && ReferenceEquals(e.owner, owner) && (method == null || e.method == method))
					return true;
			}
			return false;
		}

		static void RunInvokes()
		{
			if (s_Invokes.Count == 0)
				return;
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				int count = 0;
				while (!e.cancelled && e.due <= Time.s_Time + 1e-5 && count++ < 100)
				{
					if (e.owner == null)
					{
						e.cancelled = true;
						break;
					}
					if (!e.owner.gameObject.activeInHierarchy)
						break;
					if (e.rate > 0f)
						e.due += e.rate;
					else
						e.cancelled = true;
					MethodInfo m = Messages.Plain(e.owner.GetType(), e.method);
					if (m == null)
					{
						Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
						e.cancelled = true;
						break;
					}
					Messages.Call(m, e.owner, null);
				}
			}
			s_Invokes.RemoveAll(e => e.cancelled);
		}

		// Levels

		internal static string SceneName(int index)
		{
			if (index >= 0 && index < s_SceneNames.Count)
				return s_SceneNames[index];
			Debug.LogError("Level index " + index + " is out of range.");
			return null;
		}

		internal static void RequestLevel(string name, AsyncOperation op)
		{
			if (s_InFrame)
			{
				s_PendingLevel = name;
				s_PendingOp = op;
			}
			else
			{
				LoadLevelNow(name, op);
			}
		}

		static void LoadLevelNow(string name, AsyncOperation op)
		{
			// A name that was never registered is added to the list and loaded as an empty level.
			// Unity refuses to load a scene that is not in the build settings and logs an error.
			if (!s_SceneNames.Contains(name))
				s_SceneNames.Add(name);
			int index = s_SceneNames.IndexOf(name);
			Application.s_LevelName = name;
			Application.s_Level = index;
			foreach (GameObject go in LiveObjects())
			{
				if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_KeepOnLoad && !go.m_IsAsset)
					DestroyNow(go);
			}
			Time.s_LevelLoadTime = Time.s_Time;
			Action build;
			if (s_Scenes.TryGetValue(name, out build) && build != null)
			{
				try
				{
					build();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			if (op != null)
				op.m_Done = true;
			foreach (GameObject go in LiveObjects())
				Messages.Send(go, "OnLevelWasLoaded", index, true, SendMessageOptions.DontRequireReceiver);
		}

		// Resources

		internal static Object LoadResource(string path, Type type)
		{
			Object found;
			if (s_Prefabs.TryGetValue(path, out found))
			{
				if (type.IsInstanceOfType(found))
					return found;
				GameObject go = found as GameObject;
				if (go != null && typeof(Component).IsAssignableFrom(type))
					return go.GetComponent(type);
				return null;
			}
			// A path with no registered prefab gives a new placeholder object, cached by type and
			// path, where Unity's Resources.Load returns null for a missing path. Here only a
			// request for plain Object, or for an abstract type that is not a GameObject or a
			// Component, gets null.
			if (type == typeof(Object))
				return null;
			string key = type.FullName + ":" + path;
			if (s_Placeholders.TryGetValue(key, out found) && found != null)
				return found;
			string name = Path.GetFileName(path);
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = new GameObject(name);
				go.m_IsAsset = true;
				go.RefreshActive();
				found = type == typeof(GameObject) ? (Object)go : go.AddComponent(type);
			}
			else if (!type.IsAbstract)
			{
				found = (Object)Cloner.New(type);
				found.name = name;
			}
			s_Placeholders[key] = found;
			return found;
		}
	}
}

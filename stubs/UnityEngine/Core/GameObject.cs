// Stand-in for the Unity engine: GameObject (components, activation, tags, Find, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_Active;
		internal bool m_KeepOnLoad;
		internal bool m_IsAsset;
		internal bool m_Dying;
		string m_Tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Transform t = new Transform();
			t.m_GameObject = this;
			m_Components.Add(t);
			Host.AddObject(this);
			m_Active = true;
			foreach (Type type in components)
				AddComponent(type);
		}

		// Used by Instantiate: an inactive shell that receives its components before activation.
		internal GameObject(string name, Transform transform)
		{
			this.name = name;
			transform.m_GameObject = this;
			m_Components.Add(transform);
			Host.AddObject(this);
		}

		public Transform transform
		{
			get { return (Transform)m_Components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return m_Tag; }
			// Any tag is accepted here, and null becomes Untagged; Unity rejects a tag that the
			// project does not define.
			set { m_Tag = value ?? "Untagged"; }
		}

		public bool CompareTag(string tag)
		{
			// Plain string equality in this stub; Unity also logs an error when the tag is not
			// defined.
			return m_Tag == tag;
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get { return m_Active && !m_Destroyed; }
		}

		public void SetActive(bool value)
		{
			if (m_Destroyed || m_Dying || m_ActiveSelf == value)
				return;
			m_ActiveSelf = value;
			RefreshActive();
		}

		internal bool ParentActive
		{
			get
			{
				Transform p = transform.m_Parent;
				return p == null ? !m_IsAsset : p.gameObject.m_Active;
			}
		}

		// Brings the cached active state of this object and its children up to date, sending
		// Awake/OnEnable/OnDisable to the components whose state changed.
		internal void RefreshActive()
		{
			if (m_Destroyed)
				return;
			bool now = m_ActiveSelf && ParentActive;
			if (now && !m_Active)
			{
				// As in Unity, the whole hierarchy is active before the first Awake runs, so a
				// parent's Awake reaches its children by message.
				List<GameObject> woke = new List<GameObject>();
				MarkActive(woke);
				foreach (GameObject g in woke)
				{
					if (g.m_Active)
						foreach (Component c in g.m_Components.ToArray())
							Host.SyncState(c);
				}
				return;
			}
			if (now != m_Active)
			{
				m_Active = now;
				foreach (Component c in m_Components.ToArray())
					Host.SyncState(c);
			}
			foreach (Transform child in transform.m_Children.ToArray())
				child.gameObject.RefreshActive();
		}

		void MarkActive(List<GameObject> woke)
		{
			if (m_Destroyed || m_Active || !m_ActiveSelf || !ParentActive)
				return;
			m_Active = true;
			woke.Add(this);
			foreach (Transform child in transform.m_Children.ToArray())
				child.gameObject.MarkActive(woke);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (m_Destroyed)
				return null;
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (t != null && GetComponent(t) == null)
						AddComponent(t);
				}
			}
			if (componentType == typeof(Transform))
				return transform;
			if (componentType == typeof(RectTransform))
			{
				RectTransform rt = transform as RectTransform;
				return rt != null ? rt : transform.BecomeRect();
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			Host.AddComponent(c);
			Host.SyncState(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
			{
				if (c.m_Destroyed)
					continue;
				for (Type t = c.GetType(); t != null; t = t.BaseType)
				{
					if (t.Name == type)
						return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			return Cast<T>(GetComponents(typeof(T)));
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			Collect(type, list);
			return list.ToArray();
		}

		void Collect(Type type, List<Component> list)
		{
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					list.Add(c);
			}
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			Component[] all = GetComponentsInChildren(type, includeInactive);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectDown(type, includeInactive, list);
			return list.ToArray();
		}

		void CollectDown(Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !m_ActiveSelf)
				return;
			Collect(type, list);
			foreach (Transform child in transform.m_Children)
				child.gameObject.CollectDown(type, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T));
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transform; t != null; t = t.m_Parent)
			{
				Component c = t.gameObject.GetComponent(type);
				if (c != null)
					return c;
			}
			return null;
		}

		static T[] Cast<T>(Component[] found)
		{
			T[] result = new T[found.Length];
			for (int i = 0; i < found.Length; i++)
				result[i] = (T)(object)found[i];
			return result;
		}

		public void SendMessage(string methodName)
		{
			Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Messages.Send(this, methodName, null, false, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Messages.Send(this, methodName, value, true, options);
		}

		public void SendMessageUpwards(string methodName)
		{
			Messages.Upwards(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, object value)
		{
			Messages.Upwards(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			Messages.Upwards(this, methodName, null, false, options);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			Messages.Upwards(this, methodName, value, true, options);
		}

		public void BroadcastMessage(string methodName)
		{
			Messages.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			Messages.Broadcast(this, methodName, parameter, true, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			Messages.Broadcast(this, methodName, null, false, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			Messages.Broadcast(this, methodName, parameter, true, options);
		}

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in Host.LiveObjects())
			{
				if (!go.activeInHierarchy || go.name != first)
					continue;
				if (name.StartsWith("/") && go.transform.m_Parent != null)
					continue;
				if (slash < 0)
					return go;
				Transform found = go.transform.Find(path.Substring(slash + 1));
				if (found != null && found.gameObject.activeInHierarchy)
					return found.gameObject;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		/// <summary>
		/// Here and in FindGameObjectsWithTag, a tag that is not defined just finds nothing; Unity
		/// throws for it.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Host.LiveObjects())
			{
				if (go.activeInHierarchy && go.m_Tag == tag)
					return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Host.LiveObjects())
			{
				if (go.activeInHierarchy && go.m_Tag == tag)
					list.Add(go);
			}
			return list.ToArray();
		}
	}
}

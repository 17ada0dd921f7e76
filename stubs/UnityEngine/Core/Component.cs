// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines, Invoke, messages).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		// True while the engine regards the component as enabled (OnEnable sent, OnDisable not yet).
		internal bool m_EngineEnabled;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject == null ? null : m_GameObject.transform; }
		}

		public override string name
		{
			get { return m_GameObject == null ? base.name : m_GameObject.name; }
			set
			{
				if (m_GameObject == null)
					base.name = value;
				else
					m_GameObject.name = value;
			}
		}

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		internal virtual bool EnabledSelf
		{
			get { return true; }
		}

		internal virtual void OnEngineEnable() { }

		internal virtual void OnEngineDisable() { }

		internal virtual void OnEngineDestroy() { }

		public bool CompareTag(string tag)
		{
			return m_GameObject.CompareTag(tag);
		}

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return m_GameObject.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
		public Component GetComponentInParent(Type type) { return m_GameObject.GetComponentInParent(type); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { m_GameObject.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { m_GameObject.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_GameObject.SendMessageUpwards(methodName, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_GameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (m_GameObject != null)
					Host.SyncState(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_EngineEnabled && !m_Destroyed; }
		}

		internal override bool EnabledSelf
		{
			get { return m_Enabled; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Scheduler.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Messages.CallForRoutine(this, methodName, value);
			return routine == null ? null : Scheduler.Start(this, routine, methodName);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Scheduler.Stop(this, routine, null, null);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Scheduler.Stop(this, null, routine, null);
		}

		public void StopCoroutine(string methodName)
		{
			Scheduler.Stop(this, null, null, methodName);
		}

		public void StopAllCoroutines()
		{
			Scheduler.StopAll(this);
		}

		public void Invoke(string methodName, float time)
		{
			Host.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Host.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			Host.CancelInvoke(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Host.CancelInvoke(this, methodName);
		}

		public bool IsInvoking()
		{
			return Host.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return Host.IsInvoking(this, methodName);
		}
	}
}

// Stand-in for the Unity engine: message dispatch by method name (SendMessage, BroadcastMessage, frame messages).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly object[] s_NoArgs = new object[0];

		// Methods of that name with no or one parameter, most derived class first.
		internal static MethodInfo[] Lookup(Type type, string name)
		{
			MethodInfo[] found;
			if (s_Methods.TryGetValue((type, name), out found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
						list.Add(m);
				}
			}
			found = list.ToArray();
			s_Methods[(type, name)] = found;
			return found;
		}

		// The parameterless method of that name, or null (used for Awake, Update, ...).
		internal static MethodInfo Plain(Type type, string name)
		{
			foreach (MethodInfo m in Lookup(type, name))
			{
				if (m.GetParameters().Length == 0)
					return m;
			}
			return null;
		}

		static bool Fits(MethodInfo m, object value, bool hasValue)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0)
				return true;
			if (!hasValue)
				return false;
			Type p = ps[0].ParameterType;
			if (value == null)
				return !p.IsValueType || Nullable.GetUnderlyingType(p) != null;
			return p.IsInstanceOfType(value);
		}

		static MethodInfo Receiver(Type type, string name, object value, bool hasValue)
		{
			MethodInfo[] all = Lookup(type, name);
			MethodInfo plain = null;
			foreach (MethodInfo m in all)
			{
				if (!Fits(m, value, hasValue))
					continue;
				if (m.GetParameters().Length == 1)
					return m;
				if (plain == null)
					plain = m;
			}
			return plain;
		}

		// Calls a game method; an exception is logged as Unity does and the loop goes on.
		internal static object Call(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args ?? s_NoArgs);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		// Sends a frame message (Awake, Start, OnEnable, ...): an IEnumerator result runs as a coroutine.
		internal static void Frame(MonoBehaviour mb, string name)
		{
			MethodInfo m = Plain(mb.GetType(), name);
			if (m == null)
				return;
			IEnumerator routine = Call(m, mb, null) as IEnumerator;
			if (routine != null && !mb.m_Destroyed)
				Scheduler.Start(mb, routine, null);
		}

		static bool Deliver(GameObject go, string name, object value, bool hasValue)
		{
			if (go == null || !go.activeInHierarchy)
				return false;
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed)
					continue;
				MethodInfo m = Receiver(mb.GetType(), name, value, hasValue);
				if (m == null)
					continue;
				any = true;
				object result = Call(m, mb, m.GetParameters().Length == 0 ? null : new object[] { value });
				IEnumerator routine = result as IEnumerator;
				if (routine != null && !mb.m_Destroyed)
					Scheduler.Start(mb, routine, null);
			}
			return any;
		}

		static void Require(bool any, string name, SendMessageOptions options)
		{
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			Require(Deliver(go, name, value, hasValue), name, options);
		}

		internal static void Upwards(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool any = false;
			for (Transform t = go.transform; t != null; t = t.m_Parent)
				any |= Deliver(t.gameObject, name, value, hasValue);
			Require(any, name, options);
		}

		internal static void Broadcast(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			Require(BroadcastTo(go, name, value, hasValue), name, options);
		}

		static bool BroadcastTo(GameObject go, string name, object value, bool hasValue)
		{
			if (!go.activeInHierarchy)
				return false;
			bool any = Deliver(go, name, value, hasValue);
			foreach (Transform child in go.transform.m_Children.ToArray())
				any |= BroadcastTo(child.gameObject, name, value, hasValue);
			return any;
		}

		// StartCoroutine(methodName[, value]): calls the method and returns its IEnumerator.
		internal static IEnumerator CallForRoutine(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Receiver(mb.GetType(), name, value, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			return Call(m, mb, m.GetParameters().Length == 0 ? null : new object[] { value }) as IEnumerator;
		}
	}
}

// Stand-in for the Unity engine: Instantiate (copies a hierarchy, its components and their serialized values).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly object Skip = new object();
		static readonly Assembly s_Engine = typeof(Object).Assembly;

		internal static Object Instantiate(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			if (go == null && original is Component)
				go = ((Component)original).gameObject;
			if (go == null)
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject clone = CloneTree(go, null, map, sources);
			clone.name = go.name + "(Clone)";
			foreach (Component c in sources)
				CopyFields(c, map[c], c.GetType(), map, 0);
			Transform t = clone.transform;
			if (parent != null)
				t.SetParent(parent, false);
			if (place)
			{
				t.position = position;
				t.rotation = rotation;
			}
			else if (parent == null)
			{
				t.position = go.transform.position;
				t.rotation = go.transform.rotation;
			}
			clone.RefreshActive();
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			Transform st = src.transform;
			Transform t = st is RectTransform ? new RectTransform() : new Transform();
			GameObject g = new GameObject(src.name, t);
			g.m_ActiveSelf = src.m_ActiveSelf;
			g.tag = src.tag;
			g.layer = src.layer;
			t.CopyLocal(st);
			if (parent != null)
			{
				t.m_Parent = parent.transform;
				parent.transform.m_Children.Add(t);
			}
			map[src] = g;
			map[st] = t;
			if (st is RectTransform)
				sources.Add(st);
			for (int i = 1; i < src.m_Components.Count; i++)
			{
				Component c = src.m_Components[i];
				if (c.m_Destroyed)
					continue;
				Component cc = (Component)New(c.GetType());
				cc.m_GameObject = g;
				Behaviour b = c as Behaviour;
				if (b != null)
					((Behaviour)cc).m_Enabled = b.m_Enabled;
				g.m_Components.Add(cc);
				Host.AddComponent(cc);
				map[c] = cc;
				sources.Add(c);
			}
			foreach (Transform child in st.m_Children)
				CloneTree(child.gameObject, g, map, sources);
			return g;
		}

		internal static object New(Type t)
		{
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		static bool IsCore(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
		}

		// Engine types keep all their fields (shallow, references into the copied hierarchy remapped);
		// the game's types keep what Unity serializes: public or [SerializeField] fields of serializable types.
		static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(object) && !IsCore(t); t = t.BaseType)
			{
				bool engine = t.Assembly == s_Engine;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsLiteral)
						continue;
					object v = f.GetValue(src);
					if (engine)
					{
						f.SetValue(dst, Shallow(v, map));
						continue;
					}
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						continue;
					if (!Serializable(f.FieldType, 0))
						continue;
					object copy = Copy(v, map, depth);
					if (copy != Skip)
						f.SetValue(dst, copy);
				}
			}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			Object mapped;
			if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped))
				return mapped;
			return v;
		}

		static object Shallow(object v, Dictionary<Object, Object> map)
		{
			if (v == null)
				return null;
			Type vt = v.GetType();
			if (v is Array && typeof(Object).IsAssignableFrom(vt.GetElementType()) && vt.GetArrayRank() == 1)
			{
				Array a = (Array)v;
				Array n = Array.CreateInstance(vt.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(vt.GetGenericArguments()[0]))
			{
				IList n = (IList)Activator.CreateInstance(vt);
				foreach (object e in (IList)v)
					n.Add(Remap(e, map));
				return n;
			}
			return Remap(v, map);
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		// What Unity's serializer would store for a field of this type.
		static bool Serializable(Type t, int depth)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsValueType)
				return !t.IsGenericType || Nullable.GetUnderlyingType(t) == null;
			if (depth > 0 && (t.IsArray || IsList(t)))
				return false;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Serializable(t.GetElementType(), depth + 1);
			if (IsList(t))
				return Serializable(t.GetGenericArguments()[0], depth + 1);
			return SerializableClass(t);
		}

		static bool SerializableClass(Type t)
		{
			if (!t.IsClass || t.IsAbstract || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t) || !t.IsDefined(typeof(SerializableAttribute), false))
				return false;
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
			{
				if (b.Namespace != null && b.Namespace.StartsWith("System"))
					return false;
			}
			return true;
		}

		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null)
				return null;
			if (v is Object)
				return Remap(v, map);
			Type vt = v.GetType();
			if (vt.IsValueType || v is string)
				return v;
			if (depth > 7)
				return Skip;
			Array a = v as Array;
			if (a != null)
			{
				Array n = Array.CreateInstance(vt.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e = Copy(a.GetValue(i), map, depth + 1);
					n.SetValue(e == Skip ? null : e, i);
				}
				return n;
			}
			if (IsList(vt))
			{
				IList n = (IList)Activator.CreateInstance(vt);
				foreach (object e in (IList)v)
				{
					object c = Copy(e, map, depth + 1);
					n.Add(c == Skip ? null : c);
				}
				return n;
			}
			if (!SerializableClass(vt))
				return Skip;
			object copy = New(vt);
			CopyFields(v, copy, vt, map, depth + 1);
			return copy;
		}
	}
}

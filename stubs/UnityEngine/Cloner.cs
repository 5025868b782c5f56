// Stand-in for the Unity engine's serializer as Instantiate and AddComponent use it: serialized fields
// are copied, references into the copied tree point at the copy, and null strings, arrays, lists and
// [Serializable] classes get what the serializer gives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone (Object original, Transform parent, Action<Transform> place = null)
		{
			GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
			if (source == null) return original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = null;
			Engine.Defer(() =>
			{
				bool was = Engine.buildingPrefab;
				Engine.buildingPrefab = false;
				try
				{
					copy = CopyTree(source, map);
					copy.name = source.name + "(Clone)";
					if (parent != null) copy.transform.SetParent(parent, false);
					foreach (var pair in map.ToList()) if (pair.Key is Component c)
						{
							CopyFields(c, (Component)pair.Value, map);
							if (c is MonoBehaviour) FillSerializedNulls(pair.Value);
						}
					// Placed before the copy's Awake, as the engine does.
					if (place != null) place(copy.transform);
				}
				finally { Engine.buildingPrefab = was; }
			});
			return original is Component ? map[original] : copy;
		}

		static GameObject CopyTree (GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			go.tag = source.tag;
			go.activeSelfValue = source.activeSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = go;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject cc = CopyTree(child.gameObject, map);
				cc.transform.parentValue = go.transform;
				go.transform.children.Add(cc.transform);
			}
			foreach (Component nc in go.components) Engine.ComponentAdded(nc);
			return go;
		}

		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map)
		{
			bool script = from is MonoBehaviour;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsNotSerialized || f.Name == "awoken" || f.Name == "started" || f.Name == "children" || f.Name == "parentValue") continue;
					if (script && t != typeof(Behaviour) && !IsSerialized(f)) continue;
					f.SetValue(to, Copy(f.GetValue(from), map, 0));
				}
			}
		}

		static bool IsSerialized (FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			return IsSerializableType(f.FieldType);
		}

		static bool IsSerializableType (Type t)
		{
			if (t.IsArray) return IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
			// Any [Serializable] type counts here, Dictionary included, while Unity's serializer
			// skips dictionaries.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
			return t.IsSerializable;
		}

		static object Copy (object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v is Delegate || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			if (v is Array a)
			{
				var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) nl.Add(Copy(e, map, depth + 1));
				return nl;
			}
			// Nested objects deeper than 7 levels keep the original reference, while Unity's
			// serializer has a limit of 10 levels.
			if (!t.IsSerializable || depth > 7 || t.IsValueType && t.Namespace == "UnityEngine") return v;
			object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(Fields))
					f.SetValue(copy, Copy(f.GetValue(v), map, depth + 1));
			return copy;
		}

		/// <summary>Gives null serialized strings, arrays, lists and [Serializable] classes their serializer defaults.</summary>
		internal static void FillSerializedNulls (object target, int depth = 0)
		{
			// This stops after 7 nested levels, while Unity's serializer goes to 10.
			if (depth > 7) return;
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (!IsSerialized(f) || f.GetValue(target) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(target, "");
					else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
					else if (!typeof(Object).IsAssignableFrom(ft) && !ft.IsValueType && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						object value = Activator.CreateInstance(ft);
						f.SetValue(target, value);
						FillSerializedNulls(value, depth + 1);
					}
				}
		}
	}
}

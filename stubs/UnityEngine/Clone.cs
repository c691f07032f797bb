// Stand-in for Unity's Instantiate (deep copy of a GameObject tree) and for the inspector data a scene gives new components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static bool EngineBase(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
		}

		internal static Object Clone(Object original, Transform parent, bool worldSpace, bool placed, Vector3 pos, Quaternion rot)
		{
			if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if ((object)src == null && original is Component oc) src = oc.gameObject;
			if ((object)src == null)
			{
				var copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			EngineHost.deferDepth++;
			GameObject root;
			try
			{
				root = CopyTree(src, map);
				foreach (var kv in new List<KeyValuePair<object, object>>(map))
					if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, c.GetType(), map);
			}
			finally { EngineHost.deferDepth--; }
			root.name = src.name + "(Clone)";
			if (parent != null)
			{
				root.tr.Attach(parent);
				if (placed) { root.tr.position = pos; root.tr.rotation = rot; }
				else if (worldSpace) { root.tr.position = src.tr.position; root.tr.rotation = src.tr.rotation; }
			}
			else if (placed) { root.tr.localPosition = pos; root.tr.localRotation = rot; }
			EngineHost.Cloned(root);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name);
			map[src] = g;
			map[src.tr] = g.tr;
			g.tag = src.tag; g.activeFlag = src.activeFlag;
			g.tr.localPosition = src.tr.localPosition; g.tr.localRotation = src.tr.localRotation; g.tr.localScale = src.tr.localScale;
			foreach (var c in src.comps)
			{
				if (c is Transform || c.destroyed) continue;
				var n = EngineHost.NewComponent(c.GetType(), g);
				if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
				map[c] = n;
			}
			foreach (var ch in src.tr.kids)
			{
				if (ch.destroyed) continue;
				var cg = CopyTree(ch.go, map);
				cg.tr.Attach(g.tr);
			}
			return g;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			// Every declared instance field below the engine base classes is copied, including
			// private and non-serialized fields and dictionaries, whereas Unity's Instantiate
			// copies only serialized fields and leaves the rest at their initial values.
			for (var t = type; t != null && !EngineBase(t); t = t.BaseType)
				foreach (var f in t.GetFields(Fields))
				{
					if (f.IsLiteral) continue;
					f.SetValue(to, Copy(f.GetValue(from), map));
				}
		}

		static object Copy(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v is Delegate || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (map.TryGetValue(v, out var m)) return m;
			if (v is Object) return v;
			Type t = v.GetType();
			if (v is Array a)
			{
				if (a.Rank != 1) return a.Clone();
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (var e in (IList)v) nl.Add(Copy(e, map));
				return nl;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				var nd = (IDictionary)Activator.CreateInstance(t);
				map[v] = nd;
				foreach (DictionaryEntry e in (IDictionary)v) nd[Copy(e.Key, map)] = Copy(e.Value, map);
				return nd;
			}
			if (!t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"))
			{
				var n = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = n;
				CopyFields(v, n, t, map);
				return n;
			}
			return v;
		}
	}

	static class Inspector
	{
		[ThreadStatic] static List<Type> path;

		internal static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(HideInInspector), false)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		internal static void Fill(Component c)
		{
			if (path == null) path = new List<Type>();
			if (path.Count > 8) return;
			path.Add(c.GetType());
			try
			{
				for (var t = c.GetType(); t != null && !Cloner.EngineBase(t); t = t.BaseType)
				{
					if (t.Assembly == typeof(Object).Assembly) break;
					foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						if (!Serialized(f) || f.GetValue(c) != null) continue;
						Type ft = f.FieldType;
						// A null serialized GameObject, Transform or concrete Component field gets
						// a new child object here, whereas in Unity an unassigned reference stays
						// null.
						if (ft == typeof(GameObject)) f.SetValue(c, Child(c, f.Name).gameObject);
						else if (ft == typeof(Transform)) f.SetValue(c, Child(c, f.Name).transform);
						else if (typeof(Component).IsAssignableFrom(ft))
						{
							if (ft.IsAbstract || path.Exists(p => ft.IsAssignableFrom(p))) continue;
							var g = Child(c, f.Name).gameObject;
							f.SetValue(c, g.AddComponent(ft));
						}
						else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
							f.SetValue(c, Activator.CreateInstance(ft));
					}
				}
			}
			finally { path.RemoveAt(path.Count - 1); }
		}

		static Transform Child(Component owner, string name)
		{
			var g = new GameObject(name);
			if (owner.go.isAsset) EngineHost.MakeAsset(g);
			g.tr.Attach(owner.transform);
			return g.tr;
		}
	}
}

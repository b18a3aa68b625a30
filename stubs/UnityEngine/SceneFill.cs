// Stand-in for what a saved scene file gives its components (scenes are not written):
// Unity's serializer defaults (arrays and lists empty, strings "", [Serializable] class fields new), every null
// serialized reference to a GameObject or Component filled (a singleton's scene instance, or the nearest one above,
// else a new child object carrying that component, named after the field; not those the builder marks left empty), then OnValidate once, as the editor ran it before the scene was saved.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class SceneFill
	{
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && (f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly
						&& !(t.Namespace == "UnityEngine" && !f.IsPublic))
						yield return f;
		}

		/// <summary>References that the scene file leaves empty (None in the inspector): the filler leaves them null.</summary>
		static readonly HashSet<(Component, string)> empty = new HashSet<(Component, string)>();
		public static void LeaveEmpty(Component c, string field) { empty.Add((c, field)); }

		/// <summary>Fills the components of the objects that a scene builder made, then runs their OnValidate.</summary>
		public static void Fill(List<GameObject> built)
		{
			List<Component> all = built.SelectMany(g => g.components).Where(c => !(c is Transform)).ToList();
			HashSet<Component> done = new HashSet<Component>();
			foreach (Component c in all) if (c.GetType().Assembly != typeof(SceneFill).Assembly) Fill(c, done);
			foreach (Component c in built.Concat(done.Select(d => d.gameObject)).Distinct().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
			{
				bool r = false;
				Engine.Invoke(c, "OnValidate", null, false, ref r);
			}
			empty.Clear();
		}

		static void Fill(Component c, HashSet<Component> done)
		{
			if (!done.Add(c)) return;
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				if (f.IsDefined(typeof(HideInInspector)) || empty.Contains((c, f.Name))) continue;
				object v = f.GetValue(c);
				Type ft = f.FieldType;
				if (typeof(GameObject) == ft)
				{
					if (v as Object == null) { GameObject g = Child(c, f.Name); f.SetValue(c, g); }
				}
				else if (typeof(Component).IsAssignableFrom(ft))
				{
					if (v as Object != null || ft.IsAbstract) continue;
					Component found = Singleton(ft) ?? Ancestor(c.transform, ft);
					if (found == null)
					{
						found = ft == typeof(Transform) ? Child(c, f.Name).transform : Child(c, f.Name).AddComponent(ft);
						f.SetValue(c, found);
						Fill(found, done);
						continue;
					}
					f.SetValue(c, found);
				}
				else if (v == null) f.SetValue(c, Default(ft, 0));
			}
		}

		/// <summary>The nearest object above that carries the type (a reference back up the tree, not a new cycle).</summary>
		static Component Ancestor(Transform t, Type type)
		{
			for (; t != null; t = t.parent)
			{
				Component found = t.gameObject.components.FirstOrDefault(type.IsInstanceOfType);
				if (found != null) return found;
			}
			return null;
		}

		static GameObject Child(Component owner, string name)
		{
			GameObject g = new GameObject(name);
			g.transform.parent = owner.transform;
			return g;
		}

		static Component Singleton(Type t)
		{
			BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			if (t.GetField("instance", flags) == null && t.GetProperty("instance", flags) == null) return null;
			return Engine.AllObjects(t, true).OfType<Component>().FirstOrDefault();
		}

		/// <summary>The serializer's value for a field left null: empty arrays and lists, "", a new [Serializable] object.</summary>
		internal static object Default(Type t, int depth)
		{
			if (depth > 6) return null;
			if (t == typeof(string)) return "";
			if (t.IsArray) return t.GetArrayRank() > 1 ? null : Array.CreateInstance(t.GetElementType(), 0); // multi-dimensional arrays are not serialized
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace != "System")
			{
				object o = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (f.GetValue(o) == null && !typeof(Object).IsAssignableFrom(f.FieldType) && (f.Attributes & FieldAttributes.NotSerialized) == 0) f.SetValue(o, Default(f.FieldType, depth + 1));
				return o;
			}
			return null;
		}
	}
}

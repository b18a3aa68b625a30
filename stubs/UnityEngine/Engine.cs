// Stand-in for the Unity player loop: the live objects, the lifecycle calls in Unity's order
// (Awake, OnEnable, Start, Update, coroutines, LateUpdate, OnDestroy), Instantiate, and scene loading
// through the builders that the host registers (a scene file's part is done by SceneFill).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool loading;
		static string pendingLevel;
		public static bool quitRequested;
		/// <summary>
		/// Each Frame moves the clock by this fixed step, however long the host takes between
		/// frames; in Unity the step is the real time that passed.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		public static void RegisterScene(string name, Action build) { builders[name] = build; }

		/// <summary>Everything back to a new start: objects, time, input, random, prefs.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToList())
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear(); toDestroy.Clear();
			pendingLevel = null; quitRequested = false; Application.loadedLevelName = "";
			Time.Reset(); Input.Reset(); Random.Reset(); PlayerPrefs.Reload();
		}

		internal static void Register(GameObject g) { objects.Add(g); }
		internal static IEnumerable<GameObject> AllGameObjects() { return objects.Where(g => !g.destroyed).ToList(); }
		public static List<GameObject> Roots() { return objects.Where(g => !g.destroyed && g.transform.parent == null).ToList(); }
		internal static Object[] AllObjects(Type type, bool includeInactive)
		{
			Object[] found = objects.Where(g => !g.destroyed && (includeInactive || g.activeInHierarchy))
				.SelectMany(g => type.IsAssignableFrom(typeof(GameObject)) ? new Object[] { g } : g.components.Where(c => type.IsInstanceOfType(c) && (includeInactive || !(c is Behaviour b) || b.enabled)).Cast<Object>())
				.ToArray();
			// Unity answers an array of the type asked for
			Array typed = Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return (Object[])typed;
		}

		// ---- messages ----
		static MethodInfo Find(Type type, string name, int args)
		{
			if (methods.TryGetValue((type, name + args), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
			return methods[(type, name + args)] = m;
		}
		internal static object Invoke(object target, string name, object value, bool mustExist)
		{
			bool received = false;
			object r = Invoke(target, name, value, mustExist, ref received);
			if (!received && mustExist) throw new MissingMethodException(target.GetType().Name, name);
			return r;
		}
		internal static object Invoke(object target, string name, object value, bool unused, ref bool received)
		{
			MethodInfo m = Find(target.GetType(), name, 1);
			object[] args = new[] { value };
			if (m == null || (value == null && m.GetParameters()[0].ParameterType.IsValueType)) { m = Find(target.GetType(), name, 0); args = new object[0]; }
			if (m == null) return null;
			received = true;
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}
		/// <summary>A lifecycle message; an IEnumerator answer runs as a coroutine, as Unity does for Start.</summary>
		internal static void Call(Component c, string name)
		{
			bool r = false;
			if (Invoke(c, name, null, false, ref r) is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
		}

		// ---- components and activation ----
		internal static Component AddComponent(GameObject g, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = g;
			g.components.Add(c);
			if (!loading && c is MonoBehaviour mb && g.activeInHierarchy) Wake(mb);
			return c;
		}
		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && mb.gameObject != null && mb.gameObject.activeInHierarchy && !mb.destroyed) Call(mb, "OnEnable");
		}
		internal static List<Behaviour> ActiveBehaviours(GameObject g)
		{
			return g.activeInHierarchy ? g.GetComponentsInChildren<MonoBehaviour>(false).Cast<Behaviour>().ToList() : new List<Behaviour>();
		}
		internal static void ActivationChanged(GameObject g, List<Behaviour> before)
		{
			if (loading) return;
			List<Behaviour> after = ActiveBehaviours(g);
			foreach (MonoBehaviour mb in before.Except(after).Cast<MonoBehaviour>())
			{
				if (mb.enabled) Call(mb, "OnDisable");
				mb.coroutines.Clear();
			}
			foreach (MonoBehaviour mb in after.Except(before).Cast<MonoBehaviour>()) Wake(mb);
		}

		// ---- destroy ----
		internal static void Destroy(Object o, bool now)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			if (now) DestroyNow(o); else if (!toDestroy.Contains(o)) toDestroy.Add(o);
		}
		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (Transform c in g.transform.children.ToList()) DestroyNow(c.gameObject);
				bool active = g.activeInHierarchy;
				foreach (Component c in g.components.ToList())
				{
					if (c is MonoBehaviour mb) { if (active && mb.enabled) Call(mb, "OnDisable"); if (mb.awoken) Call(mb, "OnDestroy"); mb.coroutines.Clear(); }
					c.destroyed = true;
				}
				g.transform.parent?.children.Remove(g.transform);
				g.destroyed = true;
				objects.Remove(g);
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb) { if (mb.isActiveAndEnabled) Call(mb, "OnDisable"); if (mb.awoken) Call(mb, "OnDestroy"); mb.coroutines.Clear(); }
				c.gameObject?.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		// ---- Instantiate: a deep copy of the object tree; references inside the tree point at the copies ----
		internal static Object Instantiate(Object original)
		{
			if (!(original is GameObject) && !(original is Component)) return (Object)original.CloneShallow();
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			bool was = loading;
			loading = true;
			GameObject copy = CopyTree(src, null, map);
			foreach (KeyValuePair<object, object> p in map.ToList())
				if (p.Key is Component c && !(c is Transform)) CopyFields(c, p.Value, map);
			loading = was;
			if (!loading) foreach (MonoBehaviour mb in copy.GetComponentsInChildren<MonoBehaviour>(false)) Wake(mb);
			return (Object)map[original];
		}
		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name + (parent == null ? "(Clone)" : ""));
			map[src] = g; map[src.transform] = g.transform;
			g.SetActiveRaw(src.activeSelf);
			g.tag = src.tag;
			Transform t = g.transform;
			t.parent = parent;
			t.localPosition = src.transform.localPosition; t.localScale = src.transform.localScale; t.localEulerAngles = src.transform.localEulerAngles;
			foreach (Component c in src.components.Skip(1))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g; g.components.Add(n);
				if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, t, map);
			return g;
		}
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SceneFill.SerializedFields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map));
		}
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Delegate) return v;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : v;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) n.Add(CopyValue(e, map));
				return n;
			}
			if ((v.GetType().Attributes & TypeAttributes.Serializable) != 0 && !v.GetType().IsValueType && v.GetType().Namespace != "System")
			{
				object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
				foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(n, CopyValue(f.GetValue(v), map));
				return n;
			}
			return v;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			Coroutine c = new Coroutine(owner, routine);
			owner.coroutines.Add(c);
			Step(c);
			return c;
		}
		internal static IEnumerator Delayed(MonoBehaviour mb, string method, float time, float repeat)
		{
			yield return new WaitForSeconds(time);
			do
			{
				// A method name the script lacks does nothing here, where Unity logs an error for
				// the Invoke.
				Invoke(mb, method, null, false);
				if (repeat >= 0) yield return new WaitForSeconds(repeat);
			} while (repeat >= 0);
		}
		/// <summary>Runs a coroutine on until it waits; false when it has ended.</summary>
		static void Step(Coroutine c)
		{
			c.lastFrame = Time.frameCount;
			while (!c.done)
			{
				if (c.wait != null && !Ready(c.wait)) return;
				c.wait = null;
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); moved = false; c.stack.Clear(); }
				if (!moved)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; c.owner.coroutines.Remove(c); }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) c.wait = new WaitUntilTime(Time.time + w.seconds);
				else if (y is Coroutine) c.wait = y;
				else c.wait = new WaitFrame { frame = Time.frameCount };
				return;
			}
		}
		static bool Ready(object w)
		{
			if (w is WaitFrame f) return Time.frameCount > f.frame;
			if (w is WaitUntilTime t) return Time.time >= t.time - 1e-4f;
			if (w is Coroutine co) return co.done;
			return true;
		}
		class WaitFrame { public int frame = -1; }
		class WaitUntilTime { public float time; public WaitUntilTime(float t) { time = t; } }

		// ---- the frame ----
		/// <summary>One frame: Start for new scripts, Update, coroutines, LateUpdate, then destroys and a pending level load.</summary>
		public static void Frame()
		{
			// A Frame calls only Start, Update, coroutines and LateUpdate, and never FixedUpdate
			// or OnGUI, which Unity also calls each frame.
			Time.Advance();
			Input.BeginFrame();
			List<MonoBehaviour> all = objects.ToList().Where(g => !g.destroyed).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour mb in all)
				if (!mb.started && mb.awoken && mb.isActiveAndEnabled && !mb.destroyed) { mb.started = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in all)
				if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, "Update");
			foreach (MonoBehaviour mb in all)
				if (mb.gameObject != null && mb.gameObject.activeInHierarchy && !mb.destroyed)
					foreach (Coroutine c in mb.coroutines.ToList())
						if (c.lastFrame < Time.frameCount) Step(c);
			foreach (MonoBehaviour mb in all)
				if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, "LateUpdate");
			Input.EndFrame();
			EndOfFrame();
		}
		/// <summary>Destroys what was destroyed during the frame (or a host command), and loads a level asked for.</summary>
		public static void EndOfFrame()
		{
			while (toDestroy.Count > 0)
			{
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadNow(level);
			}
		}

		/// <summary>Application.LoadLevel: the scene changes at the end of the frame.</summary>
		internal static void LoadLevel(string name)
		{
			if (!builders.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
			pendingLevel = name;
		}
		/// <summary>Loads a scene at once: the old scene's objects go, the builder makes the new ones, then they wake.</summary>
		public static void LoadNow(string name)
		{
			foreach (GameObject g in Roots()) if (!g.dontDestroyOnLoad) DestroyNow(g);
			Application.loadedLevelName = name;
			int first = objects.Count;
			loading = true;
			try
			{
				builders[name]();
				SceneFill.Fill(objects.Skip(first).ToList());
			}
			finally { loading = false; }
			List<GameObject> built = objects.Skip(first).ToList();
			foreach (GameObject g in built.ToList())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) if (!mb.awoken) Wake(mb);
			foreach (GameObject g in objects.ToList())
				if (!g.destroyed) foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
					if (mb.awoken && mb.isActiveAndEnabled) { bool r = false; Invoke(mb, "OnLevelWasLoaded", 0, false, ref r); }
		}

		/// <summary>A message from the host to every live script (OnApplicationPause, OnApplicationFocus, OnApplicationQuit).</summary>
		public static void SendToAll(string method, object value)
		{
			foreach (MonoBehaviour mb in objects.ToList().Where(g => !g.destroyed).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
				if (mb.awoken && !mb.destroyed) { bool r = false; Invoke(mb, method, value, false, ref r); }
			EndOfFrame();
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal string method;
		internal object wait;
		internal bool done;
		internal int lastFrame;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
			string n = routine.GetType().Name;
			method = n.StartsWith("<") ? n.Substring(1, n.IndexOf('>') - 1) : n;
		}
		internal bool Has(IEnumerator e) { return stack.Contains(e); }
	}
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
}

// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour: the engine's object model.
// A destroyed object compares equal to null; message methods (Awake, Start, Update...) are found by name, private ones too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }
		internal bool destroyed;
		internal bool dontDestroyOnLoad;

		public override string ToString() { return name; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object o) { Engine.Destroy(o, false); }
		/// <summary>
		/// The delay t is ignored here, so the object goes at the same point as with Destroy(o);
		/// Unity waits t seconds before destroying it.
		/// </summary>
		public static void Destroy(Object o, float t) { Engine.Destroy(o, false); }
		public static void DestroyImmediate(Object o) { Engine.Destroy(o, true); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}
		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Engine.Instantiate(original);
			Transform t = (o as GameObject)?.transform ?? (o as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type) { return Engine.AllObjects(type, false); }
		internal object CloneShallow() { return MemberwiseClone(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go?.transform; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type t) { return go.GetComponent(t); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public void SendMessage(string m) { go.SendMessage(m); }
		public void SendMessage(string m, object v) { go.SendMessage(m, v); }
		public void SendMessage(string m, object v, SendMessageOptions o) { go.SendMessage(m, v, o); }
		public void SendMessage(string m, SendMessageOptions o) { go.SendMessage(m, null, o); }
		public void BroadcastMessage(string m) { go.BroadcastMessage(m); }
		public void BroadcastMessage(string m, object v) { go.BroadcastMessage(m, v); }
		public void BroadcastMessage(string m, object v, SendMessageOptions o) { go.BroadcastMessage(m, v, o); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && go != null && go.activeInHierarchy && mb.awoken && !Engine.loading)
					Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && go != null && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			return StartCoroutine((IEnumerator)Engine.Invoke(this, methodName, value, true));
		}
		public void StopCoroutine(IEnumerator routine) { coroutines.RemoveAll(c => c.Has(routine)); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.done = true; coroutines.Remove(routine); } }
		public void StopCoroutine(string methodName) { coroutines.RemoveAll(c => c.method == methodName); }
		public void StopAllCoroutines() { coroutines.Clear(); }
		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Coroutine c = StartCoroutine(Engine.Delayed(this, methodName, time, repeatRate));
			if (c != null) c.method = "Invoke:" + methodName;
		}
		public void CancelInvoke() { coroutines.RemoveAll(c => c.method.StartsWith("Invoke:")); }
		public void CancelInvoke(string methodName) { coroutines.RemoveAll(c => c.method == "Invoke:" + methodName); }
		public bool IsInvoking(string methodName) { return coroutines.Any(c => c.method == "Invoke:" + methodName); }
		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool _activeSelf = true;
		/// <summary>
		/// A plain field in this stub, so any string is stored as the tag; Unity's tag property
		/// throws when given a tag that is not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.go = this;
			components.Add(t);
			Engine.Register(this);
		}
		internal GameObject(string name, bool noTransform) { this.name = name; Engine.Register(this); }

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return _activeSelf; } }
		internal void SetActiveRaw(bool value) { _activeSelf = value; }
		public bool activeInHierarchy
		{
			get { return _activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			List<Behaviour> before = Engine.ActiveBehaviours(this);
			_activeSelf = value;
			Engine.ActivationChanged(this, before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type t) { return components.FirstOrDefault(t.IsInstanceOfType); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject g, bool inactive, List<T> list)
		{
			if (!inactive && !g.activeInHierarchy) return;
			list.AddRange(g.components.OfType<T>());
			foreach (Transform c in g.transform.children.ToList()) Collect(c.gameObject, inactive, list);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToList())
				if (c is MonoBehaviour && Engine.Invoke(c, methodName, value, false, ref received) is IEnumerator e)
					((MonoBehaviour)c).StartCoroutine(e);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		/// <summary>
		/// The options argument is ignored and each object is sent the message with
		/// DontRequireReceiver, so no error is logged when nothing receives it; Unity logs an error
		/// under RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (GameObject g in GetComponentsInChildren<Transform>(false).Select(t => t.gameObject).ToList())
				g.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string path)
		{
			string[] parts = path.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject g in Engine.Roots())
			{
				if (g.name != parts[0] || !g.activeInHierarchy) continue;
				if (parts.Length == 1) return g;
				Transform t = g.transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			foreach (GameObject g in Engine.AllGameObjects())
				if (path.IndexOf('/') < 0 && g.name == path && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject FindWithTag(string tag) { return Engine.AllGameObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
}

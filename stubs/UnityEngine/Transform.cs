// Stand-in for UnityEngine.Transform: parent and children, local and world position, rotation and scale.
// World values follow the parents' positions and scales (rotations only add up; nothing is drawn).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		Vector3 euler;
		// Read back as Unity does: each angle in [0, 360), so -20 reads as 340.
		public Vector3 localEulerAngles { get { return new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)); } set { euler = value; } }
		static float Wrap(float a) { a %= 360f; return a < 0f ? a + 360f : a; }

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value); }
		}
		/// <summary>
		/// Passes false, so the local values are kept and the world position moves with the new
		/// parent; Unity's one-argument SetParent and its parent setter keep the world position
		/// instead.
		/// </summary>
		public void SetParent(Transform p) { SetParent(p, false); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, _parent)) return;
			Vector3 world = position;
			List<Behaviour> before = Engine.ActiveBehaviours(gameObject);
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
			if (worldPositionStays) position = world;
			Engine.ActivationChanged(gameObject, before);
		}
		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t._parent) if (t == p) return true; return false; }
		public void DetachChildren() { foreach (Transform c in children.ToList()) c.parent = null; }
		public int GetSiblingIndex() { return _parent == null ? 0 : _parent.children.IndexOf(this); }

		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }
		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition); }
			set
			{
				if (_parent == null) { localPosition = value; return; }
				Vector3 s = _parent.lossyScale, d = value - _parent.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}
		public Vector3 eulerAngles
		{
			get { return _parent == null ? localEulerAngles : _parent.eulerAngles + localEulerAngles; }
			set { localEulerAngles = _parent == null ? value : value - _parent.eulerAngles; }
		}
		public Quaternion localRotation
		{
			get { return Quaternion.Euler(localEulerAngles); }
			set { localEulerAngles = value.eulerAngles; }
		}
		public Quaternion rotation
		{
			get { return Quaternion.Euler(eulerAngles); }
			set { eulerAngles = value.eulerAngles; }
		}
		/// <summary>
		/// Adds d to localPosition unrotated and unscaled, whereas Unity's Translate moves along
		/// the object's own rotated axes by default.
		/// </summary>
		public void Translate(Vector3 d) { localPosition += d; }
		public void Rotate(Vector3 e) { localEulerAngles += e; }
		public void Rotate(float x, float y, float z) { localEulerAngles += new Vector3(x, y, z); }
	}
}

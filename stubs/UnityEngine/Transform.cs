// Stand-in for the game engine's Transform: a hierarchy of local positions, rotations and scales,
// with world values worked out through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		Vector3 _localPosition = Vector3.zero;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value); }
		}

		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == _parent) return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			SetParentRaw(newParent);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = _parent != null ? _parent.lossyScale : Vector3.one;
				_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			// Only activation changes follow a reparent here, and no OnTransformParentChanged or
			// OnTransformChildrenChanged message is sent, unlike Unity, which sends both.
			Scene.ParentChanged(gameObject, wasActive);
		}

		static float Div(float a, float b) { return b != 0f ? a / b : a; }

		internal void SetParentRaw(Transform newParent)
		{
			if (_parent != null) _parent._children.Remove(this);
			_parent = newParent;
			if (newParent != null) newParent._children.Add(this);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t._parent != null) t = t._parent;
				return t;
			}
		}
		public int childCount { get { return _children.Count; } }
		public Transform GetChild(int index) { return _children[index]; }
		public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }
		public Transform Find(string name)
		{
			string[] path = name.Split('/');
			Transform t = this;
			foreach (string part in path)
			{
				Transform next = null;
				foreach (Transform child in t._children)
				{
					if (child.gameObject.name == part) { next = child; break; }
				}
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 position
		{
			get { return _parent != null ? _parent.TransformPoint(_localPosition) : _localPosition; }
			set { _localPosition = _parent != null ? _parent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return _parent != null ? _parent.rotation * _localRotation : _localRotation; }
			set { _localRotation = _parent != null ? Quaternion.Inverse(_parent.rotation) * value : value; }
		}
		public Vector3 lossyScale { get { return _parent != null ? Vector3.Scale(_parent.lossyScale, _localScale) : _localScale; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}

		public void Rotate(Vector3 eulerAngles) { _localRotation = _localRotation * Quaternion.Euler(eulerAngles); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 axis, float angle) { _localRotation = _localRotation * Quaternion.AngleAxis(angle, axis); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
		public void LookAt(Transform target) { LookAt(target.position); }
	}
}

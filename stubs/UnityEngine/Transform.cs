// Stands in for Unity's Transform: position and rotation in a parent/child hierarchy (no scale).
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		private Transform _parent;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return _parent; }
			set {
				if (_parent != null) {
					_parent.children.Remove(this);
				}
				_parent = value;
				if (value != null) {
					value.children.Add(this);
				}
			}
		}

		public Transform root {
			get { return _parent == null ? this : _parent.root; }
		}

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
		}

		public Vector3 right {
			get { return rotation * Vector3.right; }
		}

		public Vector3 up {
			get { return rotation * Vector3.up; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		/// <summary>
		/// Only direct children whose name matches exactly are found here, whereas Unity's Find
		/// also accepts a slash-separated path to descend into deeper descendants.
		/// </summary>
		public Transform Find(string childName) {
			foreach (Transform child in children) {
				if (child.name == childName) {
					return child;
				}
			}
			return null;
		}

		public void Translate(Vector3 translation) {
			position += rotation * translation;
		}

		public Vector3 TransformDirection(Vector3 direction) {
			return rotation * direction;
		}

		public Vector3 InverseTransformDirection(Vector3 direction) {
			return Quaternion.Inverse(rotation) * direction;
		}

		public Vector3 TransformPoint(Vector3 point) {
			return position + rotation * point;
		}

		public void LookAt(Vector3 target) {
			Vector3 direction = target - position;
			if (direction.sqrMagnitude > 0) {
				rotation = Quaternion.LookRotation(direction, Vector3.up);
			}
		}
	}
}

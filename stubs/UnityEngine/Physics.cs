// Stands in for Unity's physics: axis-aligned collider bounds, raycasts, trigger/collision enter and falling rigidbodies.
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		public virtual Bounds bounds {
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody body = t.GetComponent(typeof(Rigidbody)) as Rigidbody;
					if (body) {
						return body;
					}
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds {
			// Box bounds here ignore the transform's rotation and scale and keep the size as
			// given, whereas Unity's bounds enclose the rotated, scaled box.
			get { return new Bounds(transform.TransformPoint(center), size); }
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		public override Bounds bounds {
			// The radius is used unscaled here, while Unity scales it by the largest axis of the
			// object's scale.
			get { return new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2); }
		}
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1;
		public Vector3 velocity = Vector3.zero;
		public Vector3 angularVelocity = Vector3.zero;

		public Vector3 position {
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 force) {
			velocity += force / mass * Physics.fixedStep;
		}
	}

	public class Collision {
		public Collider collider;

		public GameObject gameObject {
			get { return collider.gameObject; }
		}

		public Transform transform {
			get { return collider.transform; }
		}

		public Rigidbody rigidbody {
			get { return collider.attachedRigidbody; }
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer {
	}

	public static class Physics {
		public const float fixedStep = 0.02f;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		private static HashSet<long> ignored = new HashSet<long>();
		private static HashSet<long> touching = new HashSet<long>();

		private static long Key(Object a, Object b) {
			long x = a.GetHashCode(), y = b.GetHashCode();
			return x < y ? (x << 32) ^ y : (y << 32) ^ x;
		}

		public static void IgnoreCollision(Collider a, Collider b) {
			IgnoreCollision(a, b, true);
		}

		public static void IgnoreCollision(Collider a, Collider b, bool ignore) {
			if (ignore) {
				ignored.Add(Key(a, b));
			} else {
				ignored.Remove(Key(a, b));
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) {
			// All layers are searched here, while Unity's default mask leaves out the Ignore
			// Raycast layer.
			return Raycast(origin, direction, distance, ~0);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) {
			Vector3 d = direction.normalized;
			foreach (Collider c in Colliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) {
					continue;
				}
				Bounds b = c.bounds;
				if (b.Contains(origin)) {
					continue;
				}
				float near = 0, far = distance;
				if (Slab(origin.x, d.x, b.min.x, b.max.x, ref near, ref far)
					&& Slab(origin.y, d.y, b.min.y, b.max.y, ref near, ref far)
					&& Slab(origin.z, d.z, b.min.z, b.max.z, ref near, ref far)) {
					return true;
				}
			}
			return false;
		}

		private static bool Slab(float o, float d, float min, float max, ref float near, ref float far) {
			if (Mathf.Abs(d) < 1e-8f) {
				return o >= min && o <= max;
			}
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = Mathf.Max(near, Mathf.Min(t1, t2));
			far = Mathf.Min(far, Mathf.Max(t1, t2));
			return near <= far;
		}

		private static List<Collider> Colliders() {
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in Host.Objects()) {
				foreach (Component c in go.components) {
					Collider collider = c as Collider;
					if (collider && collider.enabled) {
						all.Add(collider);
					}
				}
			}
			return all;
		}

		internal static void Reset() {
			ignored.Clear();
			touching.Clear();
		}

		/// <summary>One fixed step: moves falling bodies, then sends the enter messages of new overlaps.</summary>
		internal static void Step() {
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody))) {
				Rigidbody body = (Rigidbody)o;
				if (!body.isKinematic) {
					if (body.useGravity) {
						body.velocity += gravity * fixedStep;
					}
					// Bodies only fall and move, and unlike Unity nothing stops them or pushes
					// them apart when they overlap.
					body.position += body.velocity * fixedStep;
				}
			}
			List<Collider> all = Colliders();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					long key = Key(a, b);
					if (a.gameObject == b.gameObject || ignored.Contains(key)) {
						continue;
					}
					if (!a.bounds.Intersects(b.bounds)) {
						touching.Remove(key);
						continue;
					}
					// Only enter messages are sent here, while Unity also sends the matching Stay
					// and Exit messages.
					if (!touching.Add(key)) {
						continue;
					}
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (a.isTrigger || b.isTrigger) {
						if (ra || rb) {
							Host.SendToAll(a.gameObject, "OnTriggerEnter", b);
							Host.SendToAll(b.gameObject, "OnTriggerEnter", a);
						}
					} else if ((ra && !ra.isKinematic) || (rb && !rb.isKinematic)) {
						Collision toA = new Collision();
						toA.collider = b;
						Collision toB = new Collision();
						toB.collider = a;
						Host.SendToAll(a.gameObject, "OnCollisionEnter", toA);
						Host.SendToAll(b.gameObject, "OnCollisionEnter", toB);
					}
				}
			}
		}
	}
}

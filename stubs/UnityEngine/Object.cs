// Stands in for the Unity engine (UnityEngine.Object, GameObject, Component, MonoBehaviour):
// only the members the game scripts call, run by the Host's frame loop. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Destroyed objects equal null and test false, as in Unity; GameObjects have no active flag
	/// here, so the lookups see every registered object that is not a prefab, where Unity's
	/// FindObjectsOfType and GameObject.Find skip inactive ones.
	/// </summary>
	public class Object {
		internal bool destroyed;
		private string _name = "";

		public virtual string name {
			get { return _name; }
			set { _name = value; }
		}

		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return other is Object ? this == (Object)other : other == null && destroyed;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override string ToString() {
			return name;
		}

		public static void Destroy(Object o) {
			Host.Destroy(o);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			List<MonoBehaviour> created = new List<MonoBehaviour>();
			GameObject clone = Host.Clone(source, null, created);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (MonoBehaviour mb in created) {
				Host.Wake(mb);
			}
			if (original is GameObject) {
				return clone;
			}
			return clone.components[source.components.IndexOf((Component)original)];
		}

		public static Object FindObjectOfType(Type type) {
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in Host.Objects()) {
				foreach (Component c in go.components) {
					if (c && type.IsInstanceOfType(c)) {
						found.Add(c);
					}
				}
			}
			return found.ToArray();
		}

		public static void DontDestroyOnLoad(Object o) {
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.transform.root.gameObject.persistent = true;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool persistent;
		internal bool asset;
		public int layer;
		public readonly Transform transform;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.Register(this);
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(require.type) == null) {
					AddComponent(require.type);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour) {
				Host.Wake((MonoBehaviour)c);
			}
			return c;
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (c && type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		public Component[] GetComponentsInChildren(Type type) {
			List<Component> found = new List<Component>();
			Collect(transform, type, found);
			return found.ToArray();
		}

		private static void Collect(Transform t, Type type, List<Component> found) {
			foreach (Component c in t.gameObject.components) {
				if (c && type.IsInstanceOfType(c)) {
					found.Add(c);
				}
			}
			foreach (Transform child in t.children) {
				Collect(child, type, found);
			}
		}

		/// <summary>
		/// The whole name is compared, so a name with slashes is not read as a hierarchy path, as
		/// Unity's Find reads it.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Host.Objects()) {
				if (go.name == name) {
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Collider collider {
			get { return GetComponent(typeof(Collider)) as Collider; }
		}

		public Rigidbody rigidbody {
			get { return GetComponent(typeof(Rigidbody)) as Rigidbody; }
		}

		public Renderer renderer {
			get { return GetComponent(typeof(Renderer)) as Renderer; }
		}

		public Component GetComponent(Type type) {
			return gameObject.GetComponent(type);
		}

		public Component[] GetComponentsInChildren(Type type) {
			return gameObject.GetComponentsInChildren(type);
		}
	}

	public class Behaviour : Component {
		private bool _enabled = true;

		public bool enabled {
			get { return _enabled; }
			set {
				bool changed = _enabled != value;
				_enabled = value;
				if (changed && this is MonoBehaviour) {
					Host.Send((MonoBehaviour)this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine(this, routine);
			coroutines.Add(c);
			c.Step();
			return c;
		}

		public Coroutine StartCoroutine(string methodName) {
			MethodInfo m = Host.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public void StopAllCoroutines() {
			foreach (Coroutine c in coroutines) {
				c.done = true;
			}
			coroutines.Clear();
		}

		public void Invoke(string methodName, float delay) {
			Host.AddInvoke(this, methodName, delay);
		}
	}

	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	/// <summary>A running coroutine: stepped once a frame by the host after Update.</summary>
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		private int waitFrame;
		private float waitUntil;
		private Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		internal void Step() {
			if (done || !owner) {
				done = true;
				return;
			}
			if (Time.frameCount < waitFrame || Time.time < waitUntil || (waitFor != null && !waitFor.done)) {
				return;
			}
			bool more;
			try {
				more = routine.MoveNext();
			} catch (Exception e) {
				Host.LogException(e);
				more = false;
			}
			if (!more) {
				done = true;
				owner.coroutines.Remove(this);
				return;
			}
			object current = routine.Current;
			waitFor = current as Coroutine;
			waitFrame = Time.frameCount + 1;
			waitUntil = current is WaitForSeconds ? Time.time + ((WaitForSeconds)current).seconds : 0;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		public Type type;

		public RequireComponent(Type type) {
			this.type = type;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute {
		public ContextMenu(string name) {
		}
	}
}

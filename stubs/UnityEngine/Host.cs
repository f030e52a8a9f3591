// Stands in for the Unity player (the host's part, not Unity API): scenes registered by name and built on load,
// a fixed-step frame loop that sends the messages, input queued by the host, and the GUI of the last frame as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Frames are single fixed steps with Time.deltaTime equal to Physics.fixedStep, and the loop
	/// sends only Start, Update and OnGUI, the last once a frame; Unity's player also sends
	/// FixedUpdate and LateUpdate, and it calls OnGUI once for each GUI event, so a frame there
	/// usually has more than one OnGUI call.
	/// </summary>
	public static class Host {
		private class Invocation {
			public MonoBehaviour owner;
			public string method;
			public float time;
		}

		private static List<GameObject> objects = new List<GameObject>();
		private static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static List<Invocation> invokes = new List<Invocation>();
		private static List<Object> toDestroy = new List<Object>();
		private static List<string> touches = new List<string>();
		private static List<KeyValuePair<string, bool>> keys = new List<KeyValuePair<string, bool>>();
		private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static bool inFrame;
		private static string sceneToLoad;

		public static List<string> screen = new List<string>();
		public static Action<string> log = Console.WriteLine;

		public static void Print(string line) {
			log(line);
		}

		public static string Screenshot() {
			return string.Join("\n", screen);
		}

		public static void RegisterScene(string name, Action build) {
			scenes[name] = build;
		}

		public static List<GameObject> Objects() {
			List<GameObject> live = new List<GameObject>();
			foreach (GameObject go in objects) {
				if (go && !go.asset) {
					live.Add(go);
				}
			}
			return live;
		}

		/// <summary>Makes the object an asset (a prefab): out of the scene, copied by Instantiate.</summary>
		public static void Prefab(GameObject go) {
			foreach (Transform t in go.GetComponentsInChildren(typeof(Transform))) {
				t.gameObject.asset = true;
			}
		}

		public static void LoadScene(string name) {
			if (inFrame) {
				sceneToLoad = name;
				return;
			}
			if (!scenes.ContainsKey(name)) {
				Print("Error: no scene named " + name);
				return;
			}
			foreach (GameObject go in objects.ToArray()) {
				if (!go.transform.root.gameObject.persistent) {
					DestroyNow(go);
				}
			}
			Application.loadedLevelName = name;
			scenes[name]();
		}

		public static void KeyDown(string key) {
			keys.Add(new KeyValuePair<string, bool>(key, true));
		}

		public static void KeyUp(string key) {
			keys.Add(new KeyValuePair<string, bool>(key, false));
		}

		public static void Click(string textOrTooltip) {
			GUI.pendingClick = textOrTooltip;
		}

		public static void Type(string text) {
			GUI.pendingType = text;
		}

		public static void Touch(string objectName) {
			touches.Add(objectName);
		}

		public static void Wait(float seconds) {
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Physics.fixedStep));
			for (int i = 0; i < frames; i++) {
				Frame();
			}
		}

		/// <summary>One fixed step of the player loop.</summary>
		public static void Frame() {
			inFrame = true;
			Time.deltaTime = Physics.fixedStep;
			Time.time += Physics.fixedStep;
			Time.frameCount++;
			Input.down.Clear();
			Input.up.Clear();
			Input.keyDownName = null;
			foreach (KeyValuePair<string, bool> key in keys) {
				if (key.Value) {
					Input.held.Add(key.Key);
					Input.down.Add(key.Key);
					Input.keyDownName = Input.keyDownName ?? key.Key;
				} else {
					Input.held.Remove(key.Key);
					Input.up.Add(key.Key);
				}
			}
			keys.Clear();

			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb && !mb.started && mb.enabled) {
					mb.started = true;
					Send(mb, "Start");
				}
			}
			foreach (string name in touches) {
				GameObject go = GameObject.Find(name);
				if (go) {
					SendToAll(go, "OnMouseDown", null);
				} else {
					Print("touch: no object " + name);
				}
			}
			touches.Clear();
			Physics.Step();
			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb && mb.enabled && mb.started) {
					Send(mb, "Update");
				}
			}
			foreach (MonoBehaviour mb in Behaviours()) {
				foreach (Coroutine c in mb.coroutines.ToArray()) {
					c.Step();
				}
			}
			foreach (Invocation i in invokes.ToArray()) {
				if (Time.time >= i.time) {
					invokes.Remove(i);
					if (i.owner) {
						Send(i.owner, i.method);
					}
				}
			}
			GUI.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb && mb.enabled) {
					Send(mb, "OnGUI");
				}
			}
			screen = GUI.lines;
			GUI.EndFrame();
			foreach (Object o in toDestroy.ToArray()) {
				DestroyNow(o);
			}
			toDestroy.Clear();
			inFrame = false;
			if (sceneToLoad != null) {
				string name = sceneToLoad;
				sceneToLoad = null;
				LoadScene(name);
			}
		}

		/// <summary>Destroys everything, persistent objects and prefabs too, and starts time and input anew.</summary>
		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) {
				DestroyNow(go);
			}
			objects.Clear();
			scenes.Clear();
			invokes.Clear();
			toDestroy.Clear();
			touches.Clear();
			keys.Clear();
			Input.held.Clear();
			Input.down.Clear();
			Input.up.Clear();
			Physics.Reset();
			GUI.Reset();
			screen = new List<string>();
			sceneToLoad = null;
			Time.time = 0;
			Time.frameCount = 0;
			Application.loadedLevelName = null;
		}

		internal static void Register(GameObject go) {
			objects.Add(go);
		}

		private static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject go in Objects()) {
				foreach (Component c in go.components) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb) {
						all.Add(mb);
					}
				}
			}
			return all;
		}

		internal static void Destroy(Object o) {
			if (inFrame) {
				toDestroy.Add(o);
			} else {
				DestroyNow(o);
			}
		}

		private static void DestroyNow(Object o) {
			if (!o) {
				return;
			}
			GameObject go = o as GameObject;
			if (go == null) {
				Component c = (Component)o;
				if (c is MonoBehaviour) {
					((MonoBehaviour)c).StopAllCoroutines();
					// This is sent even when the behaviour is already disabled, unlike the
					// GameObject path below and unlike Unity, which sends OnDisable on destroy
					// only to an enabled behaviour.
					Send((MonoBehaviour)c, "OnDisable");
					Send((MonoBehaviour)c, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				DestroyNow(child.gameObject);
			}
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour && c) {
					((MonoBehaviour)c).StopAllCoroutines();
					if (((MonoBehaviour)c).enabled) {
						Send((MonoBehaviour)c, "OnDisable");
					}
					Send((MonoBehaviour)c, "OnDestroy");
				}
				c.destroyed = true;
			}
			go.destroyed = true;
			go.transform.parent = null;
			objects.Remove(go);
		}

		internal static GameObject Clone(GameObject source, Transform parent, List<MonoBehaviour> created) {
			GameObject go = new GameObject(source.name);
			go.layer = source.layer;
			go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components) {
				if (c is Transform) {
					continue;
				}
				// Every instance field of the component's own classes is copied by reference,
				// private and non-serialized ones too; Unity's Instantiate copies serialized
				// fields and points references inside the cloned hierarchy at the copies.
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						f.SetValue(copy, f.GetValue(c));
					}
				}
				copy.gameObject = go;
				go.components.Add(copy);
				if (copy is MonoBehaviour) {
					created.Add((MonoBehaviour)copy);
				}
			}
			foreach (Transform child in source.transform.children) {
				Clone(child.gameObject, go.transform, created);
			}
			return go;
		}

		internal static MethodInfo FindMethod(Type type, string name) {
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (candidate.Name == name && candidate.GetParameters().Length <= 1) {
							m = candidate;
							break;
						}
					}
				}
				methods[key] = m;
			}
			return m;
		}

		/// <summary>Sends a message to one behaviour; an exception is logged, as the player does, and the loop goes on.</summary>
		internal static void Send(MonoBehaviour mb, string message, object argument = null) {
			MethodInfo m = FindMethod(mb.GetType(), message);
			if (m == null) {
				return;
			}
			try {
				object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { argument } : null);
				if (result is IEnumerator) {
					mb.StartCoroutine((IEnumerator)result);
				}
			} catch (TargetInvocationException e) {
				LogException(e.InnerException);
			}
		}

		// A new behaviour gets Awake, then OnEnable unless Awake disabled it.
		internal static void Wake(MonoBehaviour mb) {
			Send(mb, "Awake");
			if (mb.enabled) {
				Send(mb, "OnEnable");
			}
		}

		internal static void SendToAll(GameObject go, string message, object argument) {
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb && mb.enabled) {
					Send(mb, message, argument);
				}
			}
		}

		internal static void LogException(Exception e) {
			Print("Exception: " + e);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay) {
			Invocation i = new Invocation();
			i.owner = owner;
			i.method = method;
			i.time = Time.time + delay;
			invokes.Add(i);
		}
	}
}

// Stands in for Unity's Time, Input, Screen, Application, Debug, textures, fonts and animation states.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Input {
		internal static HashSet<string> held = new HashSet<string>();
		internal static HashSet<string> down = new HashSet<string>();
		internal static HashSet<string> up = new HashSet<string>();

		public static Vector3 mousePosition = Vector3.zero;

		/// <summary>Host part: the Unity name of a key pressed this frame, else null.</summary>
		public static string keyDownName { get; internal set; }

		public static bool GetKey(string name) {
			return held.Contains(name);
		}

		public static bool GetKeyDown(string name) {
			return down.Contains(name);
		}

		public static bool GetKeyUp(string name) {
			return up.Contains(name);
		}

		/// <summary>The host has no mouse wheel or joystick: every axis stays 0.</summary>
		public static float GetAxis(string axisName) {
			return 0f;
		}
	}

	public static class Screen {
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }

		public static bool isEditor {
			get { return false; }
		}

		public static void LoadLevel(string name) {
			Host.LoadScene(name);
		}

	}

	public static class Debug {
		public static void Log(object message) {
			Host.Print("Log: " + message);
		}

		public static void LogWarning(object message) {
			Host.Print("Warning: " + message);
		}

		public static void LogError(object message) {
			Host.Print("Error: " + message);
		}

		public static void DrawRay(Vector3 start, Vector3 direction, Color color) {
		}
	}

	public class Texture : Object {
		public int width;
		public int height;
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class Font : Object {
	}

	public enum WrapMode {
		Default,
		Once,
		Loop,
		PingPong,
		ClampForever
	}

	/// <summary>The play state of one animation clip; the game's animation controller owns and advances them.</summary>
	public class AnimationState {
		public string name;
		public float length;
		public float time;
		public float speed = 1;
		public float weight;
		public bool enabled;
		public WrapMode wrapMode;

		public float normalizedTime {
			get { return length > 0 ? time / length : 1; }
			set { time = value * length; }
		}
	}
}

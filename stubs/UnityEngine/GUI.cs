// Stands in for Unity's immediate-mode GUI: no layout and no drawing; every control is recorded as a text line
// for the host (Host.screen), and host clicks, typed text and focus are answered here.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
	public enum TextAnchor {
		UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
	}

	public enum ImagePosition {
		ImageLeft, ImageAbove, ImageOnly, TextOnly
	}

	public enum ScaleMode {
		StretchToFill, ScaleAndCrop, ScaleToFit
	}

	public class GUIStyleState {
		public Color textColor = Color.black;
		public Texture2D background;
	}

	public class GUIStyle {
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState focused = new GUIStyleState();
		public Font font;
		public TextAnchor alignment;
		public ImagePosition imagePosition;
		public bool wordWrap;

		public GUIStyle() {
		}

		public GUIStyle(GUIStyle other) {
			name = other.name;
			normal = Copy(other.normal);
			hover = Copy(other.hover);
			active = Copy(other.active);
			focused = Copy(other.focused);
			font = other.font;
			alignment = other.alignment;
			imagePosition = other.imagePosition;
			wordWrap = other.wordWrap;
		}

		private static GUIStyleState Copy(GUIStyleState s) {
			GUIStyleState c = new GUIStyleState();
			c.textColor = s.textColor;
			c.background = s.background;
			return c;
		}

		public static GUIStyle none {
			get { return new GUIStyle(); }
		}

		/// <summary>
		/// Unity measures the text with the style's font, but this stub guesses 8 pixels per
		/// character plus 10 and a fixed height of 20, so "OK" gives 26 by 20.
		/// </summary>
		public Vector2 CalcSize(GUIContent content) {
			return new Vector2((content.text ?? "").Length * 8 + 10, 20);
		}
	}

	public class GUISkin {
		public Font font;
		public GUIStyle label = Named("label");
		public GUIStyle button = Named("button");
		public GUIStyle box = Named("box");
		public GUIStyle window = Named("window");

		private static GUIStyle Named(string name) {
			GUIStyle s = new GUIStyle();
			s.name = name;
			return s;
		}
	}

	public class GUIContent {
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public GUIContent() {
		}

		public GUIContent(string text) : this(text, null, "") {
		}

		public GUIContent(Texture image) : this("", image, "") {
		}

		public GUIContent(string text, Texture image) : this(text, image, "") {
		}

		public GUIContent(Texture image, string tooltip) : this("", image, tooltip) {
		}

		public GUIContent(string text, string tooltip) : this(text, null, tooltip) {
		}

		public GUIContent(string text, Texture image, string tooltip) {
			this.text = text ?? "";
			this.image = image;
			this.tooltip = tooltip ?? "";
		}
	}

	public sealed class GUILayoutOption {
		internal string kind;
		internal float value;

		internal GUILayoutOption(string kind, float value) {
			this.kind = kind;
			this.value = value;
		}
	}

	public static class GUI {
		private static GUISkin _skin = new GUISkin();
		public static bool enabled = true;
		public static Color color = Color.white;
		public static Color contentColor = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;

		internal static List<string> lines = new List<string>();
		internal static string pendingClick;
		internal static string pendingType;
		internal static int focusedControl = -1;
		private static int clickMatches;
		private static int controlCount;
		private static string nextControlName;
		private static string focusName;
		private static Dictionary<string, int> namedControls = new Dictionary<string, int>();

		public static GUISkin skin {
			get { return _skin; }
			set { _skin = value ?? new GUISkin(); }
		}

		internal static void BeginFrame() {
			lines = new List<string>();
			clickMatches = 0;
			controlCount = 0;
			enabled = true;
			color = Color.white;
			contentColor = Color.white;
			matrix = Matrix4x4.identity;
		}

		internal static void EndFrame() {
			if (pendingClick != null) {
				Host.Print("click: no enabled button \"" + pendingClick + "\"");
			}
			pendingClick = null;
			pendingType = null;
		}

		internal static void Reset() {
			_skin = new GUISkin();
			lines = new List<string>();
			pendingClick = null;
			pendingType = null;
			focusedControl = -1;
			focusName = null;
			namedControls.Clear();
		}

		internal static string Describe(string kind, GUIContent content, GUIStyle style) {
			string line = kind;
			if (content.image != null) {
				line += " [" + content.image.name + "]";
			}
			if (content.text != "") {
				line += " \"" + content.text + "\"";
			}
			if (content.tooltip != "") {
				line += " tip=\"" + content.tooltip + "\"";
			}
			if (content.text == "" && content.tooltip == "" && content.image == null && style != null && style.name != "") {
				line += " style=" + style.name;
			}
			return line;
		}

		private static void Record(string line) {
			lines.Add(line);
		}

		/// <summary>Whether the host's pending click hits this control (matched by text, tooltip or style name).</summary>
		private static bool Hit(string text, string tooltip, string styleName) {
			if (pendingClick == null) {
				return false;
			}
			string wanted = pendingClick;
			int nth = 0;
			int hash = wanted.LastIndexOf('#');
			// This stub lets a click name end in "#n" to pick the n-th matching control of the
			// frame, so "OK#2" skips the first "OK" button. A disabled match still counts toward
			// n.
			if (hash > 0 && int.TryParse(wanted.Substring(hash + 1), out nth)) {
				wanted = wanted.Substring(0, hash);
			}
			if (wanted != text && wanted != tooltip && wanted != styleName) {
				return false;
			}
			++clickMatches;
			if ((nth == 0 || nth == clickMatches) && enabled) {
				pendingClick = null;
				return true;
			}
			return false;
		}

		internal static bool DoButton(GUIContent content, GUIStyle style) {
			Record(Describe("button", content, style) + (enabled ? "" : " (disabled)"));
			return Hit(content.text, content.tooltip, style != null ? style.name : "");
		}

		internal static void DoLabel(string kind, GUIContent content, GUIStyle style) {
			if (content.text != "" || content.image != null) {
				Record(Describe(kind, content, style));
			}
		}

		internal static string DoTextField(string text) {
			int id = controlCount++;
			if (nextControlName != null) {
				namedControls[nextControlName] = id;
				nextControlName = null;
			}
			if (Hit("textfield", null, null)) {
				focusedControl = id;
			}
			bool focused = focusedControl == id || (focusName != null && namedControls.ContainsKey(focusName) && namedControls[focusName] == id);
			// Unity edits the text at the cursor from keyboard events; here typed text is only
			// appended to the end of the focused field.
			if (focused && pendingType != null && enabled) {
				text += pendingType;
				pendingType = null;
			}
			Record("textfield \"" + text + "\"");
			return text;
		}

		internal static float DoSlider(float value, float min, float max) {
			int id = controlCount++;
			if (Hit("slider", null, null)) {
				focusedControl = id;
			}
			float typed;
			if (focusedControl == id && pendingType != null && enabled
				&& float.TryParse(pendingType, NumberStyles.Float, CultureInfo.InvariantCulture, out typed)) {
				// Unity sets a slider by dragging; here a typed number sets it, clamped between
				// the smaller and larger bound, so typing 5 into a 0..1 slider gives 1.
				value = Mathf.Clamp(typed, Mathf.Min(min, max), Mathf.Max(min, max));
				pendingType = null;
			}
			Record("slider " + value.ToString("0.###", CultureInfo.InvariantCulture) + " [" + min + ".." + max + "]" + (enabled ? "" : " (disabled)"));
			return value;
		}

		public static void SetNextControlName(string name) {
			nextControlName = name;
		}

		public static void FocusControl(string name) {
			focusName = name;
		}

		public static void Label(Rect position, string text, GUIStyle style) { DoLabel("label", new GUIContent(text), style); }
		public static bool Button(Rect position, string text) { return DoButton(new GUIContent(text), skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style) { return DoButton(new GUIContent(text), style); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return DoButton(content, style); }

		public static void DrawTexture(Rect position, Texture image) {
			DrawTexture(position, image, ScaleMode.StretchToFill, true);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) {
			DrawTexture(position, image, scaleMode, true);
		}

		/// <summary>
		/// The scale mode and alpha blending are ignored; only the texture's name and rect are
		/// recorded.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) {
			if (image != null) {
				Record("texture " + image.name + " " + position);
			}
		}

		/// <summary>
		/// Unity's group clips the controls inside it and offsets their positions; this stub does
		/// neither.
		/// </summary>
		public static void BeginGroup(Rect position) {
		}

		public static void EndGroup() {
		}
	}

	public static class GUILayout {
		public static GUILayoutOption Width(float w) { return new GUILayoutOption("width", w); }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption("height", h); }
		/// <summary>
		/// Unity's MinWidth sets only a lower bound, but here it is recorded as a fixed width, so
		/// GetRect returns exactly that width.
		/// </summary>
		public static GUILayoutOption MinWidth(float w) { return new GUILayoutOption("width", w); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption("expand", 0); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption("expand", 0); }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.DoLabel("label", new GUIContent(text), GUI.skin.label); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.DoLabel("label", new GUIContent(text), style); }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.DoLabel("box", new GUIContent(text), style); }
		public static void Box(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.DoLabel("box", content, style); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.DoButton(new GUIContent(text), GUI.skin.button); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoButton(new GUIContent(text), style); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoButton(content, style); }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.DoTextField(text); }
		public static float HorizontalSlider(float value, float min, float max, params GUILayoutOption[] options) { return GUI.DoSlider(value, min, max); }

		public static void Space(float pixels) {
		}

		public static void FlexibleSpace() {
		}

		public static void BeginHorizontal(params GUILayoutOption[] options) {
		}

		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) {
		}

		public static void EndHorizontal() {
		}

		public static void BeginVertical(params GUILayoutOption[] options) {
		}

		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) {
		}

		public static void EndVertical() {
		}

		public static void BeginArea(Rect screenRect) {
		}

		public static void BeginArea(Rect screenRect, GUIStyle style) {
		}

		public static void EndArea() {
		}

		/// <summary>
		/// Unity returns the position as moved by the user's scrolling; this stub returns it
		/// unchanged.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) {
			return scrollPosition;
		}

		public static void EndScrollView() {
		}
	}

	public static class GUILayoutUtility {
		public static Rect GetRect(GUIContent content, GUIStyle style, params GUILayoutOption[] options) {
			Vector2 size = style.CalcSize(content);
			foreach (GUILayoutOption option in options) {
				if (option.kind == "width") {
					size.x = option.value;
				} else if (option.kind == "height") {
					size.y = option.value;
				}
			}
			return new Rect(0, 0, size.x, size.y);
		}
	}

	public static class GUIUtility {
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot) {
			Matrix4x4 s = Matrix4x4.identity;
			s[0, 0] = scale.x;
			s[1, 1] = scale.y;
			s[0, 3] = pivot.x - scale.x * pivot.x;
			s[1, 3] = pivot.y - scale.y * pivot.y;
			GUI.matrix = s * GUI.matrix;
		}

		public static void RotateAroundPivot(float angle, Vector2 pivot) {
			float c = Mathf.Cos(angle * Mathf.Deg2Rad), s = Mathf.Sin(angle * Mathf.Deg2Rad);
			Matrix4x4 r = Matrix4x4.identity;
			r[0, 0] = c;
			r[0, 1] = -s;
			r[1, 0] = s;
			r[1, 1] = c;
			r[0, 3] = pivot.x - c * pivot.x + s * pivot.y;
			r[1, 3] = pivot.y - s * pivot.x - c * pivot.y;
			GUI.matrix = r * GUI.matrix;
		}
	}
}

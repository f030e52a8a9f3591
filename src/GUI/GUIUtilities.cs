/*
 * Static helpers for Unity's immediate mode GUI, meant to be called from OnGUI drawing code.
 * BeginCenter and EndCenter must be called as a pair; whatever is laid out between them is
 * centered by flexible space on all four sides. The Button overloads forward to GUILayout or GUI,
 * and the text-only one uses the shared default button style.
 */
using UnityEngine;

/// <summary>
/// Small helpers for the immediate mode GUI: styled buttons, centering, colors, scrolling and raw hotkeys.
/// </summary>
public static class GUIUtilities {
	/// <summary>
	/// Changes and returns the given style object itself, so every caller sharing that style sees
	/// the new color.
	/// </summary>
	public static GUIStyle SetTextColor(GUIStyle style, Color color) {
		style.normal.textColor = color;
		style.hover.textColor = color;
		style.active.textColor = color;
		style.focused.textColor = color;
		return style;
	}

	public static void BeginCenter() {
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
	}

	public static void EndCenter() {
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
	}

	public static bool Button(string text) {
		return GUILayout.Button(text, Styles.get.defaultButton);
	}

	public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) {
		return GUILayout.Button(text, style, options);
	}

	public static bool Button(GUIContent content, GUIStyle style) {
		return GUILayout.Button(content, style);
	}

	public static bool Button(Rect rect, string text, GUIStyle style) {
		return GUI.Button(rect, text, style);
	}

	public static bool Button(Rect rect, GUIContent content, GUIStyle style) {
		return GUI.Button(rect, content, style);
	}

	public static Rect CenterScreenRect(Rect rect, Rect screen) {
		// For example, a 400x200 rect on a 1024x768 screen lands at (312, 284).
		return new Rect(screen.x + (screen.width - rect.width) / 2f, screen.y + (screen.height - rect.height) / 2f, rect.width, rect.height);
	}

	public static void ApplyMouseScroll(ref Vector2 scroll) {
		// Wheel movement is scaled by 100 and subtracted from y, then clamped at 0 so the view
		// cannot scroll above the top; no upper limit is applied here.
		scroll.y = Mathf.Max(0f, scroll.y - Input.GetAxis("Mouse ScrollWheel") * 100f);
	}

	public static bool HotkeyRaw(string key) {
		return Input.GetKeyDown(key);
	}
}

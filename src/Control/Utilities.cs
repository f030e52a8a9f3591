using UnityEngine;

/// <summary>
/// Small helpers for transforms, angles and rects.
/// </summary>
public static class Utilities {
	/// <summary>
	/// Depth-first search for the transform with that name below (and including) root.
	/// </summary>
	public static Transform FindTransformByName(Component root, string name) {
		Transform t = root.transform;
		if (t.name == name) {
			return t;
		}
		for (int i = 0; i < t.childCount; i++) {
			Transform found = FindTransformByName(t.GetChild(i), name);
			if (found) {
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Signed angle in degrees (-180..180] on the ground plane from direction b to direction a.
	/// </summary>
	public static float AngleBetween(Vector3 a, Vector3 b) {
		float angle = (Mathf.Atan2(a.z, a.x) - Mathf.Atan2(b.z, b.x)) * Mathf.Rad2Deg;
		if (angle > 180) {
			angle -= 360;
		} else if (angle <= -180) {
			angle += 360;
		}
		return angle;
	}

	public static Rect Scale(Rect rect, float scale) {
		return Scale(rect, scale, true);
	}

	/// <summary>
	/// Scales the rect around its centre, or its top left corner when not centered.
	/// </summary>
	public static Rect Scale(Rect rect, float scale, bool centered) {
		Rect result = Scale(rect, scale, scale);
		if (centered) {
			result.x = rect.center.x - result.width / 2;
			result.y = rect.center.y - result.height / 2;
		}
		return result;
	}

	/// <summary>
	/// Scales width and height, keeping the top left corner.
	/// </summary>
	public static Rect Scale(Rect rect, float x, float y) {
		return new Rect(rect.x, rect.y, rect.width * x, rect.height * y);
	}

	public static Rect ModifyRect(Rect rect, float dx, float dy, float dwidth, float dheight) {
		return new Rect(rect.x + dx, rect.y + dy, rect.width + dwidth, rect.height + dheight);
	}

	public static bool RectContainsPoint(Rect rect, Vector2 point) {
		return rect.Contains(point);
	}
}

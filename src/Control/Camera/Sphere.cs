using UnityEngine;

/// <summary>
/// A ball in the world the camera keeps in view.
/// </summary>
public class Sphere {
	public Vector3 center;
	public float radius;

	public Sphere(Vector3 center, float radius) {
		this.center = center;
		this.radius = radius;
	}
}

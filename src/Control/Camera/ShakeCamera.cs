using UnityEngine;

/// <summary>
/// Camera effect that shakes the camera by up to magnitude, speed times a second.
/// </summary>
public class ShakeCamera {
	private Vector3 magnitude;
	private float speed;

	public ShakeCamera(Vector3 magnitude, float speed) {
		this.magnitude = magnitude;
		this.speed = speed;
	}

	public Vector3 offset {
		get {
			float phase = Time.time * speed * 2 * Mathf.PI;
			return new Vector3(magnitude.x * Mathf.Sin(phase), magnitude.y * Mathf.Sin(phase * 1.3f + 1), magnitude.z * Mathf.Sin(phase * 0.7f + 2));
		}
	}
}

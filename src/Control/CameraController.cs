using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The camera: each frame it looks at the primary behaviour's sphere from the side given by azimuth, shaken by its effects.
/// </summary>
public class CameraController : Singleton<CameraController> {
	private const float elevation = 15 * Mathf.Deg2Rad;
	private const float halfFieldOfView = 30 * Mathf.Deg2Rad;

	public float azimuth = 0;

	private ShowSphere primaryBehaviour;
	private Dictionary<ShakeCamera, float> effects = new Dictionary<ShakeCamera, float>();

	public static CameraController main {
		get { return get; }
	}

	public Rect screenRect {
		get { return new Rect(0, 0, Screen.width, Screen.height); }
	}

	public float screenHeight {
		get { return Screen.height; }
	}

	public void SetPrimaryBehaviour(ShowSphere behaviour) {
		primaryBehaviour = behaviour;
	}

	public void AddEffect(ShakeCamera effect) {
		AddEffect(effect, float.PositiveInfinity);
	}

	/// <summary>
	/// Adds the effect for that many seconds.
	/// </summary>
	public void AddEffect(ShakeCamera effect, float seconds) {
		effects[effect] = Time.time + seconds;
	}

	public void ClearEffects() {
		effects.Clear();
	}

	void Update() {
		if (primaryBehaviour == null) {
			return;
		}
		Sphere sphere = primaryBehaviour.sphere;
		Vector3 direction = new Vector3(Mathf.Sin(azimuth) * Mathf.Cos(elevation), Mathf.Sin(elevation), Mathf.Cos(azimuth) * Mathf.Cos(elevation));
		transform.position = sphere.center + direction * sphere.radius / Mathf.Sin(halfFieldOfView);
		transform.LookAt(sphere.center);
		foreach (ShakeCamera effect in new List<ShakeCamera>(effects.Keys)) {
			if (effects[effect] < Time.time) {
				effects.Remove(effect);
			} else {
				transform.position += effect.offset;
			}
		}
	}
}

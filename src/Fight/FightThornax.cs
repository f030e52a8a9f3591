using UnityEngine;

/// <summary>
/// A thornax in flight. Controls its movement, direction and collision.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(SphereCollider))]
public class FightThornax : MonoBehaviour {

	/// <summary>
	/// The speed in unity_units/sec.
	/// </summary>
	public float speed = 10f;

	/// <summary>
	/// Speed in unity_units/sec. when the thornax was fired from close range.
	/// </summary>
	public float fastSpeed = 25f;

	/// <summary>
	/// True if thornax was fired from close range, and will therefore fly
	/// at the faster speed.
	/// </summary>
	public bool firedFromShortRange = false;

	/// <summary>
	/// When the thornax collides with something, we need to know who shot it,
	/// this is done by setting the shooter variable to a reference of the shooter.
	/// </summary>
	[HideInInspector]
	public Glatorian shooter;

	private Transform cachedTransform;
	private float timeOfBirth;

	/// <summary>
	/// Starts as a kinematic trigger, so Update moves it directly and hits arrive through
	/// OnTriggerEnter instead of physics contacts.
	/// </summary>
	void Awake() {
		collider.isTrigger = true;
		rigidbody.isKinematic = true;
		cachedTransform = transform;
		// Age is counted from Awake; after 10 seconds the thornax destroys itself whether it hit
		// something or not.
		timeOfBirth = Time.time;
	}

	void Update() {
		// Once a hit turns kinematic off, physics drives the thornax and this translation stops.
		if (rigidbody.isKinematic) {
			cachedTransform.Translate(Vector3.forward * speed * Time.deltaTime);
		}

		// We want to avoid overflooding the scene with thornaxes.
		if (Time.time - timeOfBirth > 10) {
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider other) {
		Puppet puppet = other.GetComponent(typeof(Puppet)) as Puppet;
		if (puppet) {
			Glatorian attacked = puppet.agent as Glatorian;
			if (attacked && !attacked.isDodging) {
				// After 0.1 s the collider turns solid, so OnCollisionEnter can bounce it off the
				// ground.
				Invoke("DisableTrigger", 0.1f);
				rigidbody.isKinematic = false;
				rigidbody.useGravity = true;
				Vector3 impact = Random.onUnitSphere;
				// Forcing z <= 0 and y >= 0 makes the knock-back point backwards and upwards
				// relative to the flight, before it is turned into world space.
				impact.z = Mathf.Abs(impact.z) * -1;
				impact.y = Mathf.Abs(impact.y);
				impact = rigidbody.transform.TransformDirection(impact);
				rigidbody.AddForce(impact * 400);
				rigidbody.angularVelocity = Random.onUnitSphere * Random.Range(1f, 10f);
				FightController.get.Hit(shooter, firedFromShortRange ? FightController.AttackType.THORNAX_CLOSE : FightController.AttackType.THORNAX);
			}
			else if (attacked) {
				// A dodged thornax only counts the dodge and keeps flying.
				attacked.fightStats.dodges++;
			}
		}
	}

	void DisableTrigger() {
		collider.isTrigger = false;
	}

	void OnCollisionEnter(Collision collision) {
		// Bounce off the ground in a random upward direction, keeping the speed.
		if (collision.gameObject.layer == Globals.GroundLayer) {
			Vector3 newVelocity = Random.onUnitSphere;
			// Adding 0.5 keeps the upward part at least 0.5 before normalizing, so every bounce
			// rises; only the direction changes, not the speed.
			newVelocity.y = Mathf.Abs(newVelocity.y) + 0.5f;
			rigidbody.velocity = newVelocity.normalized * rigidbody.velocity.magnitude;
		}
	}
}

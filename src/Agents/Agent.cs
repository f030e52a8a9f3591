/*
 * A Unity component for one character. Setting templateID builds a child puppet object carrying a
 * collider, a Puppet that points back here, a MeshRenderer and named locator children at fixed
 * offsets. visible switches every renderer below the agent and is also applied to each new puppet.
 * Update advances the AnimationController every frame. The Play and Blend calls reach BlendAt with
 * a normalized time of 0.
 */
using UnityEngine;

/// <summary>
/// A character in the world: moves, turns, shows a puppet built from its template and plays its animations.
/// </summary>
public class Agent : MonoBehaviour {
	/// <summary>
	/// A parallel array with locatorPositions: locator i is placed at offset i under the puppet, so
	/// both arrays must stay the same length.
	/// </summary>
	private static string[] locators = { "Root", "SpikeBallMount_Loc", "Effect_LightImpact_Loc", "Effect_HeavyImpact_Loc" };
	private static Vector3[] locatorPositions = {
		new Vector3(0, 1.0f, 0), new Vector3(0.4f, 1.2f, 0.6f), new Vector3(0, 1.5f, 0.8f), new Vector3(0, 1.2f, 0.8f)
	};

	public AgentTemplate template = new AgentTemplate();
	public Scene scene;
	public AnimationController animationController = new AnimationController();

	private TemplateID _templateID;
	private bool _visible = true;
	private Puppet _puppet;
	private BoxCollider _puppetCollider;

	public Vector3 position {
		get { return transform.position; }
		set { transform.position = value; }
	}

	public Puppet puppet {
		get { return _puppet; }
	}

	public Collider puppetCollider {
		get { return _puppetCollider; }
	}

	/// <summary>
	/// Shows or hides every renderer of the agent.
	/// </summary>
	public bool visible {
		get { return _visible; }
		set {
			_visible = value;
			// The search starts at the agent's own object and covers the puppet's MeshRenderer. A
			// later puppet picks up _visible when it is created.
			foreach (Component r in GetComponentsInChildren(typeof(Renderer))) {
				(r as Renderer).enabled = value;
			}
		}
	}

	/// <summary>
	/// Setting it replaces the puppet by one built for that template.
	/// </summary>
	public TemplateID templateID {
		get { return _templateID; }
		set {
			_templateID = value;
			// Unity runs Destroy at the end of the frame, so the old puppet can still exist
			// alongside the new one until then.
			if (_puppet) {
				Destroy(_puppet.gameObject);
			}
			// Named after the enum value, as in "Skrall Puppet", and parented at the agent's
			// origin with no local rotation.
			GameObject go = new GameObject(value + " Puppet");
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			// A centre of y 1 with height 2 makes the collider span 0 to 2 above the agent's feet,
			// 1 wide and 1 deep.
			_puppetCollider = go.AddComponent(typeof(BoxCollider)) as BoxCollider;
			_puppetCollider.center = new Vector3(0, 1, 0);
			_puppetCollider.size = new Vector3(1, 2, 1);
			_puppet = go.AddComponent(typeof(Puppet)) as Puppet;
			_puppet.agent = this;
			(go.AddComponent(typeof(MeshRenderer)) as Renderer).enabled = _visible;
			for (int i = 0; i < locators.Length; i++) {
				Transform locator = new GameObject(locators[i]).transform;
				locator.parent = go.transform;
				locator.localPosition = locatorPositions[i];
				locator.localRotation = Quaternion.identity;
			}
		}
	}

	public virtual bool inScene {
		// This works because Scene's values are spelled like the level names: FightArena matches
		// only while the level named "FightArena" is loaded.
		get { return Application.loadedLevelName == scene.ToString(); }
	}

	public Vector3 TransformDirection(Vector3 direction) {
		return transform.TransformDirection(direction);
	}

	public void LookAt(GameObject target) {
		LookAt(target.transform.position);
	}

	/// <summary>
	/// Turns on the ground plane towards the point.
	/// </summary>
	public void LookAt(Vector3 point) {
		// Dropping y keeps the turn to the ground plane. If the point is straight above, below or
		// at the agent, the direction is zero and the rotation is kept.
		Vector3 direction = point - position;
		direction.y = 0;
		if (direction.sqrMagnitude > 0) {
			transform.rotation = Quaternion.LookRotation(direction);
		}
	}

	/// <summary>
	/// An override that does not call base.Update stops the agent's animations from advancing.
	/// </summary>
	protected virtual void Update() {
		animationController.Advance(Time.deltaTime);
	}

	public void BlendAnimation(string name, float time) {
		BlendAnimation(name, time, true);
	}

	public void BlendAnimation(string name, float time, bool loop) {
		animationController.BlendAt(name, time, loop, 0);
	}

	/// <summary>
	/// A blend time of 0 makes the switch instant: the new clip takes full weight and the others
	/// drop out at the next Advance.
	/// </summary>
	public void PlayAnimation(string name) {
		PlayAnimation(name, true);
	}

	public void PlayAnimation(string name, bool loop) {
		animationController.BlendAt(name, 0, loop, 0);
	}
}

/*
 * Shows or hides this object and its children based on league progress. Visibility is computed at
 * Start and again on each "GlatorianSelected" signal. Hiding turns off renderers, makes colliders
 * triggers and moves the object to the ignore-raycast layer, so ChooseGlatorian.OnMouseDown
 * ignores clicks on it.
 */
using UnityEngine;

public class HideUnlessLeague : MonoBehaviour {
	public GlatorianLeague.ID league;
	public GlatorianLeague.ID inLeague;
	public bool alwaysOn;
	/// <summary>
	/// Used as is only when this object has no ChooseGlatorian component.
	/// </summary>
	private GlatorianID glatorianID = GlatorianID.MataNui;

	void Start() {
		ChooseGlatorian script = GetComponent(typeof(ChooseGlatorian)) as ChooseGlatorian;
		if (script) {
			glatorianID = script.glatorianID;
		}

		SetVisibility();
	}

	void OnEnable() {
		// Listen to signals
		GameController.get.signalEvent += Signal;
	}

	void OnDisable() {
		if (GameController.exist) {
			// Stop listening to signals
			GameController.get.signalEvent -= Signal;
		}
	}

	void Signal(string signal) {
		if (signal == "GlatorianSelected") {
			SetVisibility();
		}
	}

	void SetVisibility() {
		// Visible when league is completed and the avatar's best league is at least inLeague. For
		// example, with inLeague LEAGUE_THREE and a best league of LEAGUE_FOUR, this passes.
		bool enabled = InfoController.get.IsVariableSet(string.Format("League{0} completed", league)) & PlayerProfileController.get.currentProfile.GetAvatar(glatorianID).bestFightOpponent.league >= inLeague;
		// alwaysOn overrides both checks.
		enabled |= alwaysOn;

		foreach (Renderer renderer in GetComponentsInChildren(typeof(Renderer))) {
			renderer.enabled = enabled;
		}

		foreach (Collider collider in GetComponentsInChildren(typeof(Collider))) {
			collider.isTrigger = !(enabled);
		}
		
		gameObject.layer = enabled ? 0 : Globals.IgnoreRaycastLayer;
	}
}

using UnityEngine;

/// <summary>
/// Handles the choosing of a Glatorian to be used as
/// the player instead of the default Skrall.
/// </summary>
public class ChooseGlatorian : MonoBehaviour {

	public GlatorianID glatorianID = GlatorianID.Gresh;

	void OnMouseDown() {
		// Clicks are ignored while the GUI waits for the user or when the collider is a trigger.
		if (!GUIController.get.waitingForUser && !collider.isTrigger) {
			// The avatar is set before the signal is sent.
			PlayerProfileController.get.currentProfile.SetAvatar(glatorianID);

			GameController.get.SendSignal("GlatorianSelected");
			AudioController.get.PlaySound("Small Clang when clicking on shields 1");
		}
	}
}

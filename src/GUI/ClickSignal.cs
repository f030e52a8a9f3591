using UnityEngine;

/// <summary>
/// Sends its signal when the object is clicked, unless the GUI waits for the user.
/// </summary>
public class ClickSignal : MonoBehaviour {
	public string signal;

	void OnMouseDown() {
		if (!GUIController.get.waitingForUser) {
			GameController.get.SendSignal(signal);
		}
	}
}

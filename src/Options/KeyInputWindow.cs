using UnityEngine;

/// <summary>
/// Waits for the next key pressed and binds it to one binding of a set.
/// </summary>
public class KeyInputWindow : GUIWindow {
	private string title;
	private KeyBindingSet set;
	private string bindingName;

	public KeyInputWindow(string title, KeyBindingSet set, string bindingName) {
		this.title = title;
		this.set = set;
		this.bindingName = bindingName;
	}

	public override void Draw(GUIController.GUIBlock block) {
		if (Input.keyDownName != null) {
			set.Find(bindingName).binding = Input.keyDownName;
			GUIController.get.CloseBlock(block, 0f);
			return;
		}
		GUILayout.BeginArea(GUIUtilities.CenterScreenRect(new Rect(0, 0, 400, 150), new Rect(0, 0, Screen.width, Screen.height)), GUI.skin.window);
		GUILayout.Label(title);
		GUILayout.Label(Local.STR[bindingName] + ": " + set.Get(bindingName));
		GUILayout.EndArea();
	}
}

/*
 * Draws a 400x200 window centered on the screen, showing the title, the message and a
 * right-aligned row with one button per option. Clicking a button removes the block at once, with
 * no fade, and then runs that option's callback if it has one.
 */
using UnityEngine;
using System;

/// <summary>
/// A centered message window with a title and buttons; a button closes it and calls its callback.
/// </summary>
public class Notification : GUIWindow {
	public class Option {
		public string text;
		public Action callback;
	}

	private string message;
	private string title;
	private Option[] options;

	public Notification(string message, string title, Option[] options) {
		this.message = message;
		this.title = title;
		this.options = options;
	}

	public static Option OKButton(string text, Action callback) {
		Option option = new Option();
		option.text = text;
		option.callback = callback;
		return option;
	}

	public override void Draw(GUIController.GUIBlock block) {
		GUILayout.BeginArea(GUIUtilities.CenterScreenRect(new Rect(0, 0, 400, 200), new Rect(0, 0, Screen.width, Screen.height)), GUI.skin.window);
		GUILayout.Label(title);
		GUILayout.Label(message);
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		foreach (Option option in options) {
			if (GUILayout.Button(option.text)) {
				// The block is removed before the callback runs, so a callback that shows another
				// notification adds it after this one is already gone.
				GUIController.get.CloseBlock(block, 0f);
				if (option.callback != null) {
					option.callback();
				}
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
}

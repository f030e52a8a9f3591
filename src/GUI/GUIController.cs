/*
 * Keeps an ordered list of GUI blocks, each a draw callback with its own alpha, and draws them on
 * every OnGUI pass in the order they were opened. Update moves each alpha toward 1 or 0 at its
 * fade speed and drops a closing block once it reaches 0. While a modal block is open, blocks
 * opened before the newest such block draw with controls disabled, and waitingForUser reports
 * true. Closing blocks always draw disabled.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Draws the open GUI blocks each frame in opening order, fading them in and out; a modal block waits for the user.
/// </summary>
public class GUIController : Singleton<GUIController> {
	public delegate void DrawCustomBlock(GUIBlock block);

	public class GUIBlock {
		public DrawCustomBlock draw;
		public bool modal;
		public float alpha;
		public float fadeSpeed;
		public bool closing;
	}

	private const float defaultFadeSeconds = 0.25f;
	private List<GUIBlock> blocks = new List<GUIBlock>();

	public bool waitingForUser {
		get {
			foreach (GUIBlock block in blocks) {
				if (block.modal && !block.closing) {
					return true;
				}
			}
			return false;
		}
	}

	public GUIBlock ShowBlock(DrawCustomBlock draw) {
		return ShowBlock(draw, defaultFadeSeconds, false);
	}

	public GUIBlock ShowBlock(DrawCustomBlock draw, float fadeSeconds) {
		return ShowBlock(draw, fadeSeconds, false);
	}

	public GUIBlock ShowBlock(DrawCustomBlock draw, bool modal) {
		return ShowBlock(draw, defaultFadeSeconds, modal);
	}

	private GUIBlock ShowBlock(DrawCustomBlock draw, float fadeSeconds, bool modal) {
		GUIBlock block = new GUIBlock();
		block.draw = draw;
		block.modal = modal;
		// A fade of 0.25 s gives speed 4, so alpha climbs from 0 to 1 in a quarter second; zero or
		// negative seconds show the block at once at full alpha with no fade.
		block.alpha = fadeSeconds > 0f ? 0f : 1f;
		block.fadeSpeed = fadeSeconds > 0f ? 1f / fadeSeconds : 0f;
		blocks.Add(block);
		return block;
	}

	public void CloseBlock(GUIBlock block) {
		CloseBlock(block, defaultFadeSeconds);
	}

	public void CloseBlock(GUIBlock block, float fadeSeconds) {
		if (fadeSeconds > 0f) {
			block.closing = true;
			// A negative speed fades the block out; until Update removes it at alpha 0, OnGUI
			// still draws it, with controls disabled.
			block.fadeSpeed = -1f / fadeSeconds;
		} else {
			blocks.Remove(block);
		}
	}

	public void ShowNotification(string message, string title, Notification.Option[] options) {
		ShowWindow(new Notification(message, title, options), true);
	}

	public void ShowWindow(GUIWindow window, bool modal) {
		ShowBlock(window.Draw, modal);
	}

	void Update() {
		// Loops over a copy because removing from the list while enumerating it would throw.
		foreach (GUIBlock block in blocks.ToArray()) {
			block.alpha = Mathf.Clamp01(block.alpha + block.fadeSpeed * Time.deltaTime);
			if (block.closing && block.alpha <= 0f) {
				blocks.Remove(block);
			}
		}
	}

	void OnGUI() {
		GUIBlock topModal = null;
		foreach (GUIBlock block in blocks) {
			if (block.modal && !block.closing) {
				topModal = block;
			}
		}
		bool below = topModal != null;
		// Walks a copy because a block's draw callback may open or close blocks, as Notification
		// does, while the list is being drawn.
		foreach (GUIBlock block in blocks.ToArray()) {
			if (block == topModal) {
				below = false;
			}
			GUI.color = new Color(1f, 1f, 1f, block.alpha);
			GUI.enabled = !below && !block.closing;
			block.draw(block);
			GUI.enabled = true;
			GUI.color = Color.white;
			GUI.contentColor = Color.white;
			GUI.matrix = Matrix4x4.identity;
		}
	}
}

/*
 * A singleton that fades the screen. Load starts DoLoad unless a load is already running. DoLoad
 * raises fade from near 0 to 1 over 0.5 s, loads the level, and lowers fade back to 0 over 0.5 s.
 * While fade is above 0, OnGUI draws a full-screen black texture with fade as its alpha.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads a scene between a fade out and a fade in of half a second each.
/// </summary>
public class LevelLoader : Singleton<LevelLoader> {
	private const float fadeTime = 0.5f;

	private bool loading;
	private float fade;
	private Texture2D black;

	public bool isLoading {
		get { return loading; }
	}

	public bool isFading {
		get { return fade > 0f; }
	}

	void Awake() {
		black = new Texture2D(1, 1);
		black.name = "Fade";
	}

	public void Load(Scene scene) {
		Load(scene.ToString());
	}

	public void Load(string levelName) {
		// A call during the fade-out is ignored. loading clears one frame after the level load, so
		// a call during the fade-in starts another load.
		if (!loading) {
			StartCoroutine(DoLoad(levelName));
		}
	}

	IEnumerator DoLoad(string levelName) {
		loading = true;
		for (float t = 0f; t < fadeTime; t += Time.deltaTime) {
			// The 0.01 floor keeps isFading true from the very first frame, when t is 0.
			fade = Mathf.Max(t / fadeTime, 0.01f);
			yield return null;
		}
		fade = 1f;
		Application.LoadLevel(levelName);
		yield return null;
		loading = false;
		for (float t = fadeTime; t > 0f; t -= Time.deltaTime) {
			fade = t / fadeTime;
			yield return null;
		}
		fade = 0f;
	}

	void OnGUI() {
		if (isFading) {
			// The lowest GUI depth draws the black overlay above other OnGUI output.
			GUI.depth = -1000;
			Color color = GUI.color;
			GUI.color = new Color(0f, 0f, 0f, fade);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), black);
			GUI.color = color;
		}
	}
}

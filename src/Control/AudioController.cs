using UnityEngine;

/// <summary>
/// Plays the game's sounds (here: prints them) at the master volume.
/// </summary>
public class AudioController : Singleton<AudioController> {
	private float _masterVolume = 1;

	public float masterVolume {
		get { return _masterVolume; }
		set { _masterVolume = Mathf.Clamp01(value); }
	}

	public void PlaySound(string name) {
		Host.Print("sound: " + name);
	}
}

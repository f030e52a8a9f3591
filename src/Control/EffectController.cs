using UnityEngine;

/// <summary>
/// Plays the game's particle effects at a transform (here: prints them).
/// </summary>
public class EffectController : Singleton<EffectController> {
	public void PlayEffect(string name, Transform at) {
		PlayEffect(name, at, true);
	}

	public void PlayEffect(string name, Transform at, bool attach) {
		Host.Print("effect: " + name);
	}
}

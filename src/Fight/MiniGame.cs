using UnityEngine;

/// <summary>
/// A game mode played in its own scene; playing while the game runs.
/// </summary>
public abstract class MiniGame : MonoBehaviour {
	protected bool _playing;

	public bool playing {
		get { return _playing; }
	}

	public abstract string continueButtonTexture { get; }

	public abstract void ForceEndGame();
}

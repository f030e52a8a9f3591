using System;

/// <summary>
/// The signal bus: every listener of signalEvent gets each signal sent.
/// </summary>
public class GameController : Singleton<GameController> {
	public event Action<string> signalEvent;

	public void SendSignal(string signal) {
		if (signalEvent != null) {
			signalEvent(signal);
		}
	}
}

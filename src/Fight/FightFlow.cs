using System.Collections;
using UnityEngine;

/// <summary>
/// Handles the flow between the different states in the Fight game mode.<para/>
/// The Fight game mode works like this:
/// <list type="">
///   <item>Choose opponent</item>
///   <item>Start the fight</item>
///   <item>Somebody looses the fight</item>
///   <item>Show end screen</item>
///   <item>Exit or do it all over again</item>
/// </list>
/// </summary>
public class FightFlow : MonoBehaviour {
	
	/// <summary>
	/// State in which a player is selecting which
	/// Glatorian to fight.
	/// </summary>
	public static string chooseOpponentState = "ChooseOpponent";

	/// <summary>
	/// State when the intro animation between the 2 Glatorian is happening.
	/// </summary>
	public static string fightIntroState = "FightIntro";

	/// <summary>
	/// State when the fight between the 2 Glatorian is going on.
	/// </summary>
	public static string startFightState = "StartFight";

	/// <summary>
	/// The state after the player wins the fight,
	/// which is when he has defeated his opponent.
	/// </summary>
	public static string fightWonState = "FightWon";

	/// <summary>
	/// The state after the player looses the fight,
	/// which is when he was defeated.
	/// </summary>
	public static string fightLostState = "FightLost";

	/// <summary>
	/// This state is used to show the end screen.
	/// </summary>
	public static string endFightState = "EndFight";


	/// <summary>
	/// Subscribing before sending means this component's own handler receives the first signal and
	/// starts the combat.
	/// </summary>
	void Start() {
		GameController.get.signalEvent += Signal;
		SendStateSignal(chooseOpponentState);
	}

	void OnDisable() {
		// Unsubscribes only while a GameController still exists.
		if (GameController.exist) {
			GameController.get.signalEvent -= Signal;
		}
	}

	/// <summary>
	/// State signals are "s_" + the state name, compared case-insensitively. Win and loss signals
	/// carry a suffix, so they are matched by prefix and lead on to the end screen.
	/// </summary>
	void Signal(string signal) {
		if (SignalMatchesState(signal, chooseOpponentState)) {
			FightController.get.StartCombat();
		}
		else if (SignalMatchesState(signal, endFightState)) {
			StartCoroutine(ShowEndScreenDelayed(0.5f));
		}
		else if (signal.StartsWith("s_" + fightWonState + "_") || signal.StartsWith("s_" + fightLostState + "_")) {
			SendStateSignal(endFightState);
		}
	}

	bool SignalMatchesState(string signal, string state) {
		// For example, "s_fightintro" matches "FightIntro", while "FightIntro" without the prefix
		// does not.
		return signal.StartsWith("s_") && signal.Substring("s_".Length).ToLower() == state.ToLower();
	}

	void SendStateSignal(string state) {
		GameController.get.SendSignal("s_" + state);
	}

	IEnumerator ShowEndScreenDelayed(float delay) {
		// The delay is counted in game time.
		float endTime = Time.time + delay;
		while (Time.time < endTime) {
			yield return null;
        }
		GUIController.get.ShowBlock(new GUIController.DrawCustomBlock(EndScreen), true);
	}

	void EndScreen(GUIController.GUIBlock me) {
		GUILayout.BeginArea(Utilities.Scale(CameraController.get.screenRect, 0.75f, true), GUI.skin.window);
		GUIUtilities.BeginCenter();

		// Display stats.
		Glatorian player = FightController.get.player1;
		Glatorian opponent = FightController.get.player2;
		// After a loss the opponent's GameObject name is shown.
		string winner = FightController.get.winner == player ? Local.STR["You"] : opponent.name;
		GUILayout.Label(winner + " " + Local.STR["won"] + "!");
		GUILayout.Space(10f);
		GUILayout.Label(Local.STR["Statistics"] + ":");
		FightStats stats = player.fightStats;
		StatLabel(Local.STR["LightHits"], stats.lightHits, stats.lightAttacks);
		StatLabel(Local.STR["HeavyHits"], stats.heavyHits, stats.heavyAttacks);
		StatLabel(Local.STR["ThornaxHits"], stats.thornaxHits, stats.thornaxAttacks);
		StatCountLabel(Local.STR["AttacksParried"], stats.parries);
		StatCountLabel(Local.STR["AttacksDodged"], stats.dodges);
		GUILayout.Space(20f);

		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// Try Again appears only after a loss. It hides the screens and restarts combat with the
		// same glatorians.
		if (FightController.get.winner != player) {
			if (GUIUtilities.Button(new GUIContent(AssetController.get.GetTexture2DByName("Challenge"), Local.STR["TryAgain"]), Styles.get.iconButton)) {
				GameController.get.SendSignal("s_HideAll");
				GUIController.get.CloseBlock(me, 0f);
				FightController.get.StartCombat();
			}
			GUILayout.Space(20f);
		}
		if (GUIUtilities.Button(new GUIContent(AssetController.get.GetTexture2DByName("Exit"), Local.STR["Exit"]), Styles.get.iconButton)) {
			GUIController.get.CloseBlock(me, 0f);
			FightController.get.ExitCombat();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		GUIUtilities.EndCenter();
		GUILayout.EndArea();
	}

	void StatLabel(string label, int successful, int total) {
		GUILayout.BeginHorizontal();
		GUILayout.Label(label);
		GUILayout.FlexibleSpace();
		// No attempts shows 0%. 3 of 8 gives 37.5, shown as 38%.
		float percents = total != 0 ? (100f * successful / total) : 0;
		GUILayout.Label(successful + " / " + total + " = " + Mathf.Round(percents) + "%");
		GUILayout.EndHorizontal();
	}

	void StatCountLabel(string label, int value) {
		GUILayout.BeginHorizontal();
		GUILayout.Label(label);
		GUILayout.FlexibleSpace();
		GUILayout.Label(value.ToString());
		GUILayout.EndHorizontal();
	}
}

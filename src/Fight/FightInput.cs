/*
 * Turns this player's bound keys into FightController commands for its glatorian each frame while
 * the fight plays. Held move keys repeat their command every frame. A stop goes out only in a
 * frame where some move key was let go and none is still held. The other actions fire on key down,
 * and parry and heal also end on key up.
 */
using System;
using UnityEngine;

/// <summary>
/// Turns one player's bound keys into the fight controller's commands for its glatorian while the fight plays.
/// </summary>
public class FightInput : MonoBehaviour {
	public Glatorian glatorian;
	public PlayerNr player;

	private bool moveReleased;

	void Update() {
		FightController fight = FightController.get;
		if (!fight.playing) {
			return;
		}
		moveReleased = false;
		// The non-short-circuit | checks every move key, so moveReleased sees each release and two
		// held keys both send their command in the same frame.
		bool moving = Move("MoveLeft", fight.MoveLeft) | Move("MoveRight", fight.MoveRight)
			| Move("MoveIn", fight.MoveIn) | Move("MoveOut", fight.MoveOut);
		if (moveReleased && !moving) {
			fight.StopMove(glatorian);
		}
		Press("LightAttack", fight.LightAttack);
		Press("HeavyAttack", fight.HeavyAttack);
		Press("Thornax", fight.ThornaxAttack);
		Press("DodgeIn", fight.DodgeIn);
		Press("DodgeOut", fight.DodgeOut);
		Press("Backroll", fight.Backroll);
		Press("Taunt", fight.Taunt);
		Press("Parry", fight.StartParry);
		Release("Parry", fight.StopParry);
		Press("Heal", fight.StartHeal);
		Release("Heal", fight.StopHeal);
	}

	private string Key(string name) {
		return Options.get.keyBindings.Get((player == PlayerNr.PLAYER1 ? "P1_" : "P2_") + name);
	}

	private bool Move(string name, Action<Glatorian> command) {
		string key = Key(name);
		moveReleased |= Input.GetKeyUp(key);
		if (Input.GetKey(key)) {
			command(glatorian);
			return true;
		}
		return false;
	}

	private void Press(string name, Action<Glatorian> command) {
		if (Input.GetKeyDown(Key(name))) {
			command(glatorian);
		}
	}

	private void Release(string name, Action<Glatorian> command) {
		if (Input.GetKeyUp(Key(name))) {
			command(glatorian);
		}
	}
}

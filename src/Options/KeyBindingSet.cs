/*
 * Stores the fight key bindings as a list of name and Unity key name pairs, filled with defaults
 * for both players when constructed. Each name is an action prefixed with P1_ or P2_, which is how
 * FightInput looks them up, and Options saves and restores each binding under that name.
 */
using System.Collections.Generic;

/// <summary>
/// Both players' fight keys: binding name to Unity key name.
/// </summary>
public class KeyBindingSet {
	public class KeyBinding {
		public string name;
		public string binding;

		public KeyBinding(string name, string binding) {
			this.name = name;
			this.binding = binding;
		}
	}

	public List<KeyBinding> listOfBindings = new List<KeyBinding>();

	public KeyBindingSet() {
		string[] defaults = {
			"P1_MoveLeft", "a", "P1_MoveRight", "d", "P1_MoveIn", "w", "P1_MoveOut", "s", "P1_LightAttack", "f",
			"P1_HeavyAttack", "g", "P1_Thornax", "h", "P1_Parry", "r", "P1_DodgeIn", "q", "P1_DodgeOut", "e",
			"P1_Backroll", "x", "P1_Heal", "c", "P1_Taunt", "t",
			"P2_MoveLeft", "left", "P2_MoveRight", "right", "P2_MoveIn", "up", "P2_MoveOut", "down", "P2_LightAttack", "j",
			"P2_HeavyAttack", "k", "P2_Thornax", "l", "P2_Parry", "i", "P2_DodgeIn", "u", "P2_DodgeOut", "o",
			"P2_Backroll", "m", "P2_Heal", "n", "P2_Taunt", "p"
		};
		// The array alternates name and key, so it is read in pairs.
		for (int i = 0; i < defaults.Length; i += 2) {
			listOfBindings.Add(new KeyBinding(defaults[i], defaults[i + 1]));
		}
	}

	public string Get(string name) {
		// An unknown name makes Find return null, and this line then throws a
		// NullReferenceException.
		return Find(name).binding;
	}

	public KeyBinding Find(string name) {
		return listOfBindings.Find(delegate(KeyBinding b) { return b.name == name; });
	}
}

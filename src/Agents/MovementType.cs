/// <summary>
/// Kinds of movement an agent's template gives a speed for.
/// </summary>
public enum MovementType {
	COMBAT_NORMAL,
	COMBAT_BACKWARDS,
	COMBAT_SIDESTEP,
	COMBAT_BACKROLL,
	COMBAT_DODGE,
}

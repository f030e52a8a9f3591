using System.Collections.Generic;

/// <summary>
/// Movement data of an agent: speeds per movement type and the delays of the combat moves.
/// </summary>
public class AgentTemplate {
	public Movement movement = new Movement();

	public class Movement {
		public Dictionary<MovementType, float> speed = new Dictionary<MovementType, float>() {
			{ MovementType.COMBAT_NORMAL, 3.0f },
			{ MovementType.COMBAT_BACKWARDS, 2.0f },
			{ MovementType.COMBAT_SIDESTEP, 2.5f },
			{ MovementType.COMBAT_BACKROLL, 6.0f },
			{ MovementType.COMBAT_DODGE, 5.0f },
		};
		public float combatBackrollStartDelay = 0.2f;
		public float combatBackrollEndDelay = 0.3f;
		public float combatBackrollThornaxTime = 0.4f;
		public float combatDodgeLeftStartDelay = 0.15f;
		public float combatDodgeLeftEndDelay = 0.25f;
		public float combatDodgeRightStartDelay = 0.15f;
		public float combatDodgeRightEndDelay = 0.25f;
	}
}

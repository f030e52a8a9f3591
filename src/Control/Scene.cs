/// <summary>
/// The scenes of the game, by their level names.
/// </summary>
public enum Scene {
	ShowRoom,
	VulcShowroom,
	FightArena,
	FightGame,
	FightGameTutorial,
	Credits,
	VulcDwelling,
}

/// <summary>
/// The two players of a fight.
/// </summary>
public enum PlayerNr {
	PLAYER1,
	PLAYER2,
}

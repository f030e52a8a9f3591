/// <summary>
/// Layers of the scenes.
/// </summary>
public static class Globals {
	public const int IgnoreRaycastLayer = 2;
	public const int GroundLayer = 8;
	public const int ArenaWallLayer = 9;
	public const int ArenaWallAILayer = 10;
}

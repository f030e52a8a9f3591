/// <summary>
/// Declares a class with an empty body and no members.
/// </summary>
public class GlatorianGameRank_Storage {
}

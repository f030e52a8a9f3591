/// <summary>
/// Declares an empty class that stores and does nothing.
/// </summary>
public class GlatorianAvatarInfo_Storage {
}

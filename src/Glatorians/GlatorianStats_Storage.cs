/// <summary>
/// Declares an empty class whose body contains no members.
/// </summary>
public class GlatorianStats_Storage {
}

/// <summary>
/// An empty class declaration, with no fields or methods at all.
/// </summary>
public class GlatorianBaseInfo_Storage {
}

/// <summary>
/// An empty class that has no state and no methods.
/// </summary>
public class GlatorianInfo_Storage {
}

/// <summary>
/// A window the GUIController shows as a block: it draws itself and closes its block when done.
/// </summary>
public abstract class GUIWindow {
	public abstract void Draw(GUIController.GUIBlock block);
}

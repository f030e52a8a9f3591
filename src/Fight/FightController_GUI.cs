/// <summary>
/// An empty class declaration that holds no state or logic.
/// </summary>
public class FightController_GUI {
}

/// <summary>
/// Declares a class whose body is empty, with no members.
/// </summary>
public class FightController_Movement {
}

/// <summary>
/// The avatar's model standing in the showroom.
/// </summary>
public class ShowRoomGlatorian : Glatorian {
}

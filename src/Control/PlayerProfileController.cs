/// <summary>
/// Holds the player's profile, loaded from the save on first use.
/// </summary>
public class PlayerProfileController : Singleton<PlayerProfileController> {
	private PlayerProfile profile;

	public PlayerProfile currentProfile {
		get {
			if (profile == null) {
				profile = new PlayerProfile();
				string currentDirectory = Storage.directory;
				Storage.directory = "";
				Storage.Load(profile);
				Storage.directory = currentDirectory;
			}
			return profile;
		}
	}
}

/// <summary>
/// A job for the Storage; SimpleSaveGame saves the profile with its avatars, the game variables and the options.
/// </summary>
public abstract class StorageOperation {
	public abstract void Run();

	public class SimpleSaveGame : StorageOperation {
		public override void Run() {
			Storage.directory = "";
			Storage.Save(PlayerProfileController.get.currentProfile);
			Storage.Save(InfoController.get);
			Storage.Save(Options.get);
		}
	}
}

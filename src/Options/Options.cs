/*
 * Keeps the applied settings, loaded from storage on the first access to get, plus a separate
 * shadow copy that an options screen can edit. All copying between them goes through storageData,
 * a Hashtable holding the version, the quality level and one entry per key binding. Edits to the
 * shadow take effect only when it is passed to Apply.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The game's settings: the applied ones (get, loaded from the save) and an edit copy (shadow) for the options screen.
/// </summary>
public class Options : IStorable {
	private static Options applied;
	private static Options edited;
	private static GameObject loadedMarker;

	public string version = "1.0";
	public int qualityLevel = 3;
	public KeyBindingSet keyBindings = new KeyBindingSet();

	public static Options get {
		get {
			// The marker object survives scene loads; if it is destroyed anyway, the next access
			// reloads the settings from storage and drops the shadow.
			if (loadedMarker == null) {
				loadedMarker = new GameObject("Options");
				Object.DontDestroyOnLoad(loadedMarker);
				applied = new Options();
				Storage.Load(applied);
				edited = null;
			}
			return applied;
		}
	}

	public static Options shadow {
		get {
			if (edited == null || loadedMarker == null) {
				ResetShadow();
			}
			return edited;
		}
	}

	public static bool hasChanges {
		get {
			Hashtable now = get.storageData;
			Hashtable changed = shadow.storageData;
			foreach (object key in now.Keys) {
				// Values are boxed, so Equals compares them by value; a key missing from the
				// shadow gives null and counts as a change.
				if (!now[key].Equals(changed[key])) {
					return true;
				}
			}
			return false;
		}
	}

	public static void ResetShadow() {
		Options copy = new Options();
		copy.storageData = get.storageData;
		edited = copy;
	}

	public static void Apply(Options o) {
		get.storageData = o.storageData;
	}

	#region IStorable
	public string storageID {
		get {
			return "Options";
		}
	}

	public Hashtable storageData {
		get {
			Hashtable data = new Hashtable();
			data["version"] = version;
			data["qualityLevel"] = qualityLevel;
			foreach (KeyBindingSet.KeyBinding binding in keyBindings.listOfBindings) {
				data[binding.name] = binding.binding;
			}
			return data;
		}
		set {
			// version is not read back, so it keeps this instance's default, and bindings absent
			// from the table keep their current key.
			qualityLevel = (int)value["qualityLevel"];
			foreach (KeyBindingSet.KeyBinding binding in keyBindings.listOfBindings) {
				if (value.ContainsKey(binding.name)) {
					binding.binding = (string)value[binding.name];
				}
			}
		}
	}

	public Hashtable storageDataDefaults {
		get {
			return new Options().storageData;
		}
	}
	#endregion
}

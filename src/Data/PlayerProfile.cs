/*
 * The saved progress: one GlatorianAvatarInfo per GlatorianID value, indexed by that value, plus
 * the chosen avatarID and the all-time fight records. Reading storageData packs the records into a
 * Hashtable, writes each defeat-count row as a comma-separated string, and also saves every avatar
 * into its own subdirectory as a side effect. Assigning storageData reverses both steps and
 * reloads each avatar from the same paths.
 */
using System;
using System.Collections;

/// <summary>
/// The player's progress: one GlatorianAvatarInfo per glatorian, the chosen avatar and the all-time fight records.
/// </summary>
public class PlayerProfile : IStorable {
	public GlatorianAvatarInfo[] avatars;
	/// <summary>
	/// Skrall is the avatar until SetAvatar or a loaded save changes it.
	/// </summary>
	private GlatorianID avatarID = GlatorianID.Skrall;

	public float mostFightWonHealth = 0f;
	/// <summary>
	/// The lowest* records start at their type's maximum so the first won fight always sets a lower
	/// value.
	/// </summary>
	public float lowestFightWonHealth = float.MaxValue;
	public float mostFightWonDamageTaken = 0f;
	public float lowestFightWonDamageTaken = float.MaxValue;
	public int lowestFightWonHits = int.MaxValue;
	public int mostFightLightHits = 0;
	public int mostFightHeavyHits = 0;
	public int mostFightThornaxHits = 0;
	public int mostFightDodges = 0;
	public int mostFightParries = 0;
	public int mostFightThornaxShots = 0;
	public int mostFightTaunts = 0;
	public int mostFightBackrolls = 0;
	public float mostFightOneHitDamagePercent = 0f;
	public float mostFightHitsSucceededPercent = 0f;
	public int lowestSpikeWonOpponentScore = int.MaxValue;
	/// <summary>
	/// Rows are the five leagues; columns are GlatorianID values, matching the avatars array.
	/// </summary>
	public int[,] fightOpponentDefeatedCount = new int[5, Enum.GetValues(typeof(GlatorianID)).Length];

	public PlayerProfile() {
		// Slot i holds the info for the id with value i, which is what avatar and GetAvatar depend
		// on.
		avatars = new GlatorianAvatarInfo[Enum.GetValues(typeof(GlatorianID)).Length];
		for (int i = 0; i < avatars.Length; i++) {
			avatars[i] = new GlatorianAvatarInfo((GlatorianID) i);
		}
	}

	public GlatorianAvatarInfo avatar {
		get { return avatars[(int) avatarID]; }
	}

	public void SetAvatar(GlatorianID id) {
		avatarID = id;
	}

	public GlatorianAvatarInfo GetAvatar(GlatorianID id) {
		return avatars[(int) id];
	}

	#region IStorable
	public string storageID {
		get { return "Profile"; }
	}

	public Hashtable storageData {
		get {
			Hashtable data = new Hashtable();
			data["avatar"] = avatarID;
			data["mostFightWonHealth"] = mostFightWonHealth;
			data["lowestFightWonHealth"] = lowestFightWonHealth;
			data["mostFightWonDamageTaken"] = mostFightWonDamageTaken;
			data["lowestFightWonDamageTaken"] = lowestFightWonDamageTaken;
			data["lowestFightWonHits"] = lowestFightWonHits;
			data["mostFightLightHits"] = mostFightLightHits;
			data["mostFightHeavyHits"] = mostFightHeavyHits;
			data["mostFightThornaxHits"] = mostFightThornaxHits;
			data["mostFightDodges"] = mostFightDodges;
			data["mostFightParries"] = mostFightParries;
			data["mostFightThornaxShots"] = mostFightThornaxShots;
			data["mostFightTaunts"] = mostFightTaunts;
			data["mostFightBackrolls"] = mostFightBackrolls;
			data["mostFightOneHitDamagePercent"] = mostFightOneHitDamagePercent;
			data["mostFightHitsSucceededPercent"] = mostFightHitsSucceededPercent;
			data["lowestSpikeWonOpponentScore"] = lowestSpikeWonOpponentScore;
			// Each league row becomes one string with one count per glatorian in id order, such as
			// "0,2,0,…".
			for (int league = 0; league < 5; league++) {
				string[] counts = new string[avatars.Length];
				for (int i = 0; i < counts.Length; i++) {
					counts[i] = fightOpponentDefeatedCount[league, i].ToString();
				}
				data["defeated" + league] = string.Join(",", counts);
			}

			// Each avatar is saved under the current directory plus "Profile/Avatar_<id>/", such
			// as "Profile/Avatar_Skrall/". The directory is restored afterwards.
			string currentDirectory = Storage.directory;
			foreach (GlatorianAvatarInfo info in avatars) {
				Storage.directory = currentDirectory + storageID + "/Avatar_" + info.id + "/";
				Storage.Save(info);
			}
			Storage.directory = currentDirectory;
			return data;
		}
		set {
			// Each unboxing cast needs the stored object to have exactly the field's type. A float
			// read as int, or a missing key, throws.
			avatarID = (GlatorianID) value["avatar"];
			mostFightWonHealth = (float) value["mostFightWonHealth"];
			lowestFightWonHealth = (float) value["lowestFightWonHealth"];
			mostFightWonDamageTaken = (float) value["mostFightWonDamageTaken"];
			lowestFightWonDamageTaken = (float) value["lowestFightWonDamageTaken"];
			lowestFightWonHits = (int) value["lowestFightWonHits"];
			mostFightLightHits = (int) value["mostFightLightHits"];
			mostFightHeavyHits = (int) value["mostFightHeavyHits"];
			mostFightThornaxHits = (int) value["mostFightThornaxHits"];
			mostFightDodges = (int) value["mostFightDodges"];
			mostFightParries = (int) value["mostFightParries"];
			mostFightThornaxShots = (int) value["mostFightThornaxShots"];
			mostFightTaunts = (int) value["mostFightTaunts"];
			mostFightBackrolls = (int) value["mostFightBackrolls"];
			mostFightOneHitDamagePercent = (float) value["mostFightOneHitDamagePercent"];
			mostFightHitsSucceededPercent = (float) value["mostFightHitsSucceededPercent"];
			lowestSpikeWonOpponentScore = (int) value["lowestSpikeWonOpponentScore"];
			for (int league = 0; league < 5; league++) {
				// Counts fill columns from 0 onwards. A row with more entries than glatorians
				// throws, and a shorter row leaves the remaining columns unchanged.
				string[] counts = ((string) value["defeated" + league]).Split(',');
				for (int i = 0; i < counts.Length; i++) {
					fightOpponentDefeatedCount[league, i] = int.Parse(counts[i]);
				}
			}

			string currentDirectory = Storage.directory;
			for (int i = 0; i < avatars.Length; i++) {
				Storage.directory = currentDirectory + storageID + "/Avatar_" + (GlatorianID) i + "/";
				// Each avatar loads from the same per-id path the getter saved it to.
				Storage.Load(avatars[i]);
				avatars[i].id = (GlatorianID) i;	// the defaults of an unsaved avatar reset its id to Skrall
			}
			Storage.directory = currentDirectory;
		}
	}

	public Hashtable storageDataDefaults {
		// An empty table; no record keys are provided as defaults.
		get { return new Hashtable(); }
	}
	#endregion
}

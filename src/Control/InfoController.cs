/*
 * A singleton that holds fight tuning numbers, the two fighters, two five-by-five league tables, a
 * table of base stats and a set of named flags. Awake loads the flags through Storage from the
 * root directory. It then takes player1 from the current profile's avatar and derives player2 from
 * the Vulcanus leagues. The IStorable members save the flags as the keys of a Hashtable.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The game's data: fight numbers, the two fighters, the leagues, base stats and the saved game variables.
/// </summary>
public class InfoController : Singleton<InfoController>, IStorable {
	public float baseHealth = 100f;
	public float toughnessHealthBonus = 4f;
	public float agilityHealthBonus = 2f;
	public float baseThornaxChargeTime = 6f;
	public float baseRegeneration = 4f;
	public float cameraSphereFugdeFactor = 1.5f;
	public float baseDamageLight = 8f;
	public float strengthLightDamageBonus = 0.5f;
	public float baseDamageHeavy = 14f;
	public float strengthHeavyDamageBonus = 1f;
	public float shortThornaxDamageModifier = 0.5f;
	public float baseDamageThornax = 20f;
	public float mindThornaxDamageBonus = 1f;
	public float agilityThornaxDamageReduction = 0.5f;

	public GlatorianInfo player1;
	public GlatorianInfo player2;

	/// <summary>
	/// Field initializers run before Awake, so both league tables already exist when Awake calls
	/// GetOpponent.
	/// </summary>
	public GlatorianLeague[] leaguesVulcanus = CreateLeagues(false);
	public GlatorianLeague[] leagues = CreateLeagues(true);

	// agility, strength, toughness, mind per GlatorianID
	private static readonly int[,] baseStats = {
		{ 8, 12, 12, 8}, {12, 9, 9, 10}, { 9, 10, 11, 10},
		{ 7, 8, 8, 7}, { 8, 8, 8, 8}, { 9, 8, 8, 9}, { 8, 10, 10, 8}, {10, 9, 10, 9},
		{12, 9, 9, 10}, { 9, 11, 12, 9}, {10, 12, 11, 10}, {11, 11, 12, 10}, {10, 13, 13, 10},
		{12, 12, 11, 12}, {13, 12, 12, 11}, {11, 14, 14, 11}, {10, 15, 16, 10}, {12, 15, 15, 11},
		{13, 13, 14, 14}, {15, 13, 12, 15}, {14, 14, 13, 16}, {14, 15, 15, 14}, {15, 16, 15, 14},
		{16, 15, 15, 16}, {15, 17, 16, 15}, {17, 16, 16, 16}, {18, 15, 15, 18}, {17, 17, 17, 17},
	};

	private GlatorianBaseInfo[] baseInfos;
	private HashSet<string> variables = new HashSet<string>();

	void Awake() {
		// Storage.directory is cleared only for this load and then restored, so the variables
		// always come from the root whatever directory was active.
		string currentDirectory = Storage.directory;
		Storage.directory = "";
		Storage.Load(this);
		Storage.directory = currentDirectory;

		// Reading currentProfile loads the profile from storage if that has not happened yet.
		GlatorianAvatarInfo avatar = PlayerProfileController.get.currentProfile.avatar;
		player1 = avatar;
		player2 = avatar.GetOpponent(leaguesVulcanus, avatar.fightOpponent);
	}

	/// <summary>
	/// Builds 5 leagues of 5 glatorians each, numbered consecutively from Fero.
	/// </summary>
	private static GlatorianLeague[] CreateLeagues(bool arenaMagna) {
		GlatorianLeague[] result = new GlatorianLeague[5];
		for (int league = 0; league < result.Length; league++) {
			result[league] = new GlatorianLeague();
			result[league].leagueID = (GlatorianLeague.ID) league;
			result[league].glatorians = new GlatorianInfo[5];
			for (int i = 0; i < 5; i++) {
				GlatorianInfo info = new GlatorianInfo();
				// Leagues take ids in blocks of five. For example, league 2 at i 0 is Fero+10 in
				// the Vulcanus table and Fero+14 in the reversed arenaMagna table.
				info.id = GlatorianID.Fero + league * 5 + (arenaMagna ? 4 - i : i);
				result[league].glatorians[i] = info;
			}
		}
		return result;
	}

	public GlatorianBaseInfo GetGlatorianBaseInfo(GlatorianID id) {
		if (baseInfos == null) {
			// Built once, on first request. Row i of baseStats becomes the id with value i, in the
			// order agility, strength, toughness, mind.
			baseInfos = new GlatorianBaseInfo[baseStats.GetLength(0)];
			for (int i = 0; i < baseInfos.Length; i++) {
				GlatorianBaseInfo info = new GlatorianBaseInfo();
				info.id = (GlatorianID) i;
				info.baseStats = new GlatorianStats(baseStats[i, 0], baseStats[i, 1], baseStats[i, 2], baseStats[i, 3]);
				baseInfos[i] = info;
			}
		}
		// An id whose value is past the last baseStats row throws IndexOutOfRangeException.
		return baseInfos[(int) id];
	}

	public void SetVariable(string name) {
		variables.Add(name);
	}

	public bool IsVariableSet(string name) {
		return variables.Contains(name);
	}

	public bool fightTutorialShown {
		get { return IsVariableSet("FightTutorialShown"); }
		set {
			if (value) {
				SetVariable("FightTutorialShown");
			} else {
				// Unlike SetVariable, which is the only other way in, this setter can also clear
				// the flag.
				variables.Remove("FightTutorialShown");
			}
		}
	}

	#region IStorable
	public string storageID {
		get { return "Variables"; }
	}

	public Hashtable storageData {
		get {
			Hashtable data = new Hashtable();
			foreach (string name in variables) {
				// Every flag is saved with the value true. Only the presence of the key matters.
				data[name] = true;
			}
			return data;
		}
		set {
			// Replaces the whole set; values are ignored and every key becomes a set flag.
			variables = new HashSet<string>();
			foreach (string name in value.Keys) {
				variables.Add(name);
			}
		}
	}

	public Hashtable storageDataDefaults {
		get {
			// Reading the defaults also empties the flag set as a side effect.
			variables = new HashSet<string>();
			return new Hashtable();
		}
	}
	#endregion
}

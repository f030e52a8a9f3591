using System;

using UnityEngine;
using System.Collections;

/// <summary>
/// Holds all information about a certain glatorian avatar.<para/>
/// <b>NOTE:</b> All Robot Glatorians share the same GlatorianAvatarInfo object,
/// but also have a unique GlatorianInfo object for base stats, added stats and IDs.
/// This means that at runtime you must store a GlatorianAvatarInfo in GlatorianInfo.id
/// failure to do so will limit the avatar options and everything will use the same avatar.
/// </summary>
public class GlatorianAvatarInfo : GlatorianInfo, IStorable {
	public GlatorianGameRank bestFightOpponent = new GlatorianGameRank();

	public GlatorianGameRank fightOpponent = new GlatorianGameRank();

	public GlatorianGameRank spikeOpponent = new GlatorianGameRank();

	public bool fightGameCompleted = false;

	/// <summary>
	/// Points left to use when customizing.
	/// </summary>
	public int unusedStatPoints = 0;

    private int _fightsWon;
    private int _fightsLost;
    private int _spikesWon;
    private int _spikesLost;
    private int _spikesDraw;
	
	/// <summary>
	/// Constructor.
	/// </summary>
	// We need this constructor.
	public GlatorianAvatarInfo() : this(GlatorianID.Skrall) {}

	/// <summary>
	/// addedStats gets zeroes here so a new avatar never carries null added stats.
	/// </summary>
	public GlatorianAvatarInfo(GlatorianID id) {
		this.id = id;

		// Create a default addedStat object since we only override IStorable.storageData to save the storage from nulls.
		addedStats = new GlatorianStats(0, 0, 0, 0);
	}

	/// <summary>
	/// The total number of fights.<para/>
	/// Equals the sum fightsWon + fightsLost.
	/// </summary>
	public int fightsTotal {
		get {
			return fightsWon + fightsLost;
		}
	}
	/// <summary>
	/// The number of fights that have been won.
	/// </summary>
	public int fightsWon {
		get {
			return _fightsWon;
		}
		private set {
			_fightsWon = value;
		}
	}
	/// <summary>
	/// The number of fights that have been lost.
	/// </summary>
	public int fightsLost {
		get {
			return _fightsLost;
		}
		private set {
			_fightsLost = value;
		}
	}

	/// <summary>
	/// The total number of spikes.<para/>
	/// Equals the sum spikesWon + spikesLost + spikesDraw.
	/// </summary>
	public int spikesTotal {
		get {
			return spikesWon + spikesLost + spikesDraw;
		}
	}
	/// <summary>
	/// The number of spikes that have been won.
	/// </summary>
	public int spikesWon {
		get {
			return _spikesWon;
		}
		private set {
			_spikesWon = value;
		}
	}
	/// <summary>
	/// The number of spikes that have been lost.
	/// </summary>
	public int spikesLost {
		get {
			return _spikesLost;
		}
		private set {
			_spikesLost = value;
		}
	}
	/// <summary>
	/// The number of spikes that have been drawn.
	/// </summary>
	public int spikesDraw {
		get {
			return _spikesDraw;
		}
		private set {
			_spikesDraw = value;
		}
	}

	public GlatorianInfo GetOpponent(GlatorianLeague[] leagues, GlatorianGameRank opponentRank) {
		// The league index comes from the current profile avatar's fightOpponent, not from this
		// object's fields.
		return GetOpponent(leagues[(int) PlayerProfileController.get.currentProfile.avatar.fightOpponent.league], opponentRank);
	}


	public GlatorianInfo GetOpponent(GlatorianLeague league, GlatorianGameRank opponentRank) {
		GlatorianAvatarInfo me = PlayerProfileController.get.currentProfile.avatar;
		// Ranks count down from the number of Position values minus one. With five values, the
		// first glatorian other than the player is matched against position 3, the next against 2,
		// and so on; the player's own entry is skipped and uses no rank.
		int length = System.Enum.GetValues(typeof(GlatorianLeague.Position)).Length - 1;
		foreach (GlatorianInfo info in league.glatorians) {
			if (info.id == me.id) { continue; }

			--length;
			if (length == (int) opponentRank.position) {
				return info;
			}
		}

		// With no match, the player's own avatar is returned as the opponent.
		Debug.LogWarning("Unable to get opponent: " + opponentRank + " " + league.leagueID + ". Will play with myself instead (" + me.id + ")");
		return me;
	}

	/// <summary>
	/// This is called whenever you win a fight.
	/// </summary>
	/// <param name="glatorian">The glatorian I killed.</param>
	public void WinFight(FightStats fightStats, Glatorian glatorian, GlatorianID opponentID) {
		PlayerProfile profile = PlayerProfileController.get.currentProfile;
		// Each record keeps the extreme over every won fight. Damage taken is maxHealth minus
		// health, so 100 and 35 give 65.
		profile.mostFightWonHealth			= Mathf.Max(profile.mostFightWonHealth, glatorian.health);
		profile.lowestFightWonHealth		= Mathf.Min(profile.lowestFightWonHealth, glatorian.health);
		profile.mostFightWonDamageTaken		= Mathf.Max(profile.mostFightWonDamageTaken, glatorian.maxHealth - glatorian.health);
		profile.lowestFightWonDamageTaken	= Mathf.Min(profile.lowestFightWonDamageTaken, glatorian.maxHealth - glatorian.health);
		
		// fightStats may be null, as from the editor win button; then only the health records and
		// the counters change.
		if (fightStats != null) {
			profile.lowestFightWonHits			= Mathf.Min(profile.lowestFightWonHits, fightStats.totalHits);
			profile.mostFightLightHits			= Mathf.Max(profile.mostFightLightHits, fightStats.lightHits);
			profile.mostFightHeavyHits			= Mathf.Max(profile.mostFightHeavyHits, fightStats.heavyHits);
			profile.mostFightThornaxHits		= Mathf.Max(profile.mostFightThornaxHits, fightStats.thornaxHits);
			profile.mostFightDodges				= Mathf.Max(profile.mostFightDodges, fightStats.dodges);
			profile.mostFightParries			= Mathf.Max(profile.mostFightParries, fightStats.parries);
			profile.mostFightThornaxShots		= Mathf.Max(profile.mostFightThornaxShots, fightStats.thornaxAttacks);
			profile.mostFightTaunts				= Mathf.Max(profile.mostFightTaunts, fightStats.taunts);
			profile.mostFightBackrolls			= Mathf.Max(profile.mostFightBackrolls, fightStats.backrolls);
			profile.mostFightOneHitDamagePercent= Mathf.Max(profile.mostFightOneHitDamagePercent, fightStats.mostHitDamage);
			profile.mostFightHitsSucceededPercent	= Mathf.Max(profile.mostFightHitsSucceededPercent, fightStats.totalHitSuccess);
		}
		
		int index = 0;
		// index is the opponent's place in GlatorianID enum order and is the second array index.
		// The first index is fightOpponent.league read before the reset below, so the win counts
		// for the league it was fought in.
		foreach (GlatorianID opponentIDInEnum in System.Enum.GetValues(typeof(GlatorianID))) {
			if (opponentID == opponentIDInEnum) {
				++profile.fightOpponentDefeatedCount[(int) fightOpponent.league, index];
			}
			++index;
		}

		fightsWon++;
		
		InfoController.get.SetVariable(string.Format("{0} defeated {1}", id, opponentID));

		// Check the achievements.
		if (fightOpponent.league == bestFightOpponent.league && fightOpponent.position == bestFightOpponent.position) {
			// Only a win against the furthest opponent reached advances progress and gives points;
			// replaying an earlier opponent only counts the win.
			if (bestFightOpponent.position == GlatorianLeague.Position.FIRST) {
				// First place gives 6 points in every league until LEAGUE_FIVE's first place is
				// beaten; after that fightGameCompleted stops further awards.
				if (!fightGameCompleted) {
					fightGameCompleted = (bestFightOpponent.league == GlatorianLeague.ID.LEAGUE_FIVE);
					unusedStatPoints += 6;
				}
			}
			else if (bestFightOpponent.position == GlatorianLeague.Position.SECOND || bestFightOpponent.position == GlatorianLeague.Position.FOURTH) {
				// Second and fourth place each give 2 points.
				unusedStatPoints += 2;
			}

			// Step up
			bestFightOpponent.Advance();
			
			// Reset fightOpponent
			fightOpponent.league = bestFightOpponent.league;
			// fightOpponent follows the new best opponent, so the next challenge targets it.
			fightOpponent.position = bestFightOpponent.position;
		}
	}

	/// <summary>
	/// This is called whenever you loose a fight.
	/// </summary>
	public void LoseFight() {
		fightsLost++;
	}

	/// <summary>
	/// This is called whenever a defends a spike to win.
	/// </summary>
	public void WinSpike(int myScore, int opponentScore) {
		PlayerProfile profile = PlayerProfileController.get.currentProfile;
		profile.lowestSpikeWonOpponentScore = Mathf.Min(profile.lowestSpikeWonOpponentScore, opponentScore);

		spikesWon++;
	}

	/// <summary>
	/// This is called whenever a loses a spike.
	/// </summary>
	public void LoseSpike() {
		spikesLost++;
	}

	/// <summary>
	/// This is called whenever a spike ties.
	/// </summary>
	public void DrawSpike() {
		spikesDraw++;
	}

	public override string ToString() {
		return id + ": " + bestFightOpponent.ToString() + ", stats: " + stats + " (" + unusedStatPoints + " unused points)";
	}

	#region IStorable
	public string storageID {
		get {
			// Built from the type name, so every instance of this class returns the same ID.
			return this.GetType().ToString();
		}
	}
	
	public Hashtable storageData {
		get {
			Hashtable data = base.storageData;
			
			// Each rank is saved in its own subdirectory by extending Storage.directory, which is
			// put back afterwards so later saves by the caller use the original directory. The
			// setter must use the same three names.
			string currentDirectory = Storage.directory;
			Storage.directory = currentDirectory + "bestFightOpponent";
			Storage.Save(bestFightOpponent);
			Storage.directory = currentDirectory + "fightOpponent";
			Storage.Save(fightOpponent);
			Storage.directory = currentDirectory + "spikeOpponent";
			Storage.Save(spikeOpponent);
			Storage.directory = currentDirectory;
			
			data["unusedStatPoints"]	= unusedStatPoints;
			data["fightGameCompleted"]	= fightGameCompleted;
			data["fightsWon"]			= fightsWon;
			data["fightsLost"]			= fightsLost;
			data["spikesWon"]			= spikesWon;
			data["spikesLost"]			= spikesLost;
			data["spikesDraw"]			= spikesDraw;
			
			return data;
		}
	    set {
			base.storageData = value;
			
			string currentDirectory = Storage.directory;
			Storage.directory = currentDirectory + "bestFightOpponent";
			Storage.Load(bestFightOpponent);
			Storage.directory = currentDirectory + "fightOpponent";
			Storage.Load(fightOpponent);
			Storage.directory = currentDirectory + "spikeOpponent";
			Storage.Load(spikeOpponent);
			Storage.directory = currentDirectory;
			
			// These keys must exist; a missing one unboxes null and throws.
			unusedStatPoints	= (int) value["unusedStatPoints"];
			fightGameCompleted	= (bool) value["fightGameCompleted"];
			fightsWon			= (int) value["fightsWon"];
			fightsLost			= (int) value["fightsLost"];
			spikesWon			= (int) value["spikesWon"];
			spikesLost			= (int) value["spikesLost"];
			
			// spikesDraw is optional; without it the current value is kept.
			if (value.ContainsKey("spikesDraw")) {
				spikesDraw = (int) value["spikesDraw"];
			}
	    }
	}

	public Hashtable storageDataDefaults {
		get {
			// Defaults come only from the base class, so none of the keys added in this class have
			// defaults.
			return base.storageDataDefaults;
	    }
	}
	#endregion
}

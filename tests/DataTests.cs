/*
 * Checks the game's save data, fight ladder and spike records by calling its data classes
 * directly, with no scene loaded. The constructor clears the host and points GLATORIAN_SAVE at a
 * new temporary path for every test. Restart saves through Storage, wipes the host and reads the
 * current profile again, so asserts made after it are on the profile read after the wipe. Fighter
 * builds a bare Glatorian only to pass to WinFight as the winner's body. The last test drives
 * Storage with a minimal IStorable of its own.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Save and load, the fight ladder and the spike records, through the game's own data classes.
/// </summary>
public class DataTests {
	public DataTests() {
		Host.Reset();
		// The folder has a new GUID in its name for each test, so no two tests share it.
		Environment.SetEnvironmentVariable("GLATORIAN_SAVE", Path.Combine(Path.GetTempPath(), "glatorian-data-" + Guid.NewGuid().ToString("N")));
	}

	/// <summary>
	/// Health is set after ResetHealthAndStats so the chosen value is the one WinFight sees; the
	/// first test passes 40 and reads 40 back as lowestFightWonHealth.
	/// </summary>
	static Glatorian Fighter(GlatorianInfo info, float health) {
		Glatorian glatorian = new GameObject("x").AddComponent(typeof(Glatorian)) as Glatorian;
		glatorian.info = info;
		glatorian.ResetHealthAndStats();
		glatorian.health = health;
		return glatorian;
	}

	/// <summary>
	/// Host.Reset runs after the save and destroys every object, persistent ones too, before the
	/// profile is asked for again.
	/// </summary>
	static PlayerProfile Restart() {
		Storage.Execute(new StorageOperation.SimpleSaveGame());
		Host.Reset();
		return PlayerProfileController.get.currentProfile;
	}

	[Fact]
	public void ProfileAvatarsVariablesAndOptionsSurviveARestart() {
		PlayerProfile profile = PlayerProfileController.get.currentProfile;
		profile.SetAvatar(GlatorianID.Gresh);
		GlatorianAvatarInfo gresh = profile.avatar;
		FightStats stats = new FightStats();
		// 4 light attacks with 3 hits give the 0.75 hit rate and the 3 most light hits asserted
		// after the restart.
		stats.lightAttacks = 4;
		stats.lightHits = 3;
		gresh.WinFight(stats, Fighter(gresh, 40f), GlatorianID.Fero);
		gresh.LoseFight();
		gresh.addedStats.strength = 2;
		gresh.unusedStatPoints = 5;
		profile.GetAvatar(GlatorianID.MataNui).WinSpike(3, 1);
		InfoController.get.SetVariable("UnlockArenaMagna");
		Options.shadow.qualityLevel = 2;
		Options.Apply(Options.shadow);

		profile = Restart();

		gresh = profile.avatar;
		Assert.Equal(GlatorianID.Gresh, gresh.id);
		Assert.Equal(1, gresh.fightsWon);
		Assert.Equal(1, gresh.fightsLost);
		// One win from the starting FIFTH rank moves both the best and the current opponent up to
		// FOURTH, as the ladder test below traces.
		Assert.Equal(GlatorianLeague.Position.FOURTH, gresh.bestFightOpponent.position);
		Assert.Equal(GlatorianLeague.Position.FOURTH, gresh.fightOpponent.position);
		Assert.Equal(2, gresh.addedStats.strength);
		Assert.Equal(0, gresh.addedStats.mind);
		Assert.Equal(5, gresh.unusedStatPoints);
		Assert.Equal(1, profile.GetAvatar(GlatorianID.MataNui).spikesWon);
		Assert.Equal(0, profile.GetAvatar(GlatorianID.Skrall).fightsTotal);
		// Avatars are kept in GlatorianID order: each slot's id equals its index.
		for (int i = 0; i < profile.avatars.Length; i++) {
			Assert.Equal((GlatorianID) i, profile.avatars[i].id);
		}
		Assert.Equal(1, profile.fightOpponentDefeatedCount[0, (int) GlatorianID.Fero]);
		Assert.Equal(40f, profile.lowestFightWonHealth);
		Assert.Equal(3, profile.mostFightLightHits);
		Assert.Equal(0.75f, profile.mostFightHitsSucceededPercent);
		Assert.True(InfoController.get.IsVariableSet("UnlockArenaMagna"));
		Assert.True(InfoController.get.IsVariableSet("Gresh defeated Fero"));
		Assert.Equal(2, Options.get.qualityLevel);
	}

	[Fact]
	public void WinningTheLadderClimbsALeagueWithItsPointsAndOpponents() {
		GlatorianAvatarInfo me = PlayerProfileController.get.currentProfile.avatar;
		GlatorianLeague league = InfoController.get.leaguesVulcanus[0];
		Glatorian fighter = Fighter(me, 100f);
		int[] pointsPerWin = { 0, 2, 0, 2, 6 };	// won against FIFTH, FOURTH, THIRD, SECOND, FIRST
		for (int win = 0; win < 5; win++) {
			Assert.Equal(GlatorianLeague.Position.FIFTH - win, me.bestFightOpponent.position);
			// the league board (ShowRoom.DrawLeague) puts glatorians[i] at position Length - 1 - i
			GlatorianInfo opponent = me.GetOpponent(InfoController.get.leaguesVulcanus, me.fightOpponent);
			Assert.Equal(league.glatorians[4 - (int) me.fightOpponent.position].id, opponent.id);
			int points = me.unusedStatPoints;
			me.WinFight(null, fighter, opponent.id);
			Assert.Equal(pointsPerWin[win], me.unusedStatPoints - points);
			Assert.Equal(win == 4, InfoController.get.IsVariableSet("LeagueLEAGUE_ONE completed"));
		}
		Assert.Equal(GlatorianLeague.ID.LEAGUE_TWO, me.bestFightOpponent.league);
		Assert.Equal(GlatorianLeague.Position.FIFTH, me.bestFightOpponent.position);
		Assert.Equal(GlatorianLeague.ID.LEAGUE_TWO, me.fightOpponent.league);
		Assert.Equal(InfoController.get.leaguesVulcanus[1].glatorians[0].id, me.GetOpponent(InfoController.get.leaguesVulcanus, me.fightOpponent).id);
		Assert.False(me.fightGameCompleted);

		// a rematch below the best rank counts but does not climb
		me.fightOpponent.league = GlatorianLeague.ID.LEAGUE_ONE;
		me.fightOpponent.position = GlatorianLeague.Position.SECOND;
		me.WinFight(null, fighter, league.glatorians[3].id);
		Assert.Equal(GlatorianLeague.ID.LEAGUE_TWO, me.bestFightOpponent.league);
		// 10 is the 0 + 2 + 0 + 2 + 6 of the climb, so the rematch adds no points, while fightsWon
		// still counts it as the sixth win.
		Assert.Equal(10, me.unusedStatPoints);
		Assert.Equal(6, me.fightsWon);
		// glatorians[3] is the SECOND-place opponent, beaten once on the climb and once in the
		// rematch, hence 2.
		Assert.Equal(2, PlayerProfileController.get.currentProfile.fightOpponentDefeatedCount[0, (int) league.glatorians[3].id]);
	}

	[Fact]
	public void SpikeResultsCountKeepTheLowestOpponentScoreAndAreSaved() {
		GlatorianAvatarInfo me = PlayerProfileController.get.currentProfile.avatar;
		// The second argument is the opponent's score: 3, 1 and 2 keep a lowest of 1. The five
		// results total 3 wins, 1 loss and 1 draw.
		me.WinSpike(5, 3);
		me.WinSpike(5, 1);
		me.WinSpike(4, 2);
		me.LoseSpike();
		me.DrawSpike();

		PlayerProfile profile = Restart();

		Assert.Equal(3, profile.avatar.spikesWon);
		Assert.Equal(1, profile.avatar.spikesLost);
		Assert.Equal(1, profile.avatar.spikesDraw);
		Assert.Equal(5, profile.avatar.spikesTotal);
		Assert.Equal(1, profile.lowestSpikeWonOpponentScore);
	}

	[Fact]
	public void WinningTheFifthLeagueCompletesTheFightGameOnce() {
		GlatorianAvatarInfo me = PlayerProfileController.get.currentProfile.avatar;
		Glatorian fighter = Fighter(me, 100f);
		// Both ranks are set straight to first place in LEAGUE_FIVE, so the two wins below are at
		// the top of the ladder.
		me.bestFightOpponent.league = me.fightOpponent.league = GlatorianLeague.ID.LEAGUE_FIVE;
		me.bestFightOpponent.position = me.fightOpponent.position = GlatorianLeague.Position.FIRST;
		GlatorianInfo champion = me.GetOpponent(InfoController.get.leaguesVulcanus, me.fightOpponent);
		Assert.Equal(GlatorianID.Ackar, champion.id);

		me.WinFight(null, fighter, champion.id);
		me.WinFight(null, fighter, champion.id);

		Assert.True(me.fightGameCompleted);
		Assert.True(InfoController.get.IsVariableSet("LeagueLEAGUE_FIVE completed"));
		// 6 is the award for a win at FIRST seen in the ladder test; the second win adds nothing,
		// and the rank stays at LEAGUE_FIVE FIRST.
		Assert.Equal(6, me.unusedStatPoints);
		Assert.Equal(GlatorianLeague.ID.LEAGUE_FIVE, me.bestFightOpponent.league);
		Assert.Equal(GlatorianLeague.Position.FIRST, me.bestFightOpponent.position);
	}

	/// <summary>
	/// defaultsRead records whether Storage asked for the defaults, which hand back a new empty
	/// Hashtable each time.
	/// </summary>
	class Sample : IStorable {
		public Hashtable data;
		public bool defaultsRead;
		public string storageID { get { return "Sample"; } }
		public Hashtable storageData { get { return data; } set { data = value; } }
		public Hashtable storageDataDefaults { get { defaultsRead = true; return new Hashtable(); } }
	}

	[Fact]
	public void StorageKeepsValueTypesAndFallsBackToDefaults() {
		Sample saved = new Sample();
		saved.data = new Hashtable();
		saved.data["int"] = 7;
		saved.data["bool"] = true;
		saved.data["float"] = 0.1f;
		// float.MaxValue and 0.1f are checked for exact equality after the round trip, so the
		// stored form must not lose float precision.
		saved.data["max"] = float.MaxValue;
		saved.data["text"] = "Skrall defeated Ackar";
		saved.data["enum"] = GlatorianLeague.Position.THIRD;
		Storage.directory = "Some/Dir/";
		Storage.Save(saved);

		Sample loaded = new Sample();
		Storage.Load(loaded);
		Assert.False(loaded.defaultsRead);
		Assert.Equal(7, (int) loaded.data["int"]);
		Assert.True((bool) loaded.data["bool"]);
		Assert.Equal(0.1f, (float) loaded.data["float"]);
		Assert.Equal(float.MaxValue, (float) loaded.data["max"]);
		Assert.Equal("Skrall defeated Ackar", (string) loaded.data["text"]);
		Assert.Equal(GlatorianLeague.Position.THIRD, (GlatorianLeague.Position) loaded.data["enum"]);

		// Changing the directory is enough for Load to fall back: the defaults getter is read, yet
		// data stays null rather than becoming the empty table it returns.
		Storage.directory = "";
		Sample missing = new Sample();
		Storage.Load(missing);
		Assert.True(missing.defaultsRead);
		Assert.Null(missing.data);

		PlayerProfile fresh = PlayerProfileController.get.currentProfile;
		Assert.Equal(GlatorianID.Skrall, fresh.avatar.id);
		Assert.Equal(GlatorianID.Kiina, fresh.avatars[(int) GlatorianID.Kiina].id);
		// The lowest-score and lowest-health records start at their type's maximum, so any first
		// win is lower, as the 40 in the first test shows.
		Assert.Equal(int.MaxValue, fresh.lowestSpikeWonOpponentScore);
		Assert.Equal(float.MaxValue, fresh.lowestFightWonHealth);
		Assert.False(InfoController.get.fightTutorialShown);
	}
}

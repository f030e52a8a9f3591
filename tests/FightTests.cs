/*
 * Drives the fight scene through the host the way a player does. Keys are queued with KeyDown and
 * KeyUp, and time passes in whole frames through Wait and Frame. Asserts read the fighters' state
 * and stats, the GUI text in Host.screen, the host's log and the game's signals. The constructor
 * resets the host, gives each test its own save folder and routes every printed line into log.
 * Dispose fails a test that printed any Exception or Error line, which is how exceptions caught by
 * the host's message loop come to light.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The fight scene driven as a player drives it: typed keys, the HUD and end screen drawn, the signals and the profile.
/// </summary>
public class FightTests : IDisposable {
	List<string> log = new List<string>();
	List<string> signals = new List<string>();
	string saveDir = Path.Combine(Path.GetTempPath(), "glatorian-fight-" + Guid.NewGuid().ToString("N"));
	FightController fight;
	Glatorian p1, p2;

	public FightTests() {
		Host.Reset();
		Environment.SetEnvironmentVariable("GLATORIAN_SAVE", saveDir);
		Host.log = log.Add;
		FightScenes.Register();
		// A do-nothing scene is enough for the Exit button, since the end-screen test checks only
		// Application.loadedLevelName.
		Host.RegisterScene("VulcShowroom", delegate { });
	}

	public void Dispose() {
		Assert.Empty(log.FindAll(delegate(string line) { return line.StartsWith("Exception") || line.StartsWith("Error"); }));
	}

	void Start() {
		Host.LoadScene("FightGame");
		// Four seconds clears the countdown, which the first test shows still running at 3 s and
		// over by 3.2 s.
		Host.Wait(4);
		fight = FightController.get;
		p1 = fight.player1;
		p2 = fight.player2;
		// Subscribing after the countdown means only signals raised from here on are collected.
		GameController.get.signalEvent += signals.Add;
	}

	/// <summary>
	/// Key changes take effect only in the next Frame, so the release needs one more frame before
	/// the key stops being held.
	/// </summary>
	static void Hold(string key, float seconds) {
		Host.KeyDown(key);
		Host.Wait(seconds);
		Host.KeyUp(key);
		Host.Frame();
	}

	static void Press(string key, float thenWait) {
		// 0.02 s rounds up to at least one frame in Wait, so the key is down for one frame or more
		// before the release.
		Hold(key, 0.02f);
		Host.Wait(thenWait);
	}

	void Close() {
		// Holding d for 3 s walks player 1 towards player 2 until the gap stops shrinking, checked
		// as 1.4 to 1.5.
		Hold("d", 3);
		Assert.InRange(fight.distanceBetweenGlatorians, 1.4f, 1.5f);
	}

	static GlatorianStats Stats(Glatorian g) {
		return FightController.get.GetStats(g);
	}

	static float ThornaxDamage(Glatorian attacker, Glatorian defender) {
		InfoController info = InfoController.get;
		// The ranged Thornax hit is base damage, plus the attacker's mind bonus, minus the
		// defender's agility reduction.
		return info.baseDamageThornax + info.mindThornaxDamageBonus * Stats(attacker).mind - info.agilityThornaxDamageReduction * Stats(defender).agility;
	}

	static int Count(string prefix) {
		return Host.screen.FindAll(delegate(string line) { return line.StartsWith(prefix); }).Count;
	}

	[Fact]
	public void BothSpawnAtFullHealthThenTheCountdownRunsAndTheFightPlays() {
		Host.LoadScene("FightGame");
		List<string> seen = new List<string>();
		// The GUI is sampled every 0.1 s for 3 s. The fight must not start during any sample, and
		// the collected lines must hold every countdown label.
		for (int i = 0; i < 30; i++) {
			Host.Wait(0.1f);
			seen.AddRange(Host.screen);
			Assert.False(FightController.get.playing);
		}
		Host.Wait(0.2f);
		fight = FightController.get;
		Assert.True(fight.playing);
		Assert.Contains("label \"2\"", seen);
		Assert.Contains("label \"1\"", seen);
		Assert.Contains("label \"" + Local.STR["FightCountdown_0"] + "\"", seen);
		Assert.Equal(InfoController.get.player1.id, (GlatorianID)fight.player1.templateID);
		Assert.Equal(InfoController.get.player2.id, (GlatorianID)fight.player2.templateID);
		Assert.Equal(fight.player1.maxHealth, fight.player1.health);
		Assert.Equal(fight.player2.maxHealth, fight.player2.health);
		Assert.Equal(1, fight.player2.thornaxCharge);
		// Both green bars at their full 280 px width and both Thornax icons show that both
		// fighters start full.
		Assert.Equal(2, Count("texture GreenBar 100,25 280x20"));
		Assert.Equal(2, Count("texture Thornax "));
	}

	[Fact]
	public void KeysMoveAsSeenFromTheCameraStoppingAtMinDistanceAndWalls() {
		Start();
		Close();
		Assert.Equal(Glatorian.State.IDLE, p1.state);
		Hold("a", 9);
		// Player 1 stops no further than 12 - minDistanceToWall along x, with 0.1 of slack.
		Assert.InRange(p1.position.x, 9f, 12f - fight.minDistanceToWall + 0.1f);
		Hold("w", 1);
		Assert.True(p1.position.z < -1.5f, "in = away from the camera");
		Hold("s", 1);
		Assert.InRange(p1.position.z, -0.5f, 0.5f);
		// The arrow keys move player 2, whose right on screen is negative x.
		Hold("right", 1);
		Assert.True(p2.position.x < -5.5f, "player 2 moves right on screen: away from player 1");
		Assert.Equal(Glatorian.State.IDLE, p2.state);
	}

	[Fact]
	public void LightAndHeavyHitsTakeHealthByStrength() {
		Start();
		Close();
		InfoController info = InfoController.get;
		// The expected hits are base damage plus the strength bonus times player 1's strength,
		// compared to 3 decimals.
		float light = info.baseDamageLight + info.strengthLightDamageBonus * Stats(p1).strength;
		float heavy = info.baseDamageHeavy + info.strengthHeavyDamageBonus * Stats(p1).strength;
		Press("f", 1.5f);
		Assert.Equal(p2.maxHealth - light, p2.health, 3);
		Press("g", 1.5f);
		Assert.Equal(p2.maxHealth - light - heavy, p2.health, 3);
		Assert.Equal(1, p1.fightStats.lightAttacks);
		Assert.Equal(1, p1.fightStats.lightHits);
		Assert.Equal(1, p1.fightStats.heavyAttacks);
		Assert.Equal(1, p1.fightStats.heavyHits);
		// mostHitDamage is a share of the defender's maximum health, so the heavy hit is divided
		// by maxHealth.
		Assert.Equal(heavy / p2.maxHealth, p1.fightStats.mostHitDamage, 4);
		Assert.Contains("effect: HeavyImpact", log);
	}

	[Fact]
	public void HoldingParryParriesUntilReleased() {
		Start();
		// r stays down across the waits: the parry lasts as long as the key, and one frame after
		// the release it is already in PARRY_OUT.
		Host.KeyDown("r");
		Host.Wait(0.1f);
		Assert.Equal(Glatorian.State.PARRY_IN, p1.state);
		Host.Wait(1);
		Assert.Equal(Glatorian.State.PARRY_IDLE, p1.state);
		Host.KeyUp("r");
		Host.Frame();
		Assert.Equal(Glatorian.State.PARRY_OUT, p1.state);
		Host.Wait(0.5f);
		Assert.Equal(Glatorian.State.IDLE, p1.state);
	}

	[Fact]
	public void DodgeInAndOutSidewaysAndBackrollFiringTheThornax() {
		Start();
		// The backroll from the starting distance also fires the Thornax, for the full ranged
		// damage rather than the short-range share.
		Press("x", 2);
		Assert.True(p1.position.x > 7.5f, "rolled back");
		Assert.Equal(1, p1.fightStats.backrolls);
		Assert.Equal(1, p1.fightStats.thornaxHits);
		Assert.Equal(p2.maxHealth - ThornaxDamage(p1, p2), p2.health, 3);
		Host.KeyDown("q");
		Host.Frame();
		Assert.Equal(Glatorian.State.DODGE_LEFT, p1.state);
		Host.KeyUp("q");
		Host.Wait(1);
		Assert.True(p1.position.z < -1.5f, "dodged in");
		Press("e", 1);
		Assert.InRange(p1.position.z, -0.5f, 0.5f);
	}

	[Fact]
	public void ThornaxFiresOnlyWhenChargedHitsAndRecharges() {
		Start();
		Press("h", 2);
		Assert.Equal(1, p1.fightStats.thornaxAttacks);
		Assert.Equal(1, p1.fightStats.thornaxHits);
		Assert.Equal(p2.maxHealth - ThornaxDamage(p1, p2), p2.health, 3);
		Assert.Equal(Glatorian.State.IDLE, p1.state);
		// A second shot right after the first is refused, with no new attack, no state change and
		// no reload sound yet.
		Press("h", 1);
		Assert.Equal(Glatorian.State.IDLE, p1.state);
		Assert.Equal(1, p1.fightStats.thornaxAttacks);
		Assert.DoesNotContain("sound: Reload Thornax", log);
		// About 3 s have passed since the shot, so this wait ends roughly 1 s after
		// baseThornaxChargeTime, when the charge is back to 1.
		Host.Wait(InfoController.get.baseThornaxChargeTime - 2);
		Assert.Equal(1, p1.thornaxCharge);
		Assert.Contains("sound: Reload Thornax", log);
		float health = p2.health;
		Press("h", 1.05f);
		// u is pressed while the second shot is in flight, so player 2 dodges it and its health is
		// unchanged.
		Press("u", 1.5f);
		Assert.Equal(1, p2.fightStats.dodges);
		Assert.Equal(health, p2.health);
	}

	[Fact]
	public void HealingRegeneratesOnlyInsideTheCurrentTab() {
		Start();
		// With 2.5 tabs of health, healing may refill the current tab up to 3 tabs but never start
		// the next one.
		p1.health = p1.healthPerTab * 2.5f;
		Host.KeyDown("c");
		Host.Wait(2);
		Assert.Equal(Glatorian.State.HEALING, p1.state);
		Assert.InRange(p1.health, p1.healthPerTab * 2.5f + 1, p1.healthPerTab * 3);
		Host.Wait(10);
		Assert.Equal(p1.healthPerTab * 3, p1.health, 2);
		Host.KeyUp("c");
		Host.Frame();
		Assert.Equal(Glatorian.State.IDLE, p1.state);
	}

	[Fact]
	public void Taunt() {
		Start();
		Press("p", 0.1f);
		Assert.Equal(Glatorian.State.TAUNT, p2.state);
		Assert.Equal(1, p2.fightStats.taunts);
		Host.Wait(2);
		Assert.Equal(Glatorian.State.IDLE, p2.state);
	}

	[Fact]
	public void HudBarsFollowHealthAndThornaxCharge() {
		Start();
		Press("h", 3);
		List<string> bars = Host.screen.FindAll(delegate(string line) { return line.StartsWith("texture GreenBar"); });
		// bars[0] is player 1's full bar; bars[1] is player 2's, scaled by the share of the
		// current tab left after the Thornax hit.
		Assert.Equal("texture GreenBar 100,25 280x20", bars[0]);
		Assert.Equal(p2.subHealth / p2.healthPerTab, p2.greenBarScale, 3);
		Assert.Equal(new Rect(100, 25, 280 * p2.greenBarScale, 20).ToString(), bars[1].Substring("texture GreenBar ".Length));
		// Only player 2's Thornax icon remains while player 1 recharges. The blue bar's width is
		// 280 times the charge, rounded by the 0 format.
		Assert.Equal(1, Count("texture Thornax "));
		Assert.Contains(string.Format("texture BlueBar 100,55 {0:0}x10", 280 * p1.thornaxCharge), Host.screen);
		p2.health = p2.healthPerTab * 1.5f;
		Host.Wait(5);
		Assert.Equal(2, p2.healthColorIndex);
		Assert.Equal(120, p2.lifeCounterAngle);
	}

	[Fact]
	public void AWinUpdatesTheAvatarAndEndsTheFight() {
		Start();
		GlatorianAvatarInfo avatar = PlayerProfileController.get.currentProfile.avatar;
		GlatorianLeague.Position rank = avatar.bestFightOpponent.position;
		Close();
		// With 1 health left, the next light hit that lands ends the fight.
		p2.health = 1;
		Press("f", 1);
		Assert.Equal(p1, fight.winner);
		Assert.False(fight.playing);
		Assert.False(p1.visible);
		Assert.Equal(1, avatar.fightsWon);
		Assert.NotEqual(rank, avatar.bestFightOpponent.position);
		Assert.True(InfoController.get.IsVariableSet(avatar.id + " defeated " + (GlatorianID)p2.templateID));
		Assert.Contains("sound: Crowd going crazy", log);
		Assert.Contains("s_FightWon_" + fight.player1ID, signals);
		Assert.Contains("s_EndFight", signals);
	}

	[Fact]
	public void EndScreenShowsStatsTryAgainRestartsAndExitLeaves() {
		Start();
		Close();
		Press("f", 1.5f);
		Press("h", 1.5f);
		// Player 1 is left at 1 health, so player 2's j attack ends the fight and opens the end
		// screen.
		p1.health = 1;
		Press("j", 1.5f);
		Assert.Contains("label \"" + p2.name + " won!\"", Host.screen);
		Assert.Contains("label \"1 / 1 = 100%\"", Host.screen);
		Assert.Contains("label \"0 / 0 = 0%\"", Host.screen);
		// The fight reference taken in Start is read again: after 4 s of countdown it is playing,
		// with health and stats reset.
		Host.Click("Try again");
		Host.Wait(4);
		Assert.True(fight.playing);
		Assert.Equal(p1.maxHealth, p1.health);
		Assert.Equal(0, p1.fightStats.lightAttacks);
		Assert.DoesNotContain("label \"Statistics:\"", Host.screen);
		fight.ForceEndGame();
		Host.Wait(1);
		Host.Click("Exit");
		Host.Wait(2);
		Assert.Equal("VulcShowroom", Application.loadedLevelName);
	}

	[Fact]
	public void ForceEndGameIsALossForPlayer1() {
		Start();
		fight.ForceEndGame();
		Assert.Equal(p2, fight.winner);
		Assert.Equal(0, p1.health);
		Assert.False(fight.playing);
		Assert.Contains("s_FightLost_" + fight.player1ID, signals);
		Assert.Contains("s_EndFight", signals);
	}

	[Fact]
	public void DodgingDefenderAvoidsBothAttacks_ParryStopsOnlyTheLightOneAndStunsTheAttacker() {
		Start();
		Close();
		// The dodge comes about 0.2 s after the light attack and still avoids it; against the
		// heavy attack it comes about 0.45 s later.
		Press("f", 0.2f);
		Press("u", 2);
		Close();
		Press("g", 0.45f);
		Press("o", 2);
		Assert.Equal(2, p2.fightStats.dodges);
		Assert.Equal(p2.maxHealth, p2.health);
		Close();
		// i is never released, so player 2 keeps parrying through both the light and the heavy
		// attack.
		Host.KeyDown("i");
		Host.Wait(0.5f);
		Press("f", 0.7f);
		Assert.Equal(Glatorian.State.STUNNED, p1.state);
		Assert.Equal(1, p2.fightStats.parries);
		Assert.Equal(p2.maxHealth, p2.health);
		Host.Wait(1);
		Press("g", 1);
		Assert.True(p2.health < p2.maxHealth, "a heavy attack breaks the parry");
		Assert.Equal(0, p1.fightStats.lightHits);
		Assert.Equal(1, p1.fightStats.heavyHits);
	}

	[Fact]
	public void AttacksOutOfRangeMiss() {
		Start();
		Press("f", 1);
		Press("g", 1.5f);
		Assert.Equal(p2.maxHealth, p2.health);
		Assert.Equal(1, p1.fightStats.lightAttacks);
		Assert.Equal(1, p1.fightStats.heavyAttacks);
		Assert.Equal(0, p1.fightStats.totalHits);
	}

	[Fact]
	public void NearAWallNoBackrollAndNoDodgeTowardsIt() {
		Start();
		// After 9 s of a, player 1 is at its wall, where the backroll has no room and is refused.
		Hold("a", 9);
		Press("x", 0.5f);
		Assert.Equal(Glatorian.State.IDLE, p1.state);
		Assert.Equal(0, p1.fightStats.backrolls);
		Hold("s", 10);
		Assert.True(p1.position.z > 8, "moved out towards the wall");
		// e would dodge towards the side wall reached with s and is refused, while q dodges away
		// from it and is taken.
		Press("e", 0.2f);
		Assert.Equal(Glatorian.State.IDLE, p1.state);
		Press("q", 0.2f);
		Assert.Equal(Glatorian.State.DODGE_LEFT, p1.state);
	}

	[Fact]
	public void ThornaxFiredFromCloseDealsTheShortRangeShare() {
		Start();
		Close();
		Press("h", 1.5f);
		Assert.Equal(1, p1.fightStats.thornaxHits);
		Assert.Equal(p2.maxHealth - ThornaxDamage(p1, p2) * InfoController.get.shortThornaxDamageModifier, p2.health, 3);
	}

	[Fact]
	public void NoWinnerWhileBothLive_ALossIsRecordedAndSaved() {
		Start();
		Close();
		// j is player 2's attack; both fighters are still standing after it, so there is no winner
		// yet.
		Press("j", 1.5f);
		Assert.Null(fight.winner);
		Assert.True(fight.playing);
		p1.health = 1;
		Press("j", 1.5f);
		Assert.Equal(p2, fight.winner);
		Assert.Equal(p1, fight.loser);
		Assert.Equal(1, PlayerProfileController.get.currentProfile.avatar.fightsLost);
		Assert.Contains("sound: Crowd going uuuuh", log);
		// The loss is written to the per-test save folder set in the constructor.
		Assert.NotEmpty(Directory.GetFileSystemEntries(saveDir));
		Assert.Contains("s_EndFight", signals);
	}

	[Fact]
	public void BothDownInOneFrameIsARecordedLoss() {
		Start();
		p1.health = p2.health = 1;
		// Both Thornax keys are held at once with both fighters at 1 health; both going down
		// counts as player 2's win and a recorded loss for player 1.
		Host.KeyDown("h");
		Host.KeyDown("l");
		Host.Wait(3);
		Assert.Equal(p2, fight.winner);
		Assert.Equal(1, PlayerProfileController.get.currentProfile.avatar.fightsLost);
	}
}

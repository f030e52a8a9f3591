/*
 * Each test drives the showroom scenes through the Host harness. It loads a scene, touches scene
 * objects by name, clicks GUI buttons by their text or types, then checks the text lines in
 * Host.screen, the loaded level, and profile, options or award state. The constructor resets Host,
 * points GLATORIAN_SAVE at a fresh temp folder and registers both scene sets. Restart resets and
 * re-registers but leaves the variable alone, so values checked after it are the ones expected to
 * survive a reset with the same save folder. The helpers wait a fixed time after each action so
 * the GUI and fades can advance before anything is asserted.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The showroom's screens as a player drives them (touch scene objects, click GUI buttons, type), and the rules behind them.
/// </summary>
public class ShowRoomTests {
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own folder; the "N" format
	/// gives 32 hex digits with no hyphens.
	/// </summary>
	private string save = Path.Combine(Path.GetTempPath(), "glatorian-showroom-" + Guid.NewGuid().ToString("N"));

	/// <summary>
	/// Host is reset before the save variable is set and the scenes are registered, the same order
	/// Restart uses apart from the variable.
	/// </summary>
	public ShowRoomTests() {
		Host.Reset();
		Environment.SetEnvironmentVariable("GLATORIAN_SAVE", save);
		Register();
	}

	static void Register() {
		ShowroomScenes.Register();
		FightScenes.Register();
	}

	/// <summary>
	/// Expected lines are built from the localized strings rather than literal text, so the checks
	/// follow whatever Local.STR holds.
	/// </summary>
	static string S(string key) {
		return Local.STR[key];
	}

	/// <summary>
	/// The profile is read again on every access, so after Restart this reflects the reloaded
	/// profile and not a stale object.
	/// </summary>
	static GlatorianAvatarInfo avatar {
		get { return PlayerProfileController.get.currentProfile.avatar; }
	}

	/// <summary>
	/// The waits are one second after a scene load, 0.1 s after a touch and 0.3 s after a click.
	/// </summary>
	static void Enter(string scene) {
		Host.LoadScene(scene);
		Host.Wait(1f);
	}

	static void Touch(string name) {
		Host.Touch(name);
		Host.Wait(0.1f);
	}

	static void Click(string text) {
		Host.Click(text);
		Host.Wait(0.3f);
	}

	/// <summary>
	/// Returns the first screen line containing the part, or null when none matches.
	/// </summary>
	static string Line(string part) {
		return Host.screen.Find(delegate(string l) { return l.Contains(part); });
	}

	static bool Shown(string part) {
		return Line(part) != null;
	}

	/// <summary>
	/// Only the first matching line is checked, so the part must be specific enough to hit the
	/// intended control.
	/// </summary>
	static bool Enabled(string part) {
		return Shown(part) && !Line(part).EndsWith("(disabled)");
	}

	static void Restart() {
		Host.Reset();
		Register();
	}

	/// <summary>
	/// One spare Glatorian object serves as the loser for every win, and null is passed as the
	/// first argument each time.
	/// </summary>
	static void Win(GlatorianID opponent, int times) {
		Glatorian beaten = new GameObject("Beaten").AddComponent(typeof(Glatorian)) as Glatorian;
		for (int i = 0; i < times; i++) {
			avatar.WinFight(null, beaten, opponent);
		}
	}

	static GlatorianInfo[] leagueOne {
		get { return InfoController.get.leaguesVulcanus[(int)GlatorianLeague.ID.LEAGUE_ONE].glatorians; }
	}

	/// <summary>
	/// Uses the renderer's enabled flag; if no object has the name, GameObject.Find returns null
	/// and this throws rather than returning false.
	/// </summary>
	static bool Visible(string name) {
		return (GameObject.Find(name).GetComponent(typeof(Renderer)) as Renderer).enabled;
	}

	[Fact]
	public void EnterShowsTheAvatarAndSavesOnceTheFadeEnds() {
		// The profile file is still absent after 0.7 s but present by 1.2 s, so the save lands
		// only once the fade has finished.
		LevelLoader.get.Load("VulcShowroom");
		Host.Wait(0.7f);
		Assert.Equal("VulcShowroom", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Skrall Puppet"));
		Assert.False(File.Exists(Path.Combine(save, "Profile.txt")));
		Host.Wait(0.5f);
		Assert.True(File.Exists(Path.Combine(save, "Profile.txt")));
		Assert.False(GUIController.get.waitingForUser);
	}

	[Fact]
	public void ClickingAnUnlockedShieldMakesItsGlatorianTheAvatar() {
		// Setting this variable unlocks Gresh's shield but not Mata Nui's; touching the hidden
		// shield leaves Skrall as the avatar.
		InfoController.get.SetVariable("LeagueLEAGUE_ONE completed");
		Enter("VulcShowroom");
		Assert.True(Visible("Shield_Gresh"));
		Assert.False(Visible("Shield_MataNui"));
		Touch("Shield_MataNui");
		Assert.Equal(GlatorianID.Skrall, avatar.id);
		Touch("Shield_Gresh");
		Assert.Equal(GlatorianID.Gresh, avatar.id);
		Assert.NotNull(GameObject.Find("Gresh Puppet"));
		Assert.Null(GameObject.Find("Skrall Puppet"));
	}

	[Fact]
	public void CharacterSheetShowsTheAvatarAndBackSavesSpentPoints() {
		// Two unused points appear as "[2]" next to the Abilities heading.
		avatar.unusedStatPoints = 2;
		Enter("VulcShowroom");
		Touch("Avatar");
		GlatorianStats stats = avatar.stats;
		InfoController info = InfoController.get;
		Assert.True(Shown("label \"" + S("Skrall") + "\""));
		Assert.True(Shown("label \"" + S("League1") + "\""));
		Assert.True(Shown("label \"" + S("Abilities") + " [2]\""));
		// Expected health is base plus each bonus times its stat; for example base 100, bonuses 10
		// and 5, toughness 3 and agility 2 give 100 + 30 + 10 = 140.
		Assert.True(Shown("label \"" + (info.baseHealth + info.toughnessHealthBonus * stats.toughness + info.agilityHealthBonus * stats.agility) + "\""));
		Click("plus");
		Assert.True(Shown("label \"" + (stats.strength + 1) + "\""));
		Click("Back");
		Assert.False(Shown("Back"));
		// After Restart, one strength point spent and one point left show that Back saved the
		// change.
		Restart();
		Assert.Equal(1, avatar.addedStats.strength);
		Assert.Equal(1, avatar.unusedStatPoints);
	}

	[Fact]
	public void LeagueBoardChallengeLoadsTheTutorialFightAgainstThePickedOpponent() {
		Enter("VulcShowroom");
		Touch("Exit");
		Click(S("FightGame"));
		for (int i = 1; i <= 5; i++) {
			Assert.True(Shown(S("League" + i).ToUpper()));
		}
		// Only the league's first entry is enabled; its shield line carries the id as its tip, and
		// the second entry is disabled.
		GlatorianInfo fifth = leagueOne[0];
		Assert.True(Enabled("[" + fifth.id + "Shield] tip=\"" + fifth.id + "\""));
		Assert.False(Enabled("[" + leagueOne[1].id + "Shield]"));
		Click(fifth.id.ToString());
		// Starting the countdown loads the tutorial fight, records the picked opponent as player2
		// and marks the tutorial as shown.
		Click(S("FightCountdown_0"));
		Host.Wait(1f);
		Assert.Equal("FightGameTutorial", Application.loadedLevelName);
		Assert.Equal(fifth.id, InfoController.get.player2.id);
		Assert.True(InfoController.get.fightTutorialShown);
	}

	[Fact]
	public void ArenaMagnaChallengeLoadsTheArenaFight() {
		// From the ShowRoom scene, Exit opens the Arena Magna panel directly, with a button back
		// to Vulcanus.
		Enter("ShowRoom");
		Touch("Exit");
		Assert.True(Shown(S("ArenaMagna").ToUpper()));
		Assert.True(Enabled("tip=\"" + S("ReturnVulcanus") + "\""));
		Click(S("FightCountdown_0"));
		Host.Wait(1f);
		Assert.Equal("FightArena", Application.loadedLevelName);
		Assert.Equal(InfoController.get.leagues[0].glatorians[0].id, InfoController.get.player2.id);
	}

	[Fact]
	public void ExitMenuBackThenTentsLoadsTheDwelling() {
		Enter("VulcShowroom");
		Touch("Exit");
		// On a fresh profile the Arena entry is disabled.
		Assert.False(Enabled("[Arena]"));
		Click("Back");
		Assert.False(GUIController.get.waitingForUser);
		Touch("Exit");
		Click(S("TalkGame"));
		Host.Wait(1f);
		Assert.Equal("VulcDwelling", Application.loadedLevelName);
	}

	[Fact]
	public void LegendIsAnnouncedShowsTheCreditsOnceAndIsListedFirst() {
		// A completed fight game brings up the congratulations once, with "{0}" in the award text
		// filled with 1; OK loads the credits, and a second visit shows nothing.
		avatar.fightGameCompleted = true;
		Enter("VulcShowroom");
		Assert.True(Shown(S("Congratulations")));
		Assert.True(Shown(S("AwardUnlocked").Replace("{0}", "1")));
		Click(S("OK"));
		Host.Wait(1f);
		Assert.Equal("Credits", Application.loadedLevelName);
		Enter("VulcShowroom");
		Assert.False(Shown(S("Congratulations")));
		Assert.Equal("VulcShowroom", Application.loadedLevelName);
		Touch("AwardBanner");
		// The award list reports one of three unlocked, and the Legend entry sits above Veteran.
		Assert.True(Shown("(1/3)"));
		int legend = Host.screen.FindIndex(delegate(string l) { return l.Contains(S("Award_Legend")); });
		int veteran = Host.screen.FindIndex(delegate(string l) { return l.Contains(S("Award_Veteran")); });
		Assert.True(legend >= 0 && legend < veteran);
		Click("Back");
		Assert.False(GUIController.get.waitingForUser);
	}

	[Fact]
	public void RebindingAKeyAppliesOnCloseIsSavedAndDrivesTheFight() {
		Enter("VulcShowroom");
		Touch("BigShield");
		Assert.True(Shown("label \"" + Options.get.version + "\""));
		Assert.True(Shown("label \"" + S("P1_MoveLeft") + "\""));
		// Clicking the button labelled with the current key opens the binding prompt; the new key
		// shows at once but only applies on Close.
		Click("a");
		Assert.True(Shown(S("BindingTitle")));
		Host.KeyDown("z");
		Host.Wait(0.1f);
		Assert.False(Shown(S("BindingTitle")));
		Assert.True(Shown("button \"z\""));
		Assert.Equal("a", Options.get.keyBindings.Get("P1_MoveLeft"));
		Click(S("Close"));
		Assert.Equal("z", Options.get.keyBindings.Get("P1_MoveLeft"));
		Restart();
		Assert.Equal("z", Options.get.keyBindings.Get("P1_MoveLeft"));
		// After 4.5 s in the fight, the old key no longer moves player one and the new one does.
		Host.LoadScene("FightGame");
		Host.Wait(4.5f);
		float x = FightController.get.player1.position.x;
		Host.KeyDown("a");
		Host.Wait(0.3f);
		Assert.Equal(x, FightController.get.player1.position.x);
		Host.KeyDown("z");
		Host.Wait(0.3f);
		Assert.NotEqual(x, FightController.get.player1.position.x);
	}

	[Fact]
	public void TutorialShowsTheKeyboardUntilBack() {
		Enter("VulcShowroom");
		Touch("TutorialShield");
		// The keyboard texture fills a 1024x768 rect at the origin.
		Assert.True(Shown("texture Keyboard 0,0 1024x768"));
		Click("Back");
		Assert.False(Shown("texture Keyboard"));
	}

	[Fact]
	public void UnlockCodeCompletesLeagueOneAndShowsGreshsShield() {
		Enter("VulcShowroom");
		Assert.False(Visible("Shield_Gresh"));
		// An empty submission closes the prompt without unlocking; the lowercase code is accepted,
		// and the unlock survives Restart.
		Touch("ShieldColumn");
		Assert.True(Shown(S("ActivateText")));
		Click(S("Activate"));
		Assert.False(Shown(S("ActivateText")));
		Assert.False(Visible("Shield_Gresh"));
		Touch("ShieldColumn");
		Host.Type("bluk11");
		Click(S("Activate"));
		Assert.False(Shown(S("ActivateText")));
		Assert.True(Visible("Shield_Gresh"));
		Restart();
		Assert.True(InfoController.get.IsVariableSet("LeagueLEAGUE_ONE completed"));
	}

	[Fact]
	public void AIPanelShowsItsSlidersAndSnapsValuesToSixths() {
		// Values snap to the nearest sixth: 0.4 × 6 = 2.4 rounds to 2, giving 2/6, and typed 0.9 ×
		// 6 = 5.4 gives 5/6.
		GlatorianFightAIBehaviour ai = new GlatorianFightAIBehaviour();
		ai.attackOrWander = 0.4f;
		GUIController.get.ShowBlock(delegate(GUIController.GUIBlock block) { ai.DrawGUI(); }, 0f);
		Host.Wait(0.1f);
		// Seven sliders are drawn; the first has Wander to its left and Attack to its right.
		Assert.Equal(7, Host.screen.FindAll(delegate(string l) { return l.StartsWith("slider"); }).Count);
		Assert.True(Shown("label \"Heal when health is:\""));
		Assert.Equal(2f / 6f, ai.attackOrWander, 4);
		int slider = Host.screen.FindIndex(delegate(string l) { return l.StartsWith("slider"); });
		Assert.Equal("label \"Wander\"", Host.screen[slider - 1]);
		Assert.Equal("label \"Attack\"", Host.screen[slider + 1]);
		Host.Click("slider#3");
		Host.Type("0.9");
		Host.Frame();
		Assert.Equal(5f / 6f, ai.meleeOrRanged, 4);
	}

	[Fact]
	public void StatPoints_NoAbilityGetsMoreThanHalfOfTheTotalAndMinusGivesBack() {
		// With 4 points the cap per ability is 2, so after two strength points the first plus is
		// disabled and the next plus goes to toughness.
		avatar.unusedStatPoints = 4;
		Enter("VulcShowroom");
		Touch("Avatar");
		Click("plus");
		Click("plus");
		Assert.False(Enabled("style=plus"));
		Click("plus");
		Assert.Equal(2, avatar.addedStats.strength);
		Assert.Equal(1, avatar.addedStats.toughness);
		Assert.Equal(1, avatar.unusedStatPoints);
		// Minus returns one point to the pool, which re-enables the strength plus.
		Click("minus");
		Assert.Equal(1, avatar.addedStats.strength);
		Assert.Equal(2, avatar.unusedStatPoints);
		Assert.True(Enabled("style=plus"));
	}

	[Fact]
	public void ExitMenu_ArenaMagnaNeedsVeteranAndRoundTableOrTheUnlockCode() {
		Enter("VulcShowroom");
		// Ten wins against one opponent are not enough; beating every league-one opponent once
		// more enables the Arena.
		Win(leagueOne[0].id, 10);
		Touch("Exit");
		Assert.False(Enabled("[Arena]"));
		Click("Back");
		foreach (GlatorianInfo opponent in leagueOne) {
			// Bumps row 0 of the defeat counts for each opponent's id.
			PlayerProfileController.get.currentProfile.fightOpponentDefeatedCount[0, (int)opponent.id]++;
		}
		Touch("Exit");
		Assert.True(Enabled("[Arena]"));
		Click(S("ArenaMagna_Tooltip"));
		Host.Wait(1f);
		Assert.Equal("ShowRoom", Application.loadedLevelName);

		// On a fresh profile, the code C1U8M4G alone enables the Arena.
		Restart();
		Enter("VulcShowroom");
		Touch("ShieldColumn");
		Host.Type("C1U8M4G");
		Click(S("Activate"));
		Touch("Exit");
		Assert.True(Enabled("[Arena]"));
	}

	[Fact]
	public void Awards_UnlockByTheRecordsAndAreNewOnlyUntilSeen() {
		AwardController awards = AwardController.get;
		// Nine wins leave Veteran locked and the tenth unlocks it; Legend needs Mata Nui's fight
		// game completed.
		Win(leagueOne[0].id, 9);
		Assert.False(awards.IsAwardUnlocked("Veteran"));
		Win(leagueOne[0].id, 1);
		Assert.True(awards.IsAwardUnlocked("Veteran"));
		Assert.False(awards.IsAwardUnlocked("RoundTable"));
		foreach (GlatorianInfo opponent in leagueOne) {
			PlayerProfileController.get.currentProfile.fightOpponentDefeatedCount[0, (int)opponent.id]++;
		}
		Assert.True(awards.IsAwardUnlocked("RoundTable"));
		Assert.False(awards.IsAwardUnlocked("Legend"));
		PlayerProfileController.get.currentProfile.GetAvatar(GlatorianID.MataNui).fightGameCompleted = true;
		Assert.True(awards.IsAwardUnlocked("Legend"));
		Assert.Equal(3, awards.unlockedAwards.Count);

		// The first update reports all three as new and the second reports none; after saving and
		// Restart they stay seen.
		awards.UpdateNewAwards();
		Assert.Equal(3, awards.newAwards.Count);
		awards.UpdateNewAwards();
		Assert.Empty(awards.newAwards);
		Storage.Execute(new StorageOperation.SimpleSaveGame());
		Restart();
		AwardController.get.UpdateNewAwards();
		Assert.Empty(AwardController.get.newAwards);
	}

	[Fact]
	public void UnlockCodes_SetTheirVariableOnceAndUnknownOnesDoNothing() {
		Enter("VulcShowroom");
		// Each code is paired by index with the league it completes, and is submitted by holding
		// return for 0.3 s.
		string[] codes = { "57RN1S", "73G3LU", "4CK4RG", "V457U5" };
		string[] leagues = { "LEAGUE_FIVE", "LEAGUE_FOUR", "LEAGUE_THREE", "LEAGUE_TWO" };
		for (int i = 0; i < codes.Length; i++) {
			Touch("ShieldColumn");
			Host.Type(codes[i]);
			Host.Frame();
			Host.KeyDown("return");
			Host.Wait(0.3f);
			Host.KeyUp("return");
			Assert.True(InfoController.get.IsVariableSet("League" + leagues[i] + " completed"));
		}
		// Entering M4XFUN twice leaves 2 unused stat points, and an unknown code changes neither
		// points nor variables.
		for (int i = 0; i < 2; i++) {
			Touch("ShieldColumn");
			Host.Type("M4XFUN");
			Click(S("Activate"));
		}
		Assert.Equal(2, avatar.unusedStatPoints);
		Touch("ShieldColumn");
		Host.Type("NOCODE");
		Click(S("Activate"));
		Assert.Equal(2, avatar.unusedStatPoints);
		Assert.False(InfoController.get.IsVariableSet("LeagueLEAGUE_ONE completed"));
		// Typing a valid code and pressing Close discards it and releases the GUI.
		Touch("ShieldColumn");
		Host.Type("BLUK11");
		Click(S("Close"));
		Assert.False(InfoController.get.IsVariableSet("LeagueLEAGUE_ONE completed"));
		Assert.False(GUIController.get.waitingForUser);
	}

	[Fact]
	public void Options_CancelDropsChangesAndCloseOrCreditsAppliesAndSavesThem() {
		Enter("VulcShowroom");
		Touch("BigShield");
		// The first slider sets quality on the pending shadow copy; Cancel restores 3, while Close
		// or Credits applies the value, and Credits also saves it through Restart.
		Host.Click("slider#1");
		Host.Type("1");
		Host.Frame();
		Assert.Equal(1, Options.shadow.qualityLevel);
		Assert.True(Options.hasChanges);
		Click(S("Cancel"));
		Assert.Equal(3, Options.get.qualityLevel);
		Touch("BigShield");
		Assert.Equal(3, Options.shadow.qualityLevel);
		Assert.False(Options.hasChanges);
		Host.Click("slider#1");
		Host.Type("1");
		Host.Frame();
		Click(S("Close"));
		Assert.Equal(1, Options.get.qualityLevel);
		Assert.False(GUIController.get.waitingForUser);
		Touch("BigShield");
		Host.Click("slider#1");
		Host.Type("2");
		Host.Frame();
		Click(S("Credits"));
		Restart();
		Assert.Equal(2, Options.get.qualityLevel);
	}
}

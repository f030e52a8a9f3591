/*
 * Awake builds three awards, and each rule reads the live profile or league data every time it is
 * asked. UpdateNewAwards first records the previous batch as seen in InfoController's variables,
 * then collects every unlocked award not yet seen.
 */
using System.Collections.Generic;

/// <summary>
/// The awards and which of them were unlocked since they were last announced (remembered as "AwardSeen_" variables).
/// </summary>
public class AwardController : Singleton<AwardController> {
	public List<Award> awards = new List<Award>();
	public List<Award> newAwards = new List<Award>();

	void Awake() {
		// Sums fightsWon over every avatar, not just the current one: 10 wins spread across
		// glatorians count.
		awards.Add(new Award("Veteran", false, delegate() {
			int won = 0;
			foreach (GlatorianAvatarInfo avatar in PlayerProfileController.get.currentProfile.avatars) {
				won += avatar.fightsWon;
			}
			return won >= 10;
		}));
		// True only when each glatorian in the Vulcanus league one has at least one defeat in the
		// league one row of the counts.
		awards.Add(new Award("RoundTable", false, delegate() {
			foreach (GlatorianInfo opponent in InfoController.get.leaguesVulcanus[(int)GlatorianLeague.ID.LEAGUE_ONE].glatorians) {
				if (PlayerProfileController.get.currentProfile.fightOpponentDefeatedCount[(int)GlatorianLeague.ID.LEAGUE_ONE, (int)opponent.id] == 0) {
					return false;
				}
			}
			return true;
		}));
		awards.Add(new Award("Legend", true, delegate() {
			foreach (GlatorianAvatarInfo avatar in PlayerProfileController.get.currentProfile.avatars) {
				if (avatar.fightGameCompleted) {
					return true;
				}
			}
			return false;
		}));
	}

	public List<Award> unlockedAwards {
		get { return awards.FindAll(delegate(Award a) { return a.unlocked; }); }
	}

	/// <summary>
	/// The order matters: marking the old list first means the new list holds only awards unlocked
	/// since the previous call. On the first call nothing is marked.
	/// </summary>
	public void UpdateNewAwards() {
		foreach (Award award in newAwards) {
			InfoController.get.SetVariable("AwardSeen_" + award.name);
		}
		newAwards = awards.FindAll(delegate(Award a) { return a.unlocked && !InfoController.get.IsVariableSet("AwardSeen_" + a.name); });
	}

	public bool IsAwardUnlocked(string name) {
		// For an unknown name Find returns null, and reading unlocked then throws.
		return awards.Find(delegate(Award a) { return a.name == name; }).unlocked;
	}
}

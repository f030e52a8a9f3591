using System;

/// <summary>
/// Represents a league with 6 glatorian.<para/>
/// In Glatorian, the glatorian are divided into 5 leagues
/// with 6 glatorian each.
/// </summary>
[Serializable]
public class GlatorianLeague {
	/// <summary>
	/// This enum is synonymous with the position a
	/// glatorian CAN acquire in a league. This indicates
	/// the value of a glatorian, where first is the
	/// highest and sixth is the lowest.
	/// </summary>
	public enum Position {
		/// <summary>
		/// Keep FIRST first: rank advancement decrements this enum toward FIRST.
		/// </summary>
		FIRST,
		SECOND,
		THIRD,
		FOURTH,
		FIFTH,
		SIXTH,
	}

	/// <summary>
	/// This enum is simply the different leagues.
	/// </summary>
	public enum ID {
		/// <summary>
		/// Keep these ascending with LEAGUE_FIVE last; advancement increments and compares against
		/// it.
		/// </summary>
		LEAGUE_ONE,
		LEAGUE_TWO,
		LEAGUE_THREE,
		LEAGUE_FOUR,
		LEAGUE_FIVE,
	}

	/// <summary>
	/// The league I use for record.
	/// </summary>
	public ID leagueID;

	/// <summary>
	/// The glatorian contained in this league.<para/>
	/// This is a prefab.
	/// </summary>
	public GlatorianInfo[] glatorians = new GlatorianInfo[0];
}

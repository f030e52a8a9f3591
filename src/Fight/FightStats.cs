/// <summary>
/// Keep track of the statistics in a certain fight.
/// Currently only used for display at the end of a fight.
/// </summary>
public class FightStats {
	/// <summary>
	/// Number of light attacks.
	/// </summary>
	public int lightAttacks = 0;

	/// <summary>
	/// Number of light attacks that actually hit.
	/// </summary>
	public int lightHits = 0;

	/// <summary>
	/// Number of heavy attacks.
	/// </summary>
	public int heavyAttacks = 0;

	/// <summary>
	/// Number of heavy attacks that actually hit.
	/// </summary>
	public int heavyHits = 0;

	/// <summary>
	/// Number of thornax shots fired.
	/// </summary>
	public int thornaxAttacks = 0;

	/// <summary>
	/// Number of thornax shots that actually hit.
	/// </summary>
	public int thornaxHits = 0;

	/// <summary>
	/// Number of light or heavy attacks that were parried.
	/// </summary>
	public int parries = 0;

	/// <summary>
	/// Number of times you dodged a thornax shot.
	/// </summary>
	public int dodges = 0;

	/// <summary>
	/// Taunts.
	/// </summary>
	public int taunts = 0;

	/// <summary>
	/// Backrolls.
	/// </summary>
	public int backrolls = 0;

	/// <summary>
	/// The most damage you took in 1 hit.
	/// </summary>
	public float mostHitDamage = 0;

	/// <summary>
	/// The sum of all healing.
	/// </summary>
	public float healed = 0;

	/// <summary>
	/// Sum of lightHits + heavyHits + thornaxHits
	/// </summary>
	public int totalHits {
		get {
			// Counts only hits; parries, dodges, taunts and backrolls are not included.
			return lightHits + heavyHits + thornaxHits;
		}
	}

	/// <summary>
	/// Sum of lightHits + heavyHits + thornaxHits / lightAttacks + heavyAttacks + thornaxAttacks
	/// </summary>
	public float totalHitSuccess {
		get {
			int totalAttacks = lightAttacks + heavyAttacks + thornaxAttacks;
			// With no attacks this returns 0 instead of dividing by zero; 3 hits from 4 attacks
			// gives 0.75.
			return totalAttacks <= 0 ? 0 : (float)totalHits / totalAttacks;
		}
	}
}

using System.Collections;

/// <summary>
/// Handles the ranking of Glatorian in the Fightin and Spike game modes.
/// </summary>
public class GlatorianGameRank : IStorable {
	//Storage Members
	public GlatorianLeague.ID league = GlatorianLeague.ID.LEAGUE_ONE;
	public GlatorianLeague.Position position = GlatorianLeague.Position.FIFTH;
	//end Storage Members

	/// <summary>
	/// Advance the current rank from being, say, fifth in league three to
	/// being fourth in league three.
	/// </summary>
	public void Advance() {
		if (position == GlatorianLeague.Position.FIRST) {
			// The enum name goes into the key, so league one gives "LeagueLEAGUE_ONE completed".
			InfoController.get.SetVariable(string.Format("League{0} completed", league));
			// In the last league the rank stays FIRST, and every later call sets the variable
			// again.
			if (league < GlatorianLeague.ID.LEAGUE_FIVE) {
				league++;
				// A new league is entered at FIFTH, not SIXTH.
				position = GlatorianLeague.Position.FIFTH;
			}
		}
		else {
			// FIRST is the lowest enum value, so decrementing moves up: FIFTH becomes FOURTH.
			position--;
		}
	}

	public override string ToString() {
		return position.ToString() + " in " + league.ToString();
	}
	#region IStorable
	public string storageID {
		get {
			return this.GetType().ToString();
		}
	}

	public Hashtable storageData {
		get {
			Hashtable data = new Hashtable();
			
			data["league"] = league;
			data["position"] = position;
			
			return data;
		}
		set {
			league = (GlatorianLeague.ID)value["league"];
			position = (GlatorianLeague.Position)value["position"];
		}
	}

	public Hashtable storageDataDefaults {
		get {
			Hashtable data = new Hashtable();
			
			league = GlatorianLeague.ID.LEAGUE_ONE;
			// Defaults start at SIXTH, the lowest position.
			position = GlatorianLeague.Position.SIXTH;
			
			return data;
		}
	}
	#endregion
}

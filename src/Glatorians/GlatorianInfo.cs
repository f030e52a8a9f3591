using System;
using System.Collections;

/// <summary>
/// Holds all information about a certain glatorian.<para/>
/// This includes base stats and if available added stats.
/// </summary>
[Serializable]
public class GlatorianInfo : IStorable {
	public GlatorianID id = GlatorianID.Skrall;
	public GlatorianStats addedStats = new GlatorianStats();	// Initialized for the storage restoration of the default.

	/// <summary>
	/// The combined stats: base stats plus added stats.
	/// </summary>
	public GlatorianStats stats {
		get {
			// Built anew on every read from the base info for this id, so changing the result
			// leaves addedStats untouched. Base agility 10 plus added 2 gives 12.
			return InfoController.get.GetGlatorianBaseInfo(id).baseStats + addedStats;
		}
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
			
			data["id"] = id;
			// Added stats go to Storage on their own; only the id is placed in the table.
			Storage.Save(addedStats);
			
			return data;
	    }
	    set {
			id = (GlatorianID)value["id"];
			// Loads into a new stats object instead of the one already held.
			Storage.Load(addedStats = new GlatorianStats());
	    }
	}

	public Hashtable storageDataDefaults {
		get {
	        Hashtable data = new Hashtable();
	        
			// Resets the fields as a side effect and returns an empty table.
			id = GlatorianID.Skrall;
			addedStats = new GlatorianStats();
			
	        return data;
	    }
	}
	#endregion
}

using System;
using System.Collections;

/// <summary>
/// Holds all information about a certain glatorian that is not directly available in the editor (prefabs).<para/>
/// This means all the Soldiers basically.
/// </summary>
[Serializable]
public class GlatorianBaseInfo : IStorable {
	public GlatorianID id = GlatorianID.Skrall;

	public GlatorianStats baseStats;
	public GlatorianFightAIBehaviour fightAI;
	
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
			// The stats go to Storage on their own; the returned table carries only the id.
			Storage.Save(baseStats);
			
			return data;
	    }
	    set {
			id = (GlatorianID)value["id"];
			// A fresh stats object is created first, so loading fills a new instance rather than
			// the old one.
			Storage.Load(baseStats = new GlatorianStats());
	    }
	}

	public Hashtable storageDataDefaults {
		get {
	        Hashtable data = new Hashtable();
			
			// This getter resets the fields as a side effect and returns an empty table.
			id = GlatorianID.Skrall;
			baseStats = new GlatorianStats();
			
			return data;
	    }
	}
	#endregion
}

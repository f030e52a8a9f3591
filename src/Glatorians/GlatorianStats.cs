/*
 * Holds four integer stats and moves them to and from a Hashtable keyed by field name for
 * IStorable saving and loading. The + operator builds a new set from two others field by field,
 * which is how GlatorianInfo.stats adds base and added stats.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Holds together the stats of a glatorian.
/// </summary>
[Serializable]
public class GlatorianStats : IStorable {
	public const int MAX_STAT_VALUE = 40;

	public int agility;
	public int strength;
	public int toughness;
	public int mind;

	/// <summary>
	/// Chains to the four-argument constructor, so every stat starts at zero.
	/// </summary>
	public GlatorianStats() : this(0, 0, 0, 0) {}

	public GlatorianStats(int agility, int strength, int toughness, int mind) {
		this.agility = agility;
		this.strength = strength;
		this.toughness = toughness;
		this.mind = mind;
    }

	public override string ToString() {
	    return "ag:" + agility + " st:" + strength + " to:" + toughness + " mi:" + mind;
	}

	#region IStorable
	public string storageID
	{
	    get
	    {
	        return this.GetType().ToString();
	    }
	}
	
	public Hashtable storageData
	{
	    get
	    {
	        Hashtable data = new Hashtable();
			
	        data["agility"] = agility;
	        data["strength"] = strength;
	        data["toughness"] = toughness;
	        data["mind"] = mind;

	        return data;
	    }
	    set
	    {
	        // Each key must be present: a missing key gives null, and unboxing null to int throws.
	        agility =	(int)value["agility"];
	        strength =	(int)value["strength"];
	        toughness = (int)value["toughness"];
	        mind =		(int)value["mind"];
	    }
	}

	/// <summary>
	/// Sets every stat to 10 on this instance as a side effect and returns an empty table.
	/// </summary>
	public Hashtable storageDataDefaults
	{
	    get
	    {
	        Hashtable data = new Hashtable();
			
	        agility = 10;
	        strength = 10;
	        toughness = 10;
	        mind = 10;

	        return data;
	    }
	}
	#endregion

	/// <summary>
	/// Returns a new instance and leaves both operands unchanged, e.g. (10,10,10,10) + (2,0,1,0)
	/// gives (12,10,11,10).
	/// </summary>
	public static GlatorianStats operator +(GlatorianStats a, GlatorianStats b) {
		return new GlatorianStats(
			a.agility + b.agility,
			a.strength + b.strength,
			a.toughness + b.toughness,
			a.mind + b.mind
		);
	}
}

using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// An award: its localized name and text, picture and the rule on the profile's records that unlocks it.
/// </summary>
public class Award {
	public class Comparer : IComparer<Award> {
		public int Compare(Award a, Award b) {
			if (a.unlocked != b.unlocked) {
				return a.unlocked ? -1 : 1;
			}
			return string.Compare(a.name, b.name, StringComparison.Ordinal);
		}
	}

	public string name;
	public bool colorPicture;
	private Func<bool> rule;

	public Award(string name, bool colorPicture, Func<bool> rule) {
		this.name = name;
		this.colorPicture = colorPicture;
		this.rule = rule;
	}

	public string localizedName {
		get { return Local.STR["Award_" + name]; }
	}

	public string localizedText {
		get { return Local.STR["Award_" + name + "_Text"]; }
	}

	public Texture2D picture {
		get { return AssetController.get.GetTexture2DByName("Award_" + name); }
	}

	public bool unlocked {
		get { return rule(); }
	}
}

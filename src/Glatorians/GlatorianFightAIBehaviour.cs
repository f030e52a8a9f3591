using UnityEngine;
using System;

/// <summary>
/// Serializable so Unity can store and show it as a field of a component.
/// </summary>
[Serializable]
public class GlatorianFightAIBehaviour {
	/// <summary>
	/// Attack or wander.<para/>
	/// 1 Attack<para/>
	/// 0 Wander
	/// </summary>
	public float attackOrWander;

	/// <summary>
	/// Light attack or heavy attack.<para/>
	/// 1 always light attacks<para/>
	/// 0 always heavy attacks
	/// </summary>
	public float lightOrHeavy;

	/// <summary>
	/// Melee or ranged.<para/>
	/// 1 melee<para/>
	/// 0 ranged
	/// </summary>
	public float meleeOrRanged = 0.5f;

	/// <summary>
	/// Aggressive or defensive.<para/>
	/// 1 aggressive<para/>
	/// 0 defensive
	/// </summary>
	public float defenseStyle = 0.5f;

	/// <summary>
	/// Stay or chicken out.<para/>
	/// 1 stay<para/>
	/// 0 chicken out
	/// </summary>
	public float stayOrChicken = 0.5f;

	/// <summary>
	/// Parry or dodge attacks.<para/>
	/// 1 parry<para/>
	/// 0 dodge
	/// </summary>
	public float parryOrDodge = 0.5f;

	/// <summary>
	/// Heal when health is lower than this threshold.<para/>
	/// 1 never heal<para/>
	/// 0 almost always heal
	/// </summary>
	public float healThreshold;

	/// <summary>
	/// The fraction of time that the AI fails, fails to attack, defend or anything.
	/// </summary>
	public float chanceOfFailure;

	/// <summary>
	/// The speed of thinking, from an immediate reaction to 1.5 seconds lag.
	/// </summary>
	public float reactionTime;

	/// <summary>
	/// Tuning panel 85 px below the top of the camera's screen rect; chanceOfFailure and
	/// reactionTime get no slider.
	/// </summary>
	public void DrawGUI() {
		Rect screen = CameraController.get.screenRect;
		Rect pos = new Rect(screen.x, screen.y + 85, 350, 300);
		GUILayout.BeginArea(pos);
		DrawProperty(ref attackOrWander,	"Attack or wander",			"Wander",		"Attack");
		DrawProperty(ref lightOrHeavy,		"Light or heavy attack",	"Heavy",		"Light");
		DrawProperty(ref meleeOrRanged,		"Melee or ranged attack",	"Ranged",		"Melee");
		DrawProperty(ref defenseStyle,		"Defense style",			"Def.",		"Aggr.");
		DrawProperty(ref stayOrChicken,		"Stay or run away",			"Chicken",		"Stay");
		DrawProperty(ref parryOrDodge,		"Parry or dodge",			"Dodge",		"Parry");
		// Falls back to the "Low" and "High" end labels.
		DrawProperty(ref healThreshold,		"Heal when health is");
		GUILayout.EndArea();
	}

	void DrawProperty(ref float value, string label) {
		DrawProperty(ref value, label, "Low", "High");
	}

	void DrawProperty(ref float value, string label, string minText, string maxText) {
		GUIStyle style = new GUIStyle(GUI.skin.label);
		style.alignment = TextAnchor.MiddleRight;
		GUILayout.BeginHorizontal();
		GUILayout.Label(label + ":");
		GUILayout.FlexibleSpace();
		GUILayout.Label(minText, style, GUILayout.Width(50));
		GUILayout.BeginVertical();
		GUILayout.Space(9);
		value = GUILayout.HorizontalSlider(value, 0, 1, GUILayout.Width(100));
		// Snaps the slider to steps of 1/6, giving seven possible values; 0.4 becomes round(2.4) /
		// 6 = 0.333.
		value = Mathf.Round(value * 6) / 6;
		GUILayout.Space(-9);
		GUILayout.EndVertical();
		GUILayout.Label(maxText, GUILayout.Width(50));
		GUILayout.EndHorizontal();
	}
}

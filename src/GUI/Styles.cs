/*
 * Builds one shared set of named GUI styles on first access to get, each copied from the current
 * skin's button or box style. Because they are copies, changing one of them leaves GUI.skin's own
 * button and box unchanged.
 */
using UnityEngine;

/// <summary>
/// The game's shared GUI styles.
/// </summary>
public class Styles {
	private static Styles instance;

	public static Styles get {
		get {
			if (instance == null) {
				instance = new Styles();
			}
			return instance;
		}
	}

	public GUIStyle iconButton;
	public GUIStyle seperatorLine;
	public GUIStyle framedBox;
	public GUIStyle defaultButton;
	public GUIStyle plus;
	public GUIStyle minus;

	private Styles() {
		iconButton = Make(GUI.skin.button, "iconButton");
		// Image only, so this style draws no text from its content.
		iconButton.imagePosition = ImagePosition.ImageOnly;
		seperatorLine = Make(GUI.skin.box, "seperatorLine");
		framedBox = Make(GUI.skin.box, "framedBox");
		defaultButton = Make(GUI.skin.button, "defaultButton");
		plus = Make(GUI.skin.button, "plus");
		minus = Make(GUI.skin.button, "minus");
	}

	private static GUIStyle Make(GUIStyle from, string name) {
		GUIStyle style = new GUIStyle(from);
		style.name = name;
		return style;
	}
}

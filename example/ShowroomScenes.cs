/*
 * Registers four showroom scenes with Host. VulcShowroom and ShowRoom share Build and differ only
 * in the signal string the Exit object carries; Credits and VulcDwelling register empty builders.
 * Build creates a ShowRoom component and sets its GUI rects, fonts, colours and textures. It then
 * adds six clickable boxes, each holding a signal string in a ClickSignal, and three glatorian
 * shields on the back wall.
 */
using UnityEngine;

/// <summary>
/// Builds the showroom scenes as the editor laid them out: the ShowRoom with its inspector values, the clickable objects
/// and a shield per choosable glatorian; Credits and VulcDwelling are empty.
/// </summary>
public static class ShowroomScenes {
	public static void Register() {
		Host.RegisterScene("VulcShowroom", delegate { Build("ExitClickedVulcanus"); });
		Host.RegisterScene("ShowRoom", delegate { Build("ExitClicked"); });
		Host.RegisterScene("Credits", delegate { });
		Host.RegisterScene("VulcDwelling", delegate { });
	}

	/// <summary>
	/// exitSignal reaches only the Exit clickable; everything else is identical in both showrooms.
	/// </summary>
	private static void Build(string exitSignal) {
		ShowRoom room = new GameObject("ShowRoom").AddComponent(typeof(ShowRoom)) as ShowRoom;
		room.selectOpponentWindow = new Rect(0, 0, 900, 500);
		room.characterSheetBackground = Texture("CharacterSheet");
		room.characterSheetLogo = Texture("CharacterSheetLogo");
		room.headlineFont = new Font();
		room.nameFont = new Font();
		room.fightLeagueFont = new Font();
		// The rects share one canvas with the 1024 by 768 textures. mainTitleRect is centred on x
		// 512 (312 + 400/2), and so is exitRect (472 + 80/2).
		room.mainTitleRect = new Rect(312, 10, 400, 80);
		room.statsTitleRect = new Rect(60, 110, 400, 30);
		room.statsNameRect = new Rect(60, 150, 400, 60);
		room.statsRect = new Rect(60, 220, 280, 200);
		room.statsModifierRect = new Rect(350, 220, 100, 200);
		room.infoTitleRect = new Rect(560, 110, 400, 30);
		room.statsInfoRect = new Rect(560, 150, 400, 270);
		room.info1TitleRect = new Rect(60, 450, 400, 30);
		room.info1Rect = new Rect(60, 490, 400, 120);
		room.info2TitleRect = new Rect(560, 450, 400, 30);
		room.info2Rect = new Rect(560, 490, 400, 120);
		// tutorialExitRect below ends at 1008 by 752, leaving a 16 pixel margin to the 1024 by 768
		// edge.
		room.exitRect = new Rect(472, 660, 80, 80);
		room.selectedColor = Color.yellow;
		room.hoverColor = Color.white;
		// availableColor and lockedColor are the only colours that are not Unity presets.
		// lockedColor is also half transparent.
		room.availableColor = new Color(0.8f, 0.7f, 0.5f, 1f);
		room.lockedColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		room.keyboardTexture = Texture("Keyboard");
		room.tutorialExitRect = new Rect(944, 688, 64, 64);

		// Each clickable is placed in world space with a collider of the given size. The Exit box
		// at z 9 stands behind the shields at z 8 and z 7.
		Clickable("Avatar", "AvatarClicked", new Vector3(0.2f, 1f, 3.8f), new Vector3(1, 2, 1));
		Clickable("Exit", exitSignal, new Vector3(0, 2, 9), new Vector3(3, 4, 0.5f));
		Clickable("AwardBanner", "AwardBannerClicked", new Vector3(-4, 3, 8), new Vector3(1, 2, 0.2f));
		Clickable("BigShield", "BigShieldClicked", new Vector3(4, 2, 8), new Vector3(2, 2, 0.2f));
		Clickable("TutorialShield", "TutorialShieldClicked", new Vector3(5.5f, 1, 7), new Vector3(1, 1, 0.2f));
		Clickable("ShieldColumn", "ShieldColumnClicked", new Vector3(-5.5f, 1, 7), new Vector3(0.5f, 3, 0.5f));

		// The last argument is the shield's x on the wall at z 8, so the shields hang side by side
		// at x -3, -2 and -1. Only Skrall is always on.
		Shield(GlatorianID.Skrall, true, GlatorianLeague.ID.LEAGUE_ONE, -3);
		Shield(GlatorianID.Gresh, false, GlatorianLeague.ID.LEAGUE_ONE, -2);
		Shield(GlatorianID.MataNui, false, GlatorianLeague.ID.LEAGUE_THREE, -1);
	}

	/// <summary>
	/// Every showroom texture is a blank 1024 by 768 texture; only its name differs.
	/// </summary>
	private static Texture2D Texture(string name) {
		Texture2D texture = new Texture2D(1024, 768);
		texture.name = name;
		return texture;
	}

	/// <summary>
	/// The BoxCollider gives the object a surface to be clicked; the ClickSignal component stores
	/// the signal string.
	/// </summary>
	private static void Clickable(string name, string signal, Vector3 position, Vector3 size) {
		GameObject go = new GameObject(name);
		go.transform.position = position;
		(go.AddComponent(typeof(BoxCollider)) as BoxCollider).size = size;
		(go.AddComponent(typeof(ClickSignal)) as ClickSignal).signal = signal;
	}

	/// <summary>A glatorian's shield on the wall: shown once its league is completed (Skrall's always), a click chooses it.</summary>
	private static void Shield(GlatorianID id, bool alwaysOn, GlatorianLeague.ID league, float x) {
		// The object name joins the enum name, as in Shield_Gresh. The shield hangs at y 2 on the
		// same z 8 wall as BigShield.
		GameObject go = new GameObject("Shield_" + id);
		go.transform.position = new Vector3(x, 2, 8);
		(go.AddComponent(typeof(BoxCollider)) as BoxCollider).size = new Vector3(0.8f, 0.8f, 0.1f);
		go.AddComponent(typeof(MeshRenderer));
		(go.AddComponent(typeof(ChooseGlatorian)) as ChooseGlatorian).glatorianID = id;
		// league varies per shield, but inLeague is set to LEAGUE_ONE for all three.
		HideUnlessLeague hide = go.AddComponent(typeof(HideUnlessLeague)) as HideUnlessLeague;
		hide.alwaysOn = alwaysOn;
		hide.league = league;
		hide.inLeague = GlatorianLeague.ID.LEAGUE_ONE;
	}
}

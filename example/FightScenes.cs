/*
 * Registers three fight scene builders with Host: FightGame and FightGameTutorial build the same
 * setup with VulcShowroom as the scene to load, and FightArena builds it with ShowRoom. Build
 * creates a FightController and fills in its HUD textures, rects, health colours, font and camera
 * shakes. It then makes a Thornax object with a FightThornax component, hands it to Host.Prefab
 * and stores that component on the controller. Last come a FightFlow object and five box
 * colliders: a 26 by 26 floor ringed by four walls.
 */
using UnityEngine;

/// <summary>
/// Builds the fight scenes as the editor laid them out: fight controller with its HUD assets, fight flow, ground and arena walls.
/// </summary>
public static class FightScenes {
	public static void Register() {
		Host.RegisterScene("FightGame", delegate { Build(Scene.VulcShowroom); });
		Host.RegisterScene("FightGameTutorial", delegate { Build(Scene.VulcShowroom); });
		Host.RegisterScene("FightArena", delegate { Build(Scene.ShowRoom); });
	}

	/// <summary>
	/// The only input is sceneToLoad, which Register picks per scene name; every other value is the
	/// same in all three fight scenes.
	/// </summary>
	private static void Build(Scene sceneToLoad) {
		FightController fight = new GameObject("FightController").AddComponent(typeof(FightController)) as FightController;
		fight.sceneToLoad = sceneToLoad;
		fight.mainBackground = Texture("HUD_Background", 400, 100);
		fight.lifeCounter = Texture("LifeCounter", 80, 80);
		fight.lifeCounterPosision = new Vector2(10, 10);
		fight.thornax = Texture("Thornax", 40, 40);
		fight.thornaxBackground = Texture("ThornaxBackground", 100, 50);
		fight.thornaxPosition = new Vector2(30, 5);
		fight.thornaxBackgroundPosition = new Vector2(10, 100);
		fight.barBackground = Texture("BarBackground", 8, 8);
		fight.greenBar = Texture("GreenBar", 8, 8);
		fight.blueBar = Texture("BlueBar", 8, 8);
		fight.greenBarRect = new Rect(100, 25, 280, 20);
		fight.blueBarRect = new Rect(100, 55, 280, 10);
		// Six entries, ordered from red through two orange shades and yellow to yellow-green and
		// green.
		fight.healthColors = new Color[] {
			Color.red, new Color(1, 0.3f, 0, 1), new Color(1, 0.6f, 0, 1), Color.yellow, new Color(0.6f, 1, 0, 1), Color.green
		};
		fight.countdownFont = new Font();
		// With ShakeCamera.offset's phase of time times speed times 2π, a speed of 0.5 gives one
		// full sine cycle every 2 seconds, moving up to 0.02 in x and y and never in z.
		fight.constantShake = new ShakeCamera(new Vector3(0.02f, 0.02f, 0), 0.5f);
		// The arguments are time, speed and magnitude; Shake copies the magnitude into x and y and
		// leaves z at 0.
		fight.lightShake = Shake(0.2f, 15, 0.05f);
		fight.violentShake = Shake(0.4f, 20, 0.15f);

		GameObject thornax = new GameObject("Thornax");
		fight.thornaxPrefab = thornax.AddComponent(typeof(FightThornax)) as FightThornax;
		Host.Prefab(thornax);

		new GameObject("FightFlow").AddComponent(typeof(FightFlow));
		// A box 1 high centred at y -0.5 spans -0.5 to 0, so the ground's top face lies at y 0.
		Box("Ground", Globals.GroundLayer, new Vector3(0, -0.5f, 0), new Vector3(26, 1, 26));
		// A wall 1 thick centred at 12.5 spans 12 to 13, so the inner faces sit at ±12 and the
		// outer edges line up with the floor's ±13. A height of 4 centred at y 2 spans 0 to 4.
		Box("Wall North", Globals.ArenaWallLayer, new Vector3(0, 2, 12.5f), new Vector3(26, 4, 1));
		Box("Wall South", Globals.ArenaWallLayer, new Vector3(0, 2, -12.5f), new Vector3(26, 4, 1));
		Box("Wall East", Globals.ArenaWallLayer, new Vector3(12.5f, 2, 0), new Vector3(1, 4, 26));
		Box("Wall West", Globals.ArenaWallLayer, new Vector3(-12.5f, 2, 0), new Vector3(1, 4, 26));
	}

	/// <summary>
	/// Gives a blank texture of the requested size; only its name is set.
	/// </summary>
	private static Texture2D Texture(string name, int width, int height) {
		Texture2D texture = new Texture2D(width, height);
		texture.name = name;
		return texture;
	}

	private static FightController.ShakeParameters Shake(float time, float speed, float magnitude) {
		FightController.ShakeParameters shake = new FightController.ShakeParameters();
		shake.time = time;
		shake.speed = speed;
		shake.magnitude = new Vector3(magnitude, magnitude, 0);
		return shake;
	}

	/// <summary>
	/// An empty GameObject on the given layer with one BoxCollider. The collider's centre is left
	/// at its default, so the box is centred on position.
	/// </summary>
	private static void Box(string name, int layer, Vector3 position, Vector3 size) {
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.position = position;
		(go.AddComponent(typeof(BoxCollider)) as BoxCollider).size = size;
	}
}

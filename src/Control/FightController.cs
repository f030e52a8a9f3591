/*
 * Runs a one-on-one fight between two Glatorians as a mini-game and is reached elsewhere through
 * the lazily found singleton `get`. StartCombat spawns or reuses both fighters, gives each a
 * FightInput, places them, hooks up the camera and HUD, runs a three-second countdown and then
 * sets `_playing`. While playing, Update keeps idle or moving fighters facing each other and calls
 * DetermineWinner each frame, which ends the fight and signals the GameController once a fighter
 * is no longer alive. Input and AI go through the public command methods, which accept an action
 * only in the states they check, and Hit applies damage and records statistics.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FightController : MiniGame
{
	
	#region singleton interface
	
	/// <summary>
	/// Name of the child transform on a Glatorian's puppet where LaunchThornax spawns the
	/// projectile.
	/// </summary>
	private const string thornaxLocatorName = "SpikeBallMount_Loc";
	
	///////////////////////////////////////////////////////////////////////////
	// singleton interface
	///////////////////////////////////////////////////////////////////////////
		
	private static FightController instance = null;

	///////////////////////////////////////////////////////////////////////////
	// public functions
	///////////////////////////////////////////////////////////////////////////		
	
	public static FightController get {
		// The first read searches the scene and caches the result; if none is found it logs an
		// error and returns null, and a later read searches again.
		get {
			if (instance == null) {
				instance = GameObject.FindObjectOfType(typeof(FightController)) as FightController;
				if (instance != null) {
					instance.Init();
				} else {
					Debug.LogError(
						String.Format(
							"No fight controller found in scene {0}", 
							Application.loadedLevelName
						)
					);
				}
			}
			return instance;
		}
	}
	
	private void Awake() {
		// `instance` is only set by the `get` accessor, so a duplicate is destroyed only if `get`
		// was read before this object's Awake runs.
		if (instance != null && instance != this) {
			GameObject.Destroy(gameObject);
			enabled = false;
		}
	}
	
	private void Init() {
	}

	public static bool exist
	{
		get { return instance != null; }
	}
	#endregion
	
	#region Design assets
	/// <summary>
	/// Scene loaded by ExitCombat when the fight is left.
	/// </summary>
	public Scene sceneToLoad = Scene.ShowRoom;
	#endregion
		
	/// <summary>
	/// Overwritten from InfoController at the start of every combat; player1ID is also appended to
	/// the end-of-fight signal name.
	/// </summary>
	public TemplateID player1ID;
	public TemplateID player2ID;

	public Glatorian player1;
	public Glatorian player2;
	
	/// <summary>
	/// Both stay null while the fight is running and are set by DetermineWinner once a fighter is
	/// no longer alive.
	/// </summary>
	[HideInInspector] public Glatorian winner;
	[HideInInspector] public Glatorian loser;
				
	/// <summary>
	/// Light and heavy hits only land when the fighters are closer than this, measured between
	/// their positions.
	/// </summary>
	public float maxAttackDistance = 2.5f;
	/// <summary>
	/// MoveRight and MoveLeft stop a forward step once the fighters are this close or closer.
	/// </summary>
	public float minDistanceBetweenGlatorians = 1.5f;
	/// <summary>
	/// Ray length used by RoomToMove; dodges check twice and back-rolls three times this distance.
	/// </summary>
	public float minDistanceToWall = 2.5f;
		
	public FightThornax thornaxPrefab;
	/// <summary>
	/// A thornax launched from closer than this is flagged as fired from short range, unless the
	/// shooter is back-rolling.
	/// </summary>
	public float minDistanceToLaunchThornax = 5.0f;

	public ShakeCamera constantShake = new ShakeCamera(Vector3.one, 1.0f);
	
	/// <summary>
	/// The two fighters start 8 units apart on the x axis, at +4 and -4; the Vector2 keeps only x
	/// and y, so z is 0 when passed to ResetGlatorian.
	/// </summary>
	private Vector2 _startPosition1 = new Vector3(4.0f, 0.0f, 0.0f);
	private Vector2 _startPosition2  = new Vector3(-4.0f, 0.0f, 0.0f);
	
	private FightInput inputPlayer1;
	private FightInput inputPlayer2;
	
	private GUIController.GUIBlock glatorianHUDBlock;
		
	public Font countdownFont;
	
	/// <summary>
	/// Written by DoCountdown each frame and read by DrawCountDown, which runs in the GUI pass
	/// while the countdown block is open.
	/// </summary>
	private TimeSpan countdown = TimeSpan.Zero;
	
	[System.Serializable]
	public class ShakeParameters
	{
		public float time = 0;
		public float speed = 0;
		public Vector3 magnitude = Vector3.zero;
	}
	
	public ShakeParameters violentShake = new ShakeParameters();
	public ShakeParameters lightShake = new ShakeParameters();
	
	public Texture2D mainBackground;
	public Texture2D lifeCounter;
	public Vector2 lifeCounterPosision = Vector2.zero;
	
	public Texture2D thornax;
	public Texture2D thornaxBackground;
	public Vector2 thornaxPosition = Vector2.zero;
	public Vector2 thornaxBackgroundPosition = Vector2.zero;
	
	public Texture2D barBackground;
	public Texture2D greenBar;
	public Texture2D blueBar;
	public Rect greenBarRect;
	public Rect blueBarRect;
	/// <summary>
	/// Indexed by each fighter's healthColorIndex when tinting the green health bar; six entries by
	/// default.
	/// </summary>
	public Color[] healthColors = new Color[6];
	
	public override string continueButtonTexture {
		get{ return "Challenge"; }
	}
		
	public bool player2IsAI {
		// Player 2 counts as AI when its input component is disabled; the setter only has an
		// effect once DoStartCombat has created that input, and a later IsControlledByAI reads the
		// flag back.
		set {
			if (inputPlayer2 != null) {
				inputPlayer2.enabled = !value;
			}
		}
	}
		
	[ContextMenu("Start Combat")]
	public void StartCombat()
	{
		StartCoroutine(DoStartCombat());
	}
	
	/// <summary>
	/// Runs as a coroutine; the fight only becomes playable after the countdown coroutine it waits
	/// on has finished.
	/// </summary>
	private IEnumerator DoStartCombat() 
	{	
		// reset glatorians
		player1ID = (TemplateID)InfoController.get.player1.id;
		// Fighters and inputs are created only on the first combat and reused later, but info,
		// position, facing and health are reset each time.
		if (player1 == null) {
			player1 = SpawnGlatorian(player1ID);
		}
		player1.info = InfoController.get.player1;
		if (inputPlayer1 == null) {
			GameObject g = new GameObject(" Input - Player1");
			inputPlayer1 = g.AddComponent(typeof(FightInput)) as FightInput;
			inputPlayer1.glatorian = player1;
			inputPlayer1.player = PlayerNr.PLAYER1;
		}
		
		player2ID = (TemplateID)InfoController.get.player2.id;	
		if (player2 == null) {
			player2 = SpawnGlatorian(player2ID);
		}
		player2.info = InfoController.get.player2;
		if (inputPlayer2 == null) {
			GameObject g = new GameObject(" Input - Player2");
			inputPlayer2 = g.AddComponent(typeof(FightInput)) as FightInput;
			inputPlayer2.glatorian = player2;
			inputPlayer2.player = PlayerNr.PLAYER2;
		}
		
		// Both fighters must exist before either reset, because ResetGlatorian turns each one to
		// face the other.
		ResetGlatorian(player1, _startPosition1);
		ResetGlatorian(player2, _startPosition2);
		
		// activate the camera controller
		yield return 0;
		CameraController.get.SetPrimaryBehaviour(
			new ShowSphere(this.GetInterestSphere)
		);
		CameraController.get.AddEffect(constantShake);
		
		// set up the gui controller
		glatorianHUDBlock = GUIController.get.ShowBlock(this.DrawGlatorianHUD);
		
		// wait and then start
		yield return StartCoroutine(DoCountdown(TimeSpan.FromSeconds(3)));
		// From here Update starts facing the fighters and checking for a winner every frame.
		_playing = true;
	}

	private void ResetGlatorian(Glatorian glatorian, Vector3 position)
	{
		glatorian.position = position;
		// Any glatorian other than player1 is turned toward player1.
		glatorian.LookAt(glatorian == player1 ? player2.gameObject : player1.gameObject);
		glatorian.visible = true;
		glatorian.Idle();
		glatorian.ResetHealthAndStats();
	}
	
	/// <summary>
	/// Any glatorian that is not player1 gets player2's stats.
	/// </summary>
	public GlatorianStats GetStats(Glatorian glatorian) {
		if (glatorian == player1) {
			return InfoController.get.player1.stats;
		} else {
			return InfoController.get.player2.stats;
		}
	}
	
	private IEnumerator DoCountdown(TimeSpan countdownTime)
	{
		GUIController.GUIBlock countdownBlock = GUIController.get.ShowBlock(this.DrawCountDown, 0.0f);
		countdown = countdownTime;
		// Subtracts real frame time until the span reaches zero or below; with a three-second
		// start and 60 frames per second this runs about 180 frames.
		do {
			countdown -= TimeSpan.FromSeconds(Time.deltaTime);
			yield return 0;
		} while(countdown > TimeSpan.Zero);
		
		GUIController.get.CloseBlock(countdownBlock, 0.0f);
		
		// Tells the game flow that the intro countdown is over.
		GameController.get.SendSignal("s_" + FightFlow.fightIntroState);
	}
	
	private void DrawCountDown(GUIController.GUIBlock block) {
		Rect screenRect = CameraController.get.screenRect;
		GUIStyle countdownStyle = new GUIStyle(GUI.skin.label);
		countdownStyle = GUIUtilities.SetTextColor(countdownStyle, new Color(0.6f, 0.6f, 0.6f, 1.0f));
		countdownStyle.font = countdownFont;
		GUILayout.BeginArea(screenRect);
		GUIUtilities.BeginCenter();
		// The label grows within each second: with 2.25 s left the milliseconds are 250, so the
		// scale is (1 - 0.25) × 4 = 3, reaching almost 4 just before the next whole second.
		float scale = (1.0f - countdown.Milliseconds/1000.0f) * 4.0f;
		GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), new Vector2(screenRect.width/2.0f, screenRect.height/2.0f));
		// Whole seconds left pick the localised key, e.g. 2.25 s gives "FightCountdown_2"; a
		// missing key shows an empty label.
		GUILayout.Label(GetCountdownText(countdown.Seconds), countdownStyle);
		GUIUtilities.EndCenter();
		GUILayout.EndArea();
	}
	
	private string GetCountdownText(int seconds) {
		return Local.STR.ContainsKey("FightCountdown_" + seconds) ? 
			Local.STR["FightCountdown_" + seconds] 
			: "";
	}
	
	public void ExitCombat()
	{		
		GUIController.get.CloseBlock(glatorianHUDBlock);
		LevelLoader.get.Load(sceneToLoad);
	}
	
	/// <summary>
	/// Ends the fight as a loss for player 1, since DetermineWinner treats a dead player 1 as
	/// player 2 winning.
	/// </summary>
	public override void ForceEndGame() {
		player1.health = 0.0f;
		StopMove(player1);
		StopMove(player2);
		DetermineWinner();
	}
	
	private void DetermineWinner()
	{
		// Runs every frame while playing; with both alive it only clears the result.
		if (player1.alive && player2.alive) {
			winner = null;
			loser = null;
			return; // combat still in progress.
		} else {
			// Player 1 wins only when it alone is alive, which updates the profile and plays the
			// cheering sound.
			if (player1.alive && !player2.alive)
			{
				winner = player1;
				loser = player2;
				PlayerProfileController.get.currentProfile.avatar.WinFight(player1.fightStats, player1, (GlatorianID)player2.templateID);
				AudioController.get.PlaySound ("Crowd going crazy");
			}
			// If both fighters are dead this branch decides, so player 2 wins; a loss also
			// triggers a save.
			if (!player1.alive) 
			{
				winner = player2;
				loser = player1;
				PlayerProfileController.get.currentProfile.avatar.LoseFight();
				AudioController.get.PlaySound ("Crowd going uuuuh");
				Storage.Execute (new StorageOperation.SimpleSaveGame());
			}
			player1.visible = false;
			player2.visible = false;
			GUIController.get.CloseBlock(glatorianHUDBlock);
			// Removes every camera effect, including the constant shake added at combat start.
			CameraController.get.ClearEffects();
			// Show winner or loser screen
			string signalName = (winner == player1) ? FightFlow.fightWonState : FightFlow.fightLostState;
			GameController.get.SendSignal("s_" + signalName + "_" + player1ID);
			_playing = false;
			return;
		}
	}
	
	private Sphere GetInterestSphere()
	{		
		// Starts as a zero-size box at player 1 and grows to hold both puppets' colliders; without
		// both puppets the sphere sits at player 1 with radius 0.
		Bounds bounds = new Bounds(player1.position, Vector3.zero);
		if (player1.puppet && player2.puppet) {
			bounds = ExpandBounds(bounds, player1.puppetCollider.bounds);
			bounds = ExpandBounds(bounds, player2.puppetCollider.bounds);
		}
		// The subtraction equals the length of the extents, half the box diagonal, scaled by the
		// configured fudge factor.
		float distance = (bounds.center - (bounds.center + bounds.extents)).magnitude 
		  				* InfoController.get.cameraSphereFugdeFactor;
		
		// The sphere centre is lifted 0.75 units above the box centre for the camera to frame.
		return new Sphere(bounds.center + new Vector3(0, 0.75f, 0), distance);
	}
	
	/// <summary>
	/// Grows `bounds` to contain all eight corners of `other`, one Encapsulate per sign combination
	/// of the extents; the result matches encapsulating the whole box.
	/// </summary>
	private Bounds ExpandBounds(Bounds bounds, Bounds other)
	{
		bounds.Encapsulate(
			other.center + 
				new Vector3(other.extents.x, other.extents.y, other.extents.z)
		);
		bounds.Encapsulate(
			other.center + 
				new Vector3(other.extents.x, other.extents.y, -other.extents.z)
		);
		bounds.Encapsulate(
			other.center + 
				new Vector3(other.extents.x, -other.extents.y, other.extents.z)
		);
		bounds.Encapsulate(
			other.center + 
				new Vector3(other.extents.x, -other.extents.y, -other.extents.z)
		);
		bounds.Encapsulate(
			other.center + 
				new Vector3(-other.extents.x, other.extents.y, other.extents.z)
		);
		bounds.Encapsulate(
			other.center + 
				new Vector3(-other.extents.x, other.extents.y, -other.extents.z)
		);
		bounds.Encapsulate(
			other.center + 
				new Vector3(-other.extents.x, -other.extents.y, other.extents.z)
		);
		bounds.Encapsulate(
			other.center + 
				new Vector3(-other.extents.x, -other.extents.y, -other.extents.z)
		);
		return bounds;
	}
	
	/// <summary>
	/// Creates a bare GameObject named after the template and adds a Glatorian component to it.
	/// </summary>
	private Glatorian SpawnGlatorian(TemplateID templateID)
	{
		GameObject go = new GameObject(templateID.ToString());
		Glatorian glatorian = go.AddComponent(typeof(Glatorian)) as Glatorian;
		try
        {
            // The loaded level name must match a Scene enum member; otherwise the message is
            // logged and FightArena is used.
            glatorian.scene = (Scene)Enum.Parse(typeof(Scene), Application.loadedLevelName);
        }
        catch
        {
            Debug.Log(string.Format("Counldn't convert the scene {0} to Scene", Application.loadedLevelName));
            glatorian.scene = Scene.FightArena;
        }
		glatorian.templateID = templateID;
		glatorian.visible = true;
		return glatorian;
	}
		
	void Update()
	{	
		if (playing) {
			// Only idle or moving fighters are turned toward the opponent, so attacks, dodges and
			// other actions keep their own facing.
			if (player1.state == Glatorian.State.IDLE || player1.state == Glatorian.State.MOVE) {
				player1.LookAt(player2.position);
			}
			if (player2.state == Glatorian.State.IDLE || player2.state == Glatorian.State.MOVE) {
				player2.LookAt(player1.position);
			}
			DetermineWinner();
		}
		
		// Rotates around the battleground to keep the camera at left
		if (player1 && player2) {
			// Runs even when not playing, as long as both fighters exist, keeping the camera
			// azimuth tied to the line between them.
			float angle = Utilities.AngleBetween(player1.position - player2.position, Vector3.left);
			CameraController.get.azimuth = Mathf.PI - angle * Mathf.Deg2Rad;
		}
	}
	
	public void LookAtOther(Glatorian glatorian)
	{
		glatorian.LookAt(glatorian == player1 ? player2.position : player1.position);
	}
	
	///////////////////////////////////////////////////////////////////////////
	// commands for the AI
	///////////////////////////////////////////////////////////////////////////
	
	void OnGUI()
	{
		// Only in the editor while playing: buttons at the bottom left kill player 2 ("Win") or
		// player 1 ("Lose") and resolve the fight at once.
		if (Application.isEditor && playing) {
			if (GUI.Button(new Rect(0, CameraController.get.screenHeight-20, 50, 20), "Win")) {
				player2.health = 0;
				DetermineWinner();
			}
			if (GUI.Button(new Rect(50, CameraController.get.screenHeight-20, 50, 20), "Lose")) {
				player1.health = 0;
				DetermineWinner();
			}
		}
	}
	
	public float distanceBetweenGlatorians {
		get {
			return (player1.position - player2.position).magnitude;
		}
	}
	
	/// <summary>
	/// Any glatorian that is not player1 is judged by player 2's input; a disabled input means AI
	/// control.
	/// </summary>
	public bool IsControlledByAI(Glatorian glatorian)
	{
		if (glatorian == player1) {
			return !(inputPlayer1.enabled);
		} else {
			return !(inputPlayer2.enabled);
		}
	}
	
	public void ThornaxAttack(Glatorian current)
	{		
		// Requires an idle or moving fighter with a full charge; the projectile itself is spawned
		// later through LaunchThornax.
		if (current.state == Glatorian.State.IDLE || current.state == Glatorian.State.MOVE) {
			if (current.isThornaxFullyCharged) {
				current.ThornaxAttack();
			}
		}	
	}
	
	public void LaunchThornax(Glatorian shooter)
	{	
		Transform locator = Utilities.FindTransformByName(shooter.puppet, thornaxLocatorName);
		Glatorian target = shooter == player1 ? player2 : player1 ;
		// Without a full charge only a notification sound plays; with one, the charge is reset to
		// zero before the prefab and locator are checked.
		if (shooter.thornaxCharge >= 1.0f) {
			shooter.thornaxCharge = 0.0f;
			if (thornaxPrefab) {
				if (locator) {
					FightThornax thornax = 
							Instantiate(thornaxPrefab, locator.position, locator.rotation) as FightThornax;
					Vector3 targetDirection = (target.position - thornax.transform.position);
					// Flattening the direction keeps the projectile level, aimed at the target's
					// position on the ground plane.
					targetDirection.y = 0;
					thornax.transform.rotation = Quaternion.LookRotation(targetDirection, Vector3.up);
					
					thornax.shooter = shooter;
					// A back-rolling shooter fires at fast speed and is never flagged short-range;
					// otherwise the flag is set when the fighters are closer than
					// minDistanceToLaunchThornax.
					if (shooter.state == Glatorian.State.BACKROLL) {
						thornax.speed = thornax.fastSpeed;
					} else if ((target.position - shooter.position).magnitude < minDistanceToLaunchThornax) {
						thornax.firedFromShortRange = true;
					}
					// Keeps the new projectile from colliding with the shooter's own puppet.
					Physics.IgnoreCollision(thornax.collider, shooter.puppetCollider);
					++shooter.fightStats.thornaxAttacks;
				} else {
					Debug.Log(string.Format("No thornax locator named {0} found on glatorian ({1})", 
					                        thornaxLocatorName, shooter.templateID.ToString()));
				}
			} else {
				Debug.Log(string.Format("No thornax prefab found in the FightController, " +
				                        "please drag one onto the reference"));
			}
		} else {
			AudioController.get.PlaySound("notification");
		}
	}
			
	public void HeavyAttack(Glatorian current)
	{	
		// Counts the attempt even if it later misses; HeavyHit decides whether it lands.
		if (current.state == Glatorian.State.IDLE || current.state == Glatorian.State.MOVE) {
			current.HeavyAttack();
			++current.fightStats.heavyAttacks;
		}
	}
	
	public void HeavyHit(Glatorian attacker)
	{
		Hit(attacker, AttackType.HEAVY);
	}
	
	public void LightAttack(Glatorian current)
	{	
		if (current.state == Glatorian.State.IDLE || current.state == Glatorian.State.MOVE) {
			current.LightAttack();
			++current.fightStats.lightAttacks;
		}
	}
	
	public void LightHit(Glatorian attacker)
	{
		Hit(attacker, AttackType.LIGHT);
	}
	
	public enum AttackType
	{
		LIGHT,
		HEAVY,
		THORNAX,
		THORNAX_CLOSE
	}
	public void Hit(Glatorian attacker, AttackType attackType)
	{
		// Anything that is not player1 is treated as player2, so the defender is whichever of the
		// two the attacker is not.
		Glatorian otherGlatorian = (attacker == player1) ? player2 : player1;
		GlatorianStats attackerStats = (attacker == player1) ? InfoController.get.player1.stats : InfoController.get.player2.stats;
		GlatorianStats defenderStats = (otherGlatorian == player1) ? InfoController.get.player1.stats : InfoController.get.player2.stats;
		
		switch(attackType) 
		{
		// A light hit needs the fighters closer than maxAttackDistance; a dodge beats it first,
		// then a parry, which knocks the attacker back and deals no damage.
		case AttackType.LIGHT:
			if (distanceBetweenGlatorians < maxAttackDistance) {
				if (otherGlatorian.isDodging) {
					++otherGlatorian.fightStats.dodges;
				} else if (otherGlatorian.isParrying) {
					++otherGlatorian.fightStats.parries;
					otherGlatorian.PlayAnimation("ParryImpact", false);
					attacker.LightImpact();
				} else {
					// For example, base 10, bonus 2 and strength 3 give 16 damage; against a max
					// health of 100, mostHitDamage becomes at least 0.16.
					float finalDamage = InfoController.get.baseDamageLight 
						+ InfoController.get.strengthLightDamageBonus * attackerStats.strength;
					otherGlatorian.health -= finalDamage;
					otherGlatorian.LightImpact();
					++attacker.fightStats.lightHits;
					attacker.fightStats.mostHitDamage = Mathf.Max(finalDamage / otherGlatorian.maxHealth, attacker.fightStats.mostHitDamage);
					CameraController.get.AddEffect(new ShakeCamera(lightShake.magnitude, lightShake.speed), lightShake.time);
					Transform locator = Utilities.FindTransformByName(attacker.puppet.transform, "Effect_LightImpact_Loc");
					if (locator) {
						EffectController.get.PlayEffect("LightImpact", locator);
					}
				}
			}
			break;
		// A heavy hit can be dodged but not parried.
		case AttackType.HEAVY:
			if (distanceBetweenGlatorians < maxAttackDistance) {
				if (otherGlatorian.isDodging) {
					++otherGlatorian.fightStats.dodges;
				} else {
					float finalDamage = InfoController.get.baseDamageHeavy 
						+ InfoController.get.strengthHeavyDamageBonus * attackerStats.strength;
					otherGlatorian.health -= finalDamage;
					otherGlatorian.HeavyImpact();
					++attacker.fightStats.heavyHits;
					attacker.fightStats.mostHitDamage = Mathf.Max(finalDamage / otherGlatorian.maxHealth, attacker.fightStats.mostHitDamage);
					CameraController.get.AddEffect(new ShakeCamera(violentShake.magnitude, violentShake.speed), violentShake.time);
					Transform locator = Utilities.FindTransformByName(attacker.puppet.transform, "Effect_HeavyImpact_Loc");
					if (locator) {
						EffectController.get.PlayEffect("HeavyImpact", locator);
					}
				}
			}
			break;
		// Thornax hits skip the distance, dodge and parry checks and apply damage directly.
		case AttackType.THORNAX_CLOSE:
		case AttackType.THORNAX:
			// Damage is base plus the attacker's mind bonus minus the defender's agility
			// reduction, then scaled by the short-range modifier for THORNAX_CLOSE or by 1.
			float modifier = (attackType == AttackType.THORNAX_CLOSE) ? InfoController.get.shortThornaxDamageModifier : 1.0f;
			float finalDamageThornax = InfoController.get.baseDamageThornax;
			finalDamageThornax += InfoController.get.mindThornaxDamageBonus * attackerStats.mind;
			finalDamageThornax -= InfoController.get.agilityThornaxDamageReduction * defenderStats.agility;
			otherGlatorian.health -= finalDamageThornax * modifier;  
			otherGlatorian.ThornaxImpact();
			++attacker.fightStats.thornaxHits;
			attacker.fightStats.mostHitDamage = Mathf.Max(finalDamageThornax * modifier / otherGlatorian.maxHealth, attacker.fightStats.mostHitDamage);
			break;
		default:
			Debug.LogWarning(string.Format("AttackType {0} not implemented", attackType.ToString()));
			break;
		}
	}
	
	public void StartParry(Glatorian current)
	{	
		if (current.state == Glatorian.State.IDLE || current.state == Glatorian.State.MOVE) {
			current.StartParry();
		}	
	}
	
	public void StopParry(Glatorian current)
	{	
		// Only a fighter entering or holding a parry can stop parrying; in other states the call
		// is ignored.
		if (current.state == Glatorian.State.PARRY_IN || current.state == Glatorian.State.PARRY_IDLE) {
			current.StopParry();
		}	
	}
	
	public void StartHeal(Glatorian current)
	{
		if (current.state == Glatorian.State.IDLE || current.state == Glatorian.State.MOVE) {
			current.StartHealing();
		}
	}
	
	public void StopHeal(Glatorian current)
	{
		if (current.state == Glatorian.State.HEALING) {
			current.StopHealing();
		}
	}
	
	public void Taunt(Glatorian current)
	{
		if (current.state == Glatorian.State.IDLE || current.state == Glatorian.State.MOVE) {
			current.Taunt();
			++current.fightStats.taunts;
		}
	}
	
	/// <summary>
	/// Draws one fighter's panel inside `area`; the caller's GUI.matrix may already mirror it, and
	/// this method works inside that transform.
	/// </summary>
	private void DrawGlatorianHUD(Glatorian glatorian, Rect area)
	{
		Rect screenRect = Utilities.Scale(CameraController.get.screenRect, 0.95f);
		GUI.BeginGroup(area);
		{
			// background
			Rect rect = new Rect(0, 0, mainBackground.width, mainBackground.height);
			GUI.DrawTexture(rect, mainBackground, ScaleMode.ScaleToFit);
			
			// life counter
			Matrix4x4 projectionMatrix = GUI.matrix;
			// The counter's centre is mapped about the screen centre through the current x and y
			// scale: with scale 1 it is the counter centre itself, with x scale -1 it becomes
			// width minus that centre, matching the mirrored panel.
			Vector3 rotationPivot = new Vector2(
				screenRect.width/2.0f - screenRect.width/2.0f * GUI.matrix[0,0] 
					+ (this.lifeCounterPosision.x + lifeCounter.width/2) * GUI.matrix[0,0], 
				screenRect.height/2.0f - screenRect.height/2.0f * GUI.matrix[1,1]  
					+(this.lifeCounterPosision.y + lifeCounter.height/2) * GUI.matrix[1,1]);
			Vector3 scalePivot = new Vector2(
				Screen.width  + rotationPivot.x * Mathf.Sign(GUI.matrix[0,0]), 
				Screen.height + rotationPivot.y * Mathf.Sign(GUI.matrix[1,1])
			);
			GUIUtility.ScaleAroundPivot(
				new Vector2(GUI.matrix[0,0], GUI.matrix[1,1]), 
				scalePivot
			);
			// Turns the life counter by the fighter's lifeCounterAngle around its own centre.
			GUIUtility.RotateAroundPivot(glatorian.lifeCounterAngle, rotationPivot);
			
			Rect counterRect = new Rect(
				lifeCounterPosision.x, lifeCounterPosision.y, 
				lifeCounter.width , lifeCounter.height
			);
			
			GUI.DrawTexture(counterRect, lifeCounter, ScaleMode.ScaleToFit);
						
			GUI.matrix = projectionMatrix;
			
			// background bars
			GUI.DrawTexture(
				Utilities.ModifyRect(greenBarRect, -1, -1, 2, 2), 
				barBackground, ScaleMode.StretchToFill
			);
			
			// green bar
			Rect greenBarScaleRect = Utilities.Scale(greenBarRect, glatorian.greenBarScale, 1.0f);
			// The GUI tint is set for the green bar only and restored afterwards so later drawing
			// is not tinted.
			Color lastColor = GUI.color;
			GUI.color = healthColors[glatorian.healthColorIndex];
			GUI.DrawTexture(
				greenBarScaleRect, 
				greenBar, ScaleMode.StretchToFill
			);
			GUI.color = lastColor;
			
			// blue bar
			GUI.DrawTexture(
				Utilities.ModifyRect(blueBarRect, -1, -1, 2, 2), 
				barBackground, ScaleMode.StretchToFill
			);
			Rect blueBarScaleRect = Utilities.Scale(blueBarRect, glatorian.blueBarScale, 1.0f);
			GUI.DrawTexture(
				blueBarScaleRect, 
				blueBar, ScaleMode.StretchToFill
			);
			
			GUI.EndGroup();
		}
	}
	
	
	private void DrawThornaxCharges(Glatorian glatorian, Rect area)
	{
		GUI.BeginGroup(area);
		{
			// background
			Rect rect = new Rect(0, 0, area.width, area.height);
			GUI.DrawTexture(rect, thornaxBackground, ScaleMode.ScaleToFit);
			
			// thornax
			if (glatorian.thornaxCharge >= 1.0f) {
				Rect thornaxRect = new Rect(
					thornaxPosition.x, thornaxPosition.y, 
					thornax.width , thornax.height
				);
				GUI.DrawTexture(thornaxRect, thornax, ScaleMode.ScaleToFit);
			}
			
			GUI.EndGroup();
		}
	}
	
	public void DrawGlatorianHUD(GUIController.GUIBlock block) 
	{
		Rect screenRect = Utilities.Scale(CameraController.get.screenRect, 0.95f);
		GUI.BeginGroup(screenRect);
		{
			
			// A scale of (1, 1) leaves player 1's panels drawn as laid out.
			GUIUtility.ScaleAroundPivot(new Vector2(1, 1), new Vector2(screenRect.width/2.0f, screenRect.height/2.0f));
			
			// Player 1 HUD
			Rect player1Rect = new Rect(0, 0, mainBackground.width, mainBackground.height);
			DrawGlatorianHUD(player1, player1Rect);
			Rect thornaxRect = new Rect(thornaxBackgroundPosition.x, thornaxBackgroundPosition.y, thornaxBackground.width, thornaxBackground.height);
			DrawThornaxCharges(player1, thornaxRect);
			
			GUI.matrix = Matrix4x4.identity;
			
			// Player 2 HUD
			GUIUtility.ScaleAroundPivot(new Vector2(-1, 1), new Vector2(screenRect.width/2.0f, screenRect.height/2.0f));
			Rect player2Rect = new Rect(0, 0, mainBackground.width, mainBackground.height);
			DrawGlatorianHUD(player2, player2Rect);
			Rect thornaxRect2 = new Rect(thornaxBackgroundPosition.x, thornaxBackgroundPosition.y, thornaxBackground.width, thornaxBackground.height);
			DrawThornaxCharges(player2, thornaxRect2);
			
			// Resets the matrix so the mirror does not carry into other GUI drawing.
			GUI.matrix = Matrix4x4.identity;
			
			GUI.EndGroup();
		}	
	}
	
	public void Backroll(Glatorian current)
	{	
		if (current.state == Glatorian.State.IDLE || current.state == Glatorian.State.MOVE) {
			// A back-roll needs a full thornax charge and clear space behind of three wall
			// distances, 7.5 units with the default 2.5.
			if (current.isThornaxFullyCharged && this.RoomToMove(current, Vector3.back, 3.0f * this.minDistanceToWall)) {
				current.BackrollWithThornax();
				++current.fightStats.backrolls;
			}
		}
	}
	
	
	public void DodgeIn(Glatorian current)
	{	
		if (current.state == Glatorian.State.IDLE || current.state == Glatorian.State.MOVE) {
			// Which side counts as "in" depends on facing: a right-facing fighter dodges left, the
			// other dodges right; each needs two wall distances of room.
			if (current.IsFacingRight()) {
				if (this.RoomToMove(current, Vector3.left, 2.0f * this.minDistanceToWall)) {
					current.DodgeLeft();
				}
			} else {
				if (this.RoomToMove(current, Vector3.right, 2.0f * this.minDistanceToWall)) {
					current.DodgeRight();
				}
			}
		}
	}
	
	public void DodgeOut(Glatorian current)
	{
		if (current.state == Glatorian.State.IDLE || current.state == Glatorian.State.MOVE) {
			if (current.IsFacingRight()) {
				if (this.RoomToMove(current, Vector3.right, 2.0f * this.minDistanceToWall)) {
					current.DodgeRight();
				}
			} else {
				if (this.RoomToMove(current, Vector3.left, 2.0f * this.minDistanceToWall)) {
					current.DodgeLeft();
				}
			}
		}
	}
	
	public void Dodge(Glatorian current)
	{
		// Picks DodgeIn or DodgeOut with roughly equal chance.
		if (UnityEngine.Random.value > 0.5f) {
			DodgeIn(current);
		} else {
			DodgeOut(current);
		}
	}
		
	public void MoveRight(Glatorian current)
	{	
		if (current.state == Glatorian.State.IDLE || current.state == Glatorian.State.MOVE) {
			// Facing right, moving right is a forward step, allowed only while the fighters are
			// farther apart than minDistanceBetweenGlatorians; facing left it is a backward step
			// that needs room to the wall.
			if (current.IsFacingRight()) {
				if (this.distanceBetweenGlatorians > this.minDistanceBetweenGlatorians) {
					current.MoveForward();
				} else {
					StopMove(current);
				}
			} else {
				if (this.RoomToMove(current, Vector3.back, this.minDistanceToWall)) {
					current.MoveBackwards();
				} else {
					StopMove(current);
				}
			}
		} 
	}
	
	public void MoveLeft(Glatorian current)
	{	
		if (current.state == Glatorian.State.IDLE || current.state == Glatorian.State.MOVE) {
			if (current.IsFacingRight()) {
				if (this.RoomToMove(current, Vector3.back, this.minDistanceToWall)) {
					current.MoveBackwards();
				} else {
					StopMove(current);
				}
			} else {
				if (this.distanceBetweenGlatorians > this.minDistanceBetweenGlatorians) {
					current.MoveForward();
				} else {
					StopMove(current);
				}
			}
		} 
	}
	
	public void MoveIn(Glatorian current)
	{	
		// Sideways moves check for room but, unlike MoveRight and MoveLeft, do nothing when
		// blocked instead of calling StopMove.
		if (current.state == Glatorian.State.IDLE || current.state == Glatorian.State.MOVE) {
			if (current.IsFacingRight()) {
				if (this.RoomToMove(current, Vector3.left, this.minDistanceToWall)) {
					current.MoveLeft();
				}
			} else {
				if (this.RoomToMove(current, Vector3.right, this.minDistanceToWall)) {
					current.MoveRight();
				}
			}
		} 
	}
	
	public void MoveOut(Glatorian current)
	{
		if (current.state == Glatorian.State.IDLE || current.state == Glatorian.State.MOVE) {
			if (current.IsFacingRight()) {
				if (this.RoomToMove(current, Vector3.right, this.minDistanceToWall)) {
					current.MoveRight();
				}
			} else {
				if (this.RoomToMove(current, Vector3.left, this.minDistanceToWall)) {
					current.MoveLeft();
				}
			}
		} 
	}
	
	public void MoveForward(Glatorian current) 
	{
		// Moves toward the side the fighter faces, so it always goes through MoveRight or
		// MoveLeft's forward branch.
		if (current.IsFacingRight()) {
			this.MoveRight(current);
		} else {
			this.MoveLeft(current);
		}
	}
	
	public void MoveBackward(Glatorian current) 
	{
		if (current.IsFacingRight()) {
			this.MoveLeft(current);
		} else {
			this.MoveRight(current);
		}
	}

	public void StopMove(Glatorian current)
	{	
		// Only a moving fighter is set idle; any other action keeps running.
		if (current.state == Glatorian.State.MOVE) {
			current.Idle();
		}
	}
	
	public bool CanMoveBackward(Glatorian current)
	{
		 return this.RoomToMove(current, Vector3.back, this.minDistanceToWall);
	}
	
	private bool RoomToMove(Glatorian current, Vector3 direction, float distance)
	{
		// Every fighter is blocked by the arena wall layer; AI-controlled fighters also check the
		// extra AI wall layer.
		int mask = (1 << Globals.ArenaWallLayer);
		if (IsControlledByAI(current)) {
			mask |= (1 << Globals.ArenaWallAILayer);
		}
		// Casts from one unit above the fighter along `direction` turned into world space by the
		// fighter; room means nothing on those layers lies within `distance`.
		bool result = !Physics.Raycast(current.position + Vector3.up, 
		                               current.TransformDirection(direction), 
		                               distance, 
		                               mask);
		// Debug line in the scene view, white when there is room and blue when blocked.
		Debug.DrawRay(current.position + Vector3.up, 
		                              current.TransformDirection(direction) * distance, 
									  (result) ? Color.white : Color.blue);
		return result;
	}
}

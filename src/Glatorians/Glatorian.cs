using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class that controls the appearance, attributes and behavior of a glatorian
/// </summary>
public class Glatorian : Agent
{
    //animation names
    private const string combatIdleAnimation = "CombatIdle";

    private const string parryInAnimation = "ParryIn";
    private const string parryIdleAnimation = "Parry";
    private const string parryOutAnimation = "ParryOut";

    private const string forwardAnimation = "CombatMoveForward";
    private const string backwardsAnimation = "WalkBackwards";
    private const string sidestepLeftAnimation = "SideStepLeft";
    private const string sidestepRightAnimation = "SideStepRight";

    private const string dodgeLeftAnimation = "DodgeLeft";
    private const string dodgeRightAnimation = "DodgeRight";

    private const string backrollWithThornaxAnimation = "BackRoll";

    private const string lightAttackAnimation = "LightAttack";
    private const string heavyAttackAnimation = "HeavyAttack";
    private const string thornaxAttackAnimation = "ThornaxAttack";

    private const string lightImpactAnimation = "LightImpact";
    private const string heavyImpactAnimation = "HeavyImpact";
    private const string thornaxImpactAnimation = "ThornaxImpact";


    private const string winAnimation = "Victorious";
    private const string loseAnimation = "Defeated";

    private const string tauntAnimation = "Taunt";

    //animation times
    private const float blendTime = 0.15f;

    /// <summary>
    /// Seconds into each attack clip at which the hit or launch is applied. These must be shorter
    /// than the matching clip, or the hit lands after the clip ends.
    /// </summary>
    private const float lightAttackTime = 0.498f;
    private const float heavyAttackTime = 0.789f;
    private const float thornaxAttackTime = 0.583f;

    #region States
    /// <summary>
    /// Possible states that a glatorian can be in. REMEMBER: WHEN CHANGING THIS ENUM THE MOVEMENT IN THE WORLD AND COMBAT SCENE MIGHT BREAK!
    /// </summary>
    public enum State
    {
        IDLE,
        MOVE,
        STUNNED,
        PARRY_IN,
        PARRY_IDLE,
        PARRY_OUT,
        LIGHT_ATTACK,
        HEAVY_ATTACK,
        THORNAX_ATTACK,
        DODGE_RIGHT,
        DODGE_LEFT,
        BACKROLL,
        TAUNT,
        HEALING
    }
    private State _state; 
    #endregion

    #region Visual variables
    //variables used for moving health bars and life counter
    private bool greenBarIncreasing = false;

    /// <summary>
    /// Starts at 5 to match a full bar of five tabs.
    /// </summary>
    private int _healthColorIndex = 5;
    private float _lifeCounterAngle = 300;
    private float _greenBarScale = 1;
    private float _blueBarScale = 1;

    /// <summary>
    /// Bar scale per second, so a full bar drains in 1 s and refills in 0.25 s.
    /// </summary>
    private float greenBarSpeed = 1;
    /// <summary>
    /// Degrees per second. With 60 degrees per tab, the counter turns one tab per second.
    /// </summary>
    private float lifeTabSpeed = 60;
    #endregion

    #region Properties
    /// <summary>
    /// Glatorian health. Clamped between 0 and maxHealth
    /// </summary>
    public float health
    {
        get
        { return _health; }
        set
        { _health = Mathf.Clamp(value, 0, maxHealth); }
    }

    /// <summary>
    /// Glatorian Max health. 
    /// </summary>
    public float maxHealth
    {
        get
        { return InfoController.get.baseHealth + InfoController.get.toughnessHealthBonus * info.stats.toughness + InfoController.get.agilityHealthBonus * info.stats.agility; }
    }

    /// <summary>
    /// Health amount represented by one health tab in the glatorian's health bar. 
    /// </summary>
    public float healthPerTab
    {
        get
        { return maxHealth / 5; }
    }

    /// <summary>
    /// Part of health that does not fully fit into one health tab. 
    /// </summary>
    public float subHealth
    {
        get
        {
            // Modulo gives 0 when health sits exactly on a tab boundary, so report a full tab
            // instead. With healthPerTab 20 and health 40 this returns 20, not 0. Zero health
            // still returns 0.
            float sub = _health % healthPerTab;

            if (sub < 0.0001f && _health > 0)
                sub = healthPerTab;
            return sub;
        }
        private set
        {
            // Healing can only fill the current tab. Once subHealth reaches healthPerTab, further
            // increases are clamped away and health stops rising. With tab 20 and health 35,
            // setting 18 adds 3, so health becomes 38.
            value = Mathf.Clamp(value, 0, healthPerTab);

            health += value - subHealth;
            greenBarScale = subHealth / healthPerTab;
        }
    }

    /// <summary>
    /// Number of full tabs that the glatorian currently has. 
    /// </summary>
    public int healthTabs
    {
        get
        { return Mathf.CeilToInt((_health - 0.0001f) / healthPerTab); }
    }

    /// <summary>
    /// True if this still has health
    /// </summary>
    public bool alive
    {
        get { return health > 0; }
    }

    /// <summary>
    /// Percentage of thornax charge. Clamped so it is always between 0 and 1.
    /// </summary>
    public float thornaxCharge
    {
        get
        { return _thornaxCharge; }
        set
        { _thornaxCharge = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// Glatorian's current state. Will reset the camera to this glatorian if changed to idle and there exists a fighting controller.
    /// </summary>
    public State state
    {
        get { return _state; }
        private set
        {
            // Every switch to IDLE, including each call to Idle(), refocuses the camera while a
            // fight controller exists.
            _state = value;

            if (FightController.exist && _state == State.IDLE)
                FightController.get.LookAtOther(this);
        }
    }

    #endregion

    #region Conditional Properties
    /// <returns>True if currently in parrying state: PARRY_IN, PARRY_IDLE</returns>
    public bool isParrying
    {
        get
        { return state == State.PARRY_IN || state == State.PARRY_IDLE; }
    }

    /// <returns>True if currently dodging: DODGE_LEFT, DODGE_RIGHT</returns>
    public bool isDodging
    {
        get
        { return state == State.DODGE_LEFT || state == State.DODGE_RIGHT; }
    }

    /// <returns>True if currently healing: HEALING</returns>
    public bool isHealing
    {
        get
        { return state == State.HEALING; }
    }

    /// <returns>True if currently attacking: LIGHT_ATTACK, HEAVY_ATTACK</returns>
    public bool isAttacking
    {
        get
        { return state == State.LIGHT_ATTACK || state == State.HEAVY_ATTACK; }
    }

    /// <returns>True if thornax charge is full.</returns>
    public bool isThornaxFullyCharged
    {
        get
        { return thornaxCharge >= 1; }
    }

    /// <returns>True if currently in proccess of firing THORNAX_ATTACK.</returns>
    public bool isFiringThornax
    {
        get
        { return state == State.THORNAX_ATTACK; }
    }

    /// <returns>True when the glatorian is in range of a hit. Will throw an exception if no fight controller exists</returns>
    public bool canHit
    {
        get
        { return FightController.get.distanceBetweenGlatorians <= FightController.get.maxAttackDistance; }
    }
    #endregion

    #region Overriden Properties
    // Is always true, base method should not be called because it causes the glotarian to have an extra range;
    public override bool inScene
    {
        get { return true; }
    }
    #endregion

    public FightStats fightStats = new FightStats();
    public GlatorianInfo info = new GlatorianInfo();
    private float _health = float.PositiveInfinity;
    private float _thornaxCharge = 1;
    private int lastFrameAMoveCommandWasExecute = -1;

    #region Methods
    /// <summary>
    /// Resets the current health, thornax charge, visual variables and the fighting stats of the glatorian
    /// </summary>
    public void ResetHealthAndStats()
    {
        // The setter clamps against maxHealth computed from the current stats, so stats must be
        // set before this call.
        health = maxHealth;
        thornaxCharge = 1;

        //reset visual variables
        _lifeCounterAngle = 300;
        _greenBarScale = 1;
        _blueBarScale = 1;

        fightStats = new FightStats();
    }

    /// <summary>
    /// Index to the color array for the life sphere
    /// </summary>
    public int healthColorIndex
    {
        get
        { return _healthColorIndex; }
        private set
        { _healthColorIndex = value; }
    }

    /// <summary>
    /// The angle of the life counter. Starts at 300 degrees and decreases whenever a full health tab is lost
    /// </summary>
    public float lifeCounterAngle
    {
        get
        { return _lifeCounterAngle; }
        private set
        { _lifeCounterAngle = value; }
    }

    /// <summary>
    /// Scale of the health bar. Value between 0 and 1.  
    /// </summary>
    public float greenBarScale
    {
        get
        { return _greenBarScale; }
        private set
        { _greenBarScale = value; }
    }

    /// <summary>
    /// Scale of the thornax charge bar. Value between 0 and 1.  
    /// </summary>
    public float blueBarScale
    {
        get
        { return _blueBarScale; }
        private set
        { _blueBarScale = value; }
    }


    /// <summary>
    /// Updates variables needed to play health bar and life counter
    /// </summary>
    private void UpdateVisualVariables()
    {
        float scale = subHealth / healthPerTab;
        // This reduces to 60 * healthTabs, so 5 tabs give 300, which matches the starting
        // _lifeCounterAngle and ResetHealthAndStats.
        float counterAngle = 360 - (360 - 60 * healthTabs);

        if (scale < greenBarScale)
        {
            greenBarScale = Mathf.Clamp(greenBarScale - greenBarSpeed * Time.deltaTime, scale, healthPerTab);
            greenBarIncreasing = false;
        }
        else if (scale > greenBarScale)
        {
            // After a tab is lost the bar first drains to zero below. Only once greenBarIncreasing
            // is set and the counter has rotated down does it refill, at 4x speed, to the new
            // partial scale.
            if (greenBarIncreasing && counterAngle == lifeCounterAngle)
            {
                greenBarScale = Mathf.Clamp(greenBarScale + 4 * greenBarSpeed * Time.deltaTime, greenBarScale, scale);
                greenBarIncreasing = !(greenBarScale == scale);
            }
            else
            {
                greenBarScale = Mathf.Clamp(greenBarScale - greenBarSpeed * Time.deltaTime, 0, healthPerTab);
                // A value of zero marks the end of the drain, which lets the refill branch above
                // run on later frames.
                greenBarIncreasing = (greenBarScale == 0);
            }
        }
        else if (counterAngle < lifeCounterAngle)
        {
            greenBarIncreasing = false;
            greenBarScale -= greenBarSpeed * Time.deltaTime;
        }

        if (counterAngle < lifeCounterAngle)
        {
            lifeCounterAngle = Mathf.Clamp(lifeCounterAngle - lifeTabSpeed * Time.deltaTime, counterAngle, 360);
        }

        // The colour only changes after the counter finishes rotating, so it does not jump ahead
        // of the animation.
        if (lifeCounterAngle == counterAngle)
            healthColorIndex = healthTabs;

        blueBarScale = thornaxCharge;
    } 
    #endregion

    /// <summary>
    /// Calls the overriden Update in the parent class and updates thornax charge
    /// </summary>
    protected override void Update()
    {
        base.Update();

        float prevCharge = thornaxCharge;
        // Charge rises by 1 / baseThornaxChargeTime per second. For example, a charge time of 4 s
        // adds 0.25 per second.
        thornaxCharge = Mathf.Clamp01(thornaxCharge + 1.0f / InfoController.get.baseThornaxChargeTime * Time.deltaTime);

        // The sound plays only on the frame the charge crosses into full, once per refill.
        if (prevCharge < 1 && thornaxCharge >= 1)
            AudioController.get.PlaySound("Reload Thornax");

        UpdateVisualVariables();
    }

    #region Animation and Effect Methods
    #region Movement Methods
    /// <summary>
    /// Moves forward and plays the forward animation.
    /// </summary>
    public void MoveForward()
    {
        state = State.MOVE;
        // This cancels any attack, dodge, parry or healing coroutine in progress, so movement
        // interrupts them.
        StopAllCoroutines();

        // When several move commands run in the same frame, only the first one blends its
        // animation. Later ones in that frame still move the glatorian but do not restart the
        // blend.
        if (!animationController.IsPlaying(forwardAnimation) && lastFrameAMoveCommandWasExecute < Time.frameCount)
            BlendAnimation(forwardAnimation, blendTime);

        position += TransformDirection(Vector3.forward) * Time.deltaTime * template.movement.speed[MovementType.COMBAT_NORMAL];
        lastFrameAMoveCommandWasExecute = Time.frameCount;
    }

    /// <summary>
    /// Moves backwards and plays the backwards animation.
    /// </summary>
    public void MoveBackwards()
    {
        state = State.MOVE;
        StopAllCoroutines();

        if (!animationController.IsPlaying(backwardsAnimation) && lastFrameAMoveCommandWasExecute < Time.frameCount)
            BlendAnimation(backwardsAnimation, blendTime);

        position += TransformDirection(Vector3.back) * Time.deltaTime * template.movement.speed[MovementType.COMBAT_BACKWARDS];
        lastFrameAMoveCommandWasExecute = Time.frameCount;
    }

    /// <summary>
    /// Moves left and plays the left animation.
    /// </summary>
    public void MoveLeft()
    {
        state = State.MOVE;
        StopAllCoroutines();

        if (!animationController.IsPlaying(sidestepLeftAnimation) && lastFrameAMoveCommandWasExecute < Time.frameCount)
            BlendAnimation(sidestepLeftAnimation, blendTime);

        position += TransformDirection(Vector3.left) * Time.deltaTime * template.movement.speed[MovementType.COMBAT_SIDESTEP];
        lastFrameAMoveCommandWasExecute = Time.frameCount;
    }

    /// <summary>
    /// Moves right and plays the right animation.
    /// </summary>
    public void MoveRight()
    {
        state = State.MOVE;
        StopAllCoroutines();

        if (!animationController.IsPlaying(sidestepRightAnimation) && lastFrameAMoveCommandWasExecute < Time.frameCount)
            BlendAnimation(sidestepRightAnimation, blendTime);

        position += TransformDirection(Vector3.right) * Time.deltaTime * template.movement.speed[MovementType.COMBAT_SIDESTEP];
        lastFrameAMoveCommandWasExecute = Time.frameCount;
    } 

    #endregion

    #region Parry Methods
    /// <summary>
    /// Plays the parry in animation once and resumes into the parry idle animation afterwards
    /// </summary>
    public void StartParry()
    {
        state = State.PARRY_IN;
        StopAllCoroutines();

        StartCoroutine(DoStartParry());
    }
    private IEnumerator<object> DoStartParry()
    {
        BlendAnimation(parryInAnimation, blendTime, false);
        yield return new WaitForSeconds(animationController.GetAnimationLength(parryInAnimation));

        state = State.PARRY_IDLE;
        PlayAnimation(parryIdleAnimation);
    }

    /// <summary>
    /// Interrups the current animation and plays the parry out animation once resumes into the idle animation afterwards
    /// </summary>
    public void StopParry()
    {
        state = State.PARRY_OUT;
        StopAllCoroutines();

        StartCoroutine(DoStopParry());
    }
    private IEnumerator<object> DoStopParry()
    {
        if (animationController.IsPlaying(parryInAnimation))
        {
            AnimationState info = animationController.GetState(parryInAnimation);

            // Parry out is blended using 1 minus parry in's normalized time, so it picks up
            // relative to how far parry in has played.
            animationController.BlendAt(parryOutAnimation, blendTime, false, 1 - info.normalizedTime);
            // The wait scales with how far parry in got. At normalized time 0.4, it waits 0.4 of
            // parry out's length before returning to idle.
            yield return new WaitForSeconds(animationController.GetAnimationLength(parryOutAnimation) * info.normalizedTime);
        }
        else
        {
            BlendAnimation(parryOutAnimation, blendTime, false);
            yield return new WaitForSeconds(animationController.GetAnimationLength(parryOutAnimation));
        }

        Idle();
    } 
    #endregion

    #region Healing Methods
    /// <summary>
    /// Starts healing animation and regenerates health within the current health tab over time
    /// </summary>
    public void StartHealing()
    {
        state = State.HEALING;
        StopAllCoroutines();

        StartCoroutine(Heal());
    }
    /// <summary>
    /// Stops healing animation
    /// </summary>
    public void StopHealing()
    {
        Idle();

    }
    private IEnumerator<object> Heal()
    {
        BlendAnimation(combatIdleAnimation, blendTime);
        // Regeneration begins only after a one second delay. The loop never ends by itself; it
        // runs until Idle() or another action calls StopAllCoroutines.
        yield return new WaitForSeconds(1);

        // Started from this component, so the same StopAllCoroutines call that ends healing also
        // ends the particles.
        StartCoroutine(SpawnHealingParticles());
        while (true)
        {
            float frameIncrease = Time.deltaTime * InfoController.get.baseRegeneration;

            subHealth += frameIncrease;
            // This adds the full requested increase each frame, including frames where the current
            // tab is already full and health did not change.
            fightStats.healed += frameIncrease;


            yield return 0;
        }
    }

    private IEnumerator<object> SpawnHealingParticles()
    {
        Transform hub = Utilities.FindTransformByName(puppet.transform, "Root");

        // Without a "Root" transform the coroutine ends at once and no particles are spawned.
        if (hub)
            while (true)
            {
                // Particles spawn every half second, and only while the current tab is still
                // filling.
                if (subHealth < this.healthPerTab)
                {
                    EffectController.get.PlayEffect("HealingFX", hub, false);
                }
                yield return new WaitForSeconds(0.5f);
            }
    }
    #endregion

    #region Attack Methods
    /// <summary>
    /// Plays the thornax attack animation once
    /// </summary>
    public void ThornaxAttack()
    {
        state = State.THORNAX_ATTACK;
        StopAllCoroutines();

        StartCoroutine(DoThornaxAttack());
    }
    private IEnumerator<object> DoThornaxAttack()
    {
        BlendAnimation(thornaxAttackAnimation, blendTime, false);
        // The launch happens this many seconds into the clip. The second wait covers the rest, so
        // the whole sequence lasts the clip length.
        yield return new WaitForSeconds(thornaxAttackTime);

        FightController.get.LaunchThornax(this);
        // This waits for the rest of the clip after the launch.
        yield return new WaitForSeconds(animationController.GetAnimationLength(thornaxAttackAnimation) - thornaxAttackTime);

        Idle();
    }
    /// <summary>
    /// Plays the backroll animation once and fires the thornax launcher if there is charge in it
    /// </summary>
    public void BackrollWithThornax()
    {
        state = State.BACKROLL;
        StopAllCoroutines();

        StartCoroutine(DoBackroll());

        // Any charge above zero is enough; a full charge is not required. The launch runs in
        // parallel with the roll. Idle() at the end of DoBackroll stops all coroutines, so the
        // launch only happens if combatBackrollThornaxTime elapses before the roll finishes.
        if (thornaxCharge > 0)
            StartCoroutine(DoBackrollFireThornax());
    }
    private IEnumerator<object> DoBackroll()
    {
        BlendAnimation(backrollWithThornaxAnimation, blendTime, false);

        float length = animationController.GetAnimationLength(backrollWithThornaxAnimation);
        // The translation covers only the middle of the clip. The start and end delays are played
        // in place. If the delays exceed the length, moveTime is negative and Translate does not
        // move at all.
        float moveTime = length - template.movement.combatBackrollStartDelay - template.movement.combatBackrollEndDelay;

        yield return new WaitForSeconds(template.movement.combatBackrollStartDelay);
        yield return StartCoroutine(Translate(Vector3.back, template.movement.speed[MovementType.COMBAT_BACKROLL], moveTime));

        yield return new WaitForSeconds(template.movement.combatBackrollEndDelay);

        Idle();
    }
    private IEnumerator<object> DoBackrollFireThornax()
    {
        yield return new WaitForSeconds(template.movement.combatBackrollThornaxTime);
        FightController.get.LaunchThornax(this);
    }
    /// <summary>
    /// Plays the light attack animation once. If there is another Glatorian within range it will execute a light hit 
    /// </summary>
    public void LightAttack()
    {
        state = State.LIGHT_ATTACK;
        StopAllCoroutines();

        StartCoroutine(DoLightAttack());
    }
    private IEnumerator<object> DoLightAttack()
    {
        BlendAnimation(lightAttackAnimation, blendTime, false);
        yield return new WaitForSeconds(lightAttackTime);

        FightController.get.LightHit(this);
        yield return new WaitForSeconds(animationController.GetAnimationLength(lightAttackAnimation) - lightAttackTime);

        Idle();
    }
    /// <summary>
    /// Plays the heavy attack animation once. If there is another Glatorian within range it will execute a heavy hit 
    /// </summary>
    public void HeavyAttack()
    {
        state = State.HEAVY_ATTACK;
        StopAllCoroutines();

        StartCoroutine(DoHeavyAttack());
    }
    private IEnumerator<object> DoHeavyAttack()
    {
        BlendAnimation(heavyAttackAnimation, blendTime, false);
        yield return new WaitForSeconds(heavyAttackTime);

        FightController.get.HeavyHit(this);
        yield return new WaitForSeconds(animationController.GetAnimationLength(heavyAttackAnimation) - heavyAttackTime);

        Idle();
    } 
    #endregion

    #region Impact Methods
    /// <summary>
    /// Plays light impact animation once and stops the current animation
    /// </summary>
    public void LightImpact()
    {
        state = State.STUNNED;
        StopAllCoroutines();

        StartCoroutine(DoStun(lightImpactAnimation));
    }

    /// <summary>
    /// Plays heavy impact animation once and stops the current animation
    /// </summary>
    public void HeavyImpact()
    {
        state = State.STUNNED;
        StopAllCoroutines();

        StartCoroutine(DoStun(heavyImpactAnimation));
    }

    /// <summary>
    /// Plays thornax impact animation once and stops the current animation
    /// </summary>
    public void ThornaxImpact()
    {
        state = State.STUNNED;
        StopAllCoroutines();

        StartCoroutine(DoStun(thornaxImpactAnimation));
    }
    private IEnumerator<object> DoStun(string animation)
    {
        BlendAnimation(animation, blendTime, false);
        yield return new WaitForSeconds(animationController.GetAnimationLength(animation));

        Idle();
    } 
    #endregion

    #region Dodge Methods
    /// <summary>
    /// Plays the dodge left animation once
    /// </summary>
    public void DodgeLeft()
    {
        state = State.DODGE_LEFT;
        StopAllCoroutines();

        StartCoroutine(DoDodgeLeft());
    }
    private IEnumerator<object> DoDodgeLeft()
    {
        BlendAnimation(dodgeLeftAnimation, blendTime, false);

        float length = animationController.GetAnimationLength(dodgeLeftAnimation);
        float time = length - template.movement.combatDodgeLeftStartDelay - template.movement.combatDodgeLeftEndDelay;

        yield return new WaitForSeconds(template.movement.combatDodgeLeftStartDelay);
        yield return StartCoroutine(Translate(Vector3.left, template.movement.speed[MovementType.COMBAT_DODGE], time));

        yield return new WaitForSeconds(template.movement.combatDodgeLeftEndDelay);

        Idle();
    }
    /// <summary>
    /// Plays the dodge right animation once
    /// </summary>
    public void DodgeRight()
    {
        state = State.DODGE_RIGHT;
        StopAllCoroutines();

        StartCoroutine(DoDodgeRight());
    }
    private IEnumerator<object> DoDodgeRight()
    {
        BlendAnimation(dodgeRightAnimation, blendTime, false);

        float length = animationController.GetAnimationLength(dodgeRightAnimation);
        float time = length - template.movement.combatDodgeRightStartDelay - template.movement.combatDodgeRightEndDelay;

        yield return new WaitForSeconds(template.movement.combatDodgeRightStartDelay);
        yield return StartCoroutine(Translate(Vector3.right, template.movement.speed[MovementType.COMBAT_DODGE], time));

        yield return new WaitForSeconds(template.movement.combatDodgeRightEndDelay);

        Idle();
    } 
    #endregion

    #region Misc Methods
    /// <summary>
    /// A utility method for continiously moving the glatorian at a given speed for a given amount of time, in a given direction
    /// </summary>
    private IEnumerator<object> Translate(Vector3 direction, float speed, float time)
    {
        // The last step can overrun the requested time by up to one frame's deltaTime.
        while (time > 0)
        {
            time -= Time.deltaTime;
            position += TransformDirection(direction) * Time.deltaTime * speed;
            yield return 0;
        }
    }
    /// <summary>
    /// Plays the idle animation. Stops all other coroutines
    /// </summary>
    public void Idle()
    {
        state = State.IDLE;
        StopAllCoroutines();

        BlendAnimation(combatIdleAnimation, blendTime);
    }

    /// <summary>
    /// Plays the taunt animation once
    /// </summary>
    public void Taunt()
    {
        state = State.TAUNT;
        StopAllCoroutines();

        StartCoroutine(DoTaunt());
    }
    private IEnumerator<object> DoTaunt()
    {
        BlendAnimation(tauntAnimation, blendTime, false);
        float length = animationController.GetAnimationLength(tauntAnimation);

        yield return new WaitForSeconds(length);

        Idle();
    }

    /// <summary>
    /// True if the forward vector of this points to the right as seen from the main camera.
    /// </summary>
    public bool IsFacingRight()
    {
        Vector3 forward = TransformDirection(Vector3.forward);

        // This uses camera-local x, so the answer depends on the main camera's orientation, not on
        // world axes.
        return CameraController.main.transform.InverseTransformDirection(forward).x > 0;
    } 
    #endregion
    #endregion
}

/*
 * Keeps one AnimationState per clip name. Each state is created on first request, with its length
 * taken from a fixed table, or 1 second for unknown names. BlendAt makes one state current and
 * sets a single blend speed that applies to all states. Advance, called once per frame by the
 * agent, moves every enabled state's time and weight: the current clip goes towards weight 1 and
 * all others towards 0.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays an agent's clips: the current one blends in while the others blend out; a clip played once stops at its end.
/// </summary>
public class AnimationController {
	/// <summary>
	/// Clip lengths in seconds; GetState falls back to 1.0 for any name missing here.
	/// </summary>
	private static Dictionary<string, float> clipLengths = new Dictionary<string, float>() {
		{ "CombatIdle", 1.0f }, { "ParryIn", 0.3f }, { "Parry", 1.0f }, { "ParryOut", 0.3f }, { "ParryImpact", 0.4f },
		{ "CombatMoveForward", 0.8f }, { "WalkBackwards", 0.8f }, { "SideStepLeft", 0.8f }, { "SideStepRight", 0.8f },
		{ "DodgeLeft", 0.8f }, { "DodgeRight", 0.8f }, { "BackRoll", 1.2f },
		{ "LightAttack", 0.8f }, { "HeavyAttack", 1.1f }, { "ThornaxAttack", 0.9f },
		{ "LightImpact", 0.5f }, { "HeavyImpact", 0.7f }, { "ThornaxImpact", 0.7f },
		{ "Victorious", 2.0f }, { "Defeated", 2.0f }, { "Taunt", 1.5f },
	};

	private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
	private AnimationState current;
	/// <summary>
	/// Weight change per second, shared by every state. The last BlendAt sets it for both the clip
	/// fading in and the ones fading out.
	/// </summary>
	private float blendSpeed;

	public bool IsPlaying(string name) {
		AnimationState state;
		return states.TryGetValue(name, out state) && state.enabled;
	}

	public float GetAnimationLength(string name) {
		return GetState(name).length;
	}

	public AnimationState GetState(string name) {
		AnimationState state;
		if (!states.TryGetValue(name, out state)) {
			state = new AnimationState();
			state.name = name;
			state.length = clipLengths.ContainsKey(name) ? clipLengths[name] : 1.0f;
			states[name] = state;
		}
		return state;
	}

	/// <summary>
	/// Starts the clip at the normalized time, blending it in over blendTime seconds.
	/// </summary>
	public void BlendAt(string name, float blendTime, bool loop, float normalizedTime) {
		// The previous current state stays enabled; Advance fades it out because it is no longer
		// current.
		current = GetState(name);
		current.enabled = true;
		current.wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
		current.normalizedTime = normalizedTime;
		// A blendTime of 0.25 gives 4 per second, so the weight goes from 0 to 1 in 0.25 s. A
		// blendTime of 0 gives infinity, and MoveTowards then jumps straight to the target.
		blendSpeed = blendTime > 0 ? 1 / blendTime : float.PositiveInfinity;
	}

	public void Advance(float deltaTime) {
		foreach (AnimationState state in states.Values) {
			if (state.enabled) {
				state.time += state.speed * deltaTime;
				state.weight = Mathf.MoveTowards(state.weight, state == current ? 1 : 0, blendSpeed * deltaTime);
				// Once clips turn off at their end even while current. For example, ParryIn (0.3
				// s) at speed 1 stops after 0.3 s. Any other state turns off once its weight
				// reaches 0.
				if ((state.wrapMode == WrapMode.Once && state.time >= state.length) || (state != current && state.weight <= 0)) {
					state.enabled = false;
				}
			}
		}
	}
}

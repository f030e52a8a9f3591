using UnityEngine;

/// <summary>
/// The visible body of an agent; its collider is what gets hit.
/// </summary>
public class Puppet : MonoBehaviour {
	public Agent agent;
}

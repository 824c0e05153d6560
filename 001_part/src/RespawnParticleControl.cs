using UnityEngine;

/// <summary>
/// Public no-argument entry point; the body performs no action when called.
/// </summary>
public class RespawnParticleControl : MonoBehaviour {
	public void Respawn () {
	}
}

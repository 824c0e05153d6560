using UnityEngine;

/// <summary>
/// Emits a burst of particles when GameLord respawns a StopMan here.
/// </summary>
public class RespawnParticleControl : MonoBehaviour {
	public void Respawn () {
		particleEmitter.Emit();
	}
}

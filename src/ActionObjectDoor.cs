/*
 * Hides the door with a particle burst on first trigger entry and restores it after the last exit;
 * runs queue on a flag so they never overlap.
 */
using UnityEngine;
using System.Collections;

public class ActionObjectDoor : ActionObject
{
	public ParticleEmitter explode;
	bool currentlyExploding;
	
	public float explodeParticlesOnTime = 0.5f;
	public float explodeDoorHideDelay = 0.25f;
	
	void Start() {
		currentlyExploding = false;
	}
	
	public override void OnTriggerEnterFirst( ActionTrigger trigger, Collider other )
	{
		StartCoroutine(Explode(false));
	}
	
	public override void OnTriggerExitLast( ActionTrigger trigger, Collider other )
	{
		StartCoroutine(Explode(true));
	}
	
	IEnumerator Explode(bool showDoor)
	{
		while(currentlyExploding) yield return 1;
		currentlyExploding = true;
		
		// Timing counts from when this run starts: with defaults the door switches at 0.25 s and
		// emission stops at 0.5 s.
		float startTime = Time.time + explodeDoorHideDelay;
		float stopTime = Time.time + explodeParticlesOnTime;
		if(explode != null) explode.emit = true;
		
		while(Time.time < startTime) yield return 1;
		
		Renderer[] rends = GetComponentsInChildren<Renderer>();
		foreach(Renderer g in rends)
		{
			g.enabled = showDoor;
		}
		
		Collider[] colls = GetComponentsInChildren<Collider>();
		foreach(Collider g in colls)
		{
			// Hidden door colliders become triggers, so bodies pass through.
			g.isTrigger = !showDoor;
		}
		
		while(Time.time < stopTime) yield return 1;
		
		if(explode != null) explode.emit = false;
		
		currentlyExploding = false;
	}
}

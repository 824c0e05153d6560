/*
 * Shows an arrow while its trigger is occupied and, while enabled, declares a win when a StopMan
 * enters this object's own trigger collider.
 */
using UnityEngine;

public class ActionObjectArrow : ActionObject
{
	public GameObject arrow;
	public bool triggerBeforeShow = true;
	Transform player;
	
	public override void OnTriggerEnterFirst( ActionTrigger trigger, Collider other )
	{
		arrow.active = true;
		this.enabled = true;
		
		StopMan man = FindObjectOfType(typeof(StopMan)) as StopMan;
		if (man != null)
			player = man.transform;
			
	}
	
	
	public override void OnTriggerExitLast( ActionTrigger trigger, Collider other )
	{
		arrow.active = false;
		this.enabled = false;
	}
	
	
	void Update()
	{
		if( !arrow.active && triggerBeforeShow) this.enabled = false;
		
	}
	
	void OnTriggerEnter (Collider other) {
		
	// Unity still delivers trigger messages to disabled components, so this check limits winning
	// to while the arrow is active.
	if(this.enabled == true) {
	
		StopMan man = other.GetComponent(typeof(StopMan)) as StopMan;
		if (man != null) pGameLord.Win();
			
	}
	}
	
}

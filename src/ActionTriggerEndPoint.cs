/*
 * Wins the game when a StopMan enters this trigger, whether it enters first or while other
 * colliders are already inside.
 */
using UnityEngine;

public class ActionTriggerEndPoint : ActionTrigger
{
	public override void OnTriggerEnterFirst( Collider other )
	{
		// Only a StopMan wins; other colliders are ignored.
		StopMan man = other.gameObject.GetComponent(typeof(StopMan)) as StopMan;
		if (man != null) pGameLord.Win();
			
	}
	
	public override void OnTriggerEnterAgain( Collider other )
	{
		OnTriggerEnterFirst(other);
	}
	
	public override void OnTriggerExitLast( Collider other ) { }
}

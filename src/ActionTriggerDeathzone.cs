/*
 * Sends Die to the entering object and its children on every entry, first or repeated; leaving
 * does nothing.
 */
using UnityEngine;

public class ActionTriggerDeathzone : ActionTrigger
{
	public override void OnTriggerEnterFirst( Collider other )
	{
		other.gameObject.BroadcastMessage("Die");
			
	}
	
	public override void OnTriggerEnterAgain( Collider other )
	{
		other.gameObject.BroadcastMessage("Die");
	}
	
	public override void OnTriggerExitLast( Collider other ) { }
}

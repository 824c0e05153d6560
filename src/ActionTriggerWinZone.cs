/*
 * Sends Win to the GameLord object and its children whenever anything enters, first or repeated.
 */
using UnityEngine;

public class ActionTriggerWinZone : ActionTrigger
{
	public override void OnTriggerEnterFirst( Collider other )
	{
		pGameLord.BroadcastMessage("Win");
	}
	
	public override void OnTriggerEnterAgain( Collider other )
	{
		pGameLord.BroadcastMessage("Win");
	}
	
	public override void OnTriggerExitLast( Collider other ) { }
}

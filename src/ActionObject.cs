/*
 * Hooks a trigger calls on its linked object: first entry and last exit must be implemented, while
 * repeat entries and non-final exits do nothing by default.
 */
using UnityEngine;

public abstract class ActionObject : BaseMono
{
	// Controlled by the ActionTrigger, which calls these functions
	public abstract void OnTriggerEnterFirst( ActionTrigger trigger, Collider other );
	public virtual void OnTriggerEnterAgain( ActionTrigger trigger, Collider other ) { }
	public virtual void OnTriggerExitNotLast( ActionTrigger trigger, Collider other ) { }
	public abstract void OnTriggerExitLast( ActionTrigger trigger, Collider other );
}

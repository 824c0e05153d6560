/*
 * Counts colliders inside this trigger and turns Unity enter and exit messages into first, repeat,
 * not-last and last calls on the linked ActionObject and the subclass, ignoring colliders in the
 * trigger's own hierarchy.
 */
using UnityEngine;
using System.Collections;

public abstract class ActionTrigger : BaseMono
{
	public ActionObject actionObject;
	
	
	/// <summary>
	/// StopMan on the collider that first entered; null if it has none.
	/// </summary>
	[HideInInspector]
	public StopMan lastMan;
	//gameObjects we are currently touching... number of.
	public int activeColliderCount = 0;
	IEnumerator CheckIfAway(Collider go) {
		
		yield break;
	}
	
	
	Transform oldtCollEnter;
	Bounds bound1;
	Bounds bound2;
	/// <summary>
	/// Transform of the last counted exit, cleared by any enter; a repeat exit from it is ignored
	/// so the count is not decremented twice.
	/// </summary>
	Transform oldtCollExit;
	
	void OnTriggerEnter (Collider other) {
		
		oldtCollExit = null;
		
		if(other != null)
		{
		if (other.transform.IsChildOf(pTransform) || pTransform.IsChildOf(other.transform) || oldtCollEnter == other.transform)
			return;
		}
		
		
	StartCoroutine(CheckIfAway(other));
		
	// Only the transition from empty counts as a first entry; the linked object is notified before
	// the subclass.
	if(activeColliderCount == 0)
	{
		
		lastMan = other.gameObject.GetComponent(typeof(StopMan)) as StopMan;
		if (this.actionObject != null)
		this.actionObject.OnTriggerEnterFirst(this, other);
		
		
		this.OnTriggerEnterFirst(other);
		
	}
	else 
	{
		this.OnTriggerEnterAgain(other);
		if (this.actionObject != null)
		this.actionObject.OnTriggerEnterAgain(this, other);
	}
	
	activeColliderCount ++;
}
	
	void OnTriggerExit( Collider other ) {
		
		
		if(other != null) Debug.Log("Exit trigger " +activeColliderCount+" "+other.name);
		else Debug.Log("Exit trigger " +activeColliderCount);
		

		
		oldtCollEnter = null;
		if(other != null)
		{
		if ( other.transform.IsChildOf(pTransform) || pTransform.IsChildOf(other.transform) || other.transform == oldtCollExit)
			{
				Debug.Log("Caught");
			return;
			}

		}
		
		
		
		if(other != null) oldtCollExit = other.transform;
		
		activeColliderCount --;
	
		// The linked object hears of the last exit before the count is clamped at zero and before
		// the subclass does.
		if(activeColliderCount <= 0)
		{
			
			if (this.actionObject != null)
			this.actionObject.OnTriggerExitLast(this, other);
			
			if(activeColliderCount != 0)
			{
				Debug.LogError("Active Collider Count below zero!", this);
				activeColliderCount = 0;
			}
				
			
			this.OnTriggerExitLast(other);
			
			
		}
		else 
		{
			if (this.actionObject != null)
				this.actionObject.OnTriggerExitNotLast(this, other);
			
		}
		
		Debug.Log(activeColliderCount);
	}
	
	
	
	public abstract void OnTriggerEnterFirst( Collider other );
	public virtual void OnTriggerEnterAgain( Collider other ) { }
	public virtual void OnTriggerExitNotLast( Collider other ) { }
	public abstract void OnTriggerExitLast( Collider other );
	
	
	
	protected void Start()
	{
		activeColliderCount = 0;
	}
	
	
	void OnDrawGizmos()
	{
		// Forces this object's collider into trigger mode whenever gizmos draw in the editor.
		this.collider.isTrigger = true;
	}
		
}

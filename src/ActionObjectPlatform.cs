/*
 * Moves the platform toward each point in turn while enabled, which its trigger toggles; at the
 * end it loops or reverses, and it can stop after one pass. Editor gizmo toggles add or delete
 * points.
 */
using UnityEngine;

//Keep an array of locations where you want this thing to be positioned
//It will aim towards the array position in order, in game.

public class ActionObjectPlatform : ActionObject
{
	protected int currentLocation;
	/// <summary>
	/// True while walking the list backwards in ping-pong mode.
	/// </summary>
	protected bool currentlyPonging;
	
	public Vector3[] locationPoints;	
	
	public bool platformPlaysMoreThanOnce = true;
	public bool platformPingPongs = true;
	public bool mustStayOnButton = true;
	
	public float travelSpeed = 3f;
	
	public float locationReachedThreshold = 0.1f;
	
	public float travelWaitAtEndpoints;
	
	public bool addLocationPoint;
	public int removeLocationIndex;
	public bool removeLocationPoint;
	
	public override void OnTriggerEnterFirst( ActionTrigger trigger, Collider other )
	{
		this.enabled = true;
	}
	
	public override void OnTriggerExitLast( ActionTrigger trigger, Collider other )
	{
		if(mustStayOnButton)
			this.enabled = false;
	}
	
	void FixedUpdate()
	{
		Vector3 destination = locationPoints[currentLocation];
		Vector3 distToDest = destination - pTransform.position;
		// The threshold is compared with squared distance, so 0.1 means about 0.32 units.
		if(distToDest.sqrMagnitude < locationReachedThreshold)
		{
			if(platformPingPongs && currentlyPonging)
				currentLocation --;
			else
				currentLocation ++;
			
			// Example with three points: after the last point the index hits 3, ping-pong flips
			// direction and targets index 1, then 0; going past 0 resets to forward at index 0.
			if(currentLocation == locationPoints.Length || currentLocation < 0)
			{
				if(platformPingPongs && !currentlyPonging)
				{
					currentlyPonging = true;
					currentLocation -= 2;
				}
				else
				{
					if (platformPingPongs)
						currentlyPonging = false;
					currentLocation = 0;
					if (!platformPlaysMoreThanOnce)
					{
						this.enabled = false;
						return;
					}
				}
			}
			destination = locationPoints[currentLocation];
		}
		// Moves at travelSpeed units per second in world space, whatever the distance left.
		pTransform.Translate((destination - pTransform.position).normalized * Time.fixedDeltaTime * travelSpeed, Space.World);
	}
		
	
	void OnDrawGizmos()
	{
		// Editor toggle: ticking it appends the platform's current position as a new point.
		if(addLocationPoint)
		{
			addLocationPoint = false;
			
			Vector3[] newArray = new Vector3[locationPoints.Length+1];
			
			for(int i = 0; i < locationPoints.Length; i++)
			{
				newArray[i] = locationPoints[i];
			}
			
			newArray[locationPoints.Length] = transform.position;
			
			locationPoints = newArray;
		}
		
		if(removeLocationPoint)
		{
			removeLocationPoint = false;
			
			if(locationPoints.Length > 0)
			{
				Vector3[] newArray = new Vector3[locationPoints.Length-1];
				
				for(int i = 0; i < removeLocationIndex; i++)
				{
					newArray[i] = locationPoints[i];
				}
				
				// Shifts the points after removeLocationIndex down by one to drop that entry.
				for(int i = removeLocationIndex+1; i < locationPoints.Length; i++)
				{
					newArray[i-1] = locationPoints[i];
				}
				locationPoints = newArray;
			}
		}
	}
}

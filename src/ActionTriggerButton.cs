/*
 * Animates a button part between stored up and down positions, local to the trigger, pressing it
 * on first entry and raising it after the last exit.
 */
using UnityEngine;
using System.Collections;

public class ActionTriggerButton : ActionTrigger
{
	public float upDownTime = 0.25f;
	
	public Transform buttonObject;
	
	public Vector3 upPosition;
	public Vector3 downPosition;
	/// <summary>
	/// Last position set by either coroutine, so a reversal starts from where the button is.
	/// </summary>
	Vector3 currentPosition;
	
	public bool setUpPosition;
	public bool setDownPosition;
	
	bool buttonGoingDown;
	bool buttonGoingUp;
	
	void Start()
	{
		base.Start();
		
		currentPosition  = upPosition;
		buttonObject.position = pTransform.TransformPoint(currentPosition);
		
		buttonGoingDown = false;
		buttonGoingUp = false;
	}
	
	public override void OnTriggerEnterFirst( Collider other )
	{
		StartCoroutine(ButtonGoDown( other ));
	}
	
	public override void OnTriggerExitLast( Collider other )
	{
		StartCoroutine(ButtonGoUp( other ));
	}
	
	IEnumerator ButtonGoDown( Collider other )
	{
		buttonGoingDown = true;
		// Clearing the other flag makes a still-running rise stop on its next frame, so only one
		// coroutine moves the button.
		buttonGoingUp = false;
		Vector3 startPosition = currentPosition;
		float startTime = Time.time;
		
		while(buttonGoingDown && !(Time.time - startTime >= upDownTime))
		{
			// Example: with upDownTime 0.25, 0.1 s in gives t = 0.4 of the way from the start
			// position.
			currentPosition = Vector3.Lerp(startPosition, downPosition, (Time.time - startTime)/upDownTime);
			buttonObject.position = pTransform.TransformPoint(currentPosition);
			yield return 1;
		}
		buttonGoingDown = false;
	}
	
	IEnumerator ButtonGoUp( Collider other )
	{
		buttonGoingUp = true;
		buttonGoingDown = false;
		Vector3 startPosition = currentPosition;
		float startTime = Time.time;
		
		while(buttonGoingUp && !(Time.time - startTime >= upDownTime))
		{
			currentPosition = Vector3.Lerp(startPosition, upPosition, (Time.time - startTime)/upDownTime);
			buttonObject.position = pTransform.TransformPoint(currentPosition);
			yield return 1;
		}
		buttonGoingUp = false;
	}
	
	void OnDrawGizmos()
	{
		if(setUpPosition)
		{
			setUpPosition = false;
			// Editor toggle: stores the button's current world position as the up position,
			// relative to the trigger.
			upPosition = pTransform.InverseTransformPoint(buttonObject.position);
		}
		if(setDownPosition)
		{
			setDownPosition = false;
			downPosition = pTransform.InverseTransformPoint(buttonObject.position);
		}
	}
}

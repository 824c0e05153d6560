/*
 * Sets the z position to zero every frame and keeps x and y.
 */
using UnityEngine;

public class KeepZZero : BaseMono 
{
	[HideInInspector]
	public Vector3 zzero = Vector3.right + Vector3.up;
	
	
	private void Update()
	{
		pTransform.position = Vector3.Scale(pTransform.position, zzero);
	}
}

/*
 * Moves its object to spawnPoint, which must be assigned, and counts it as moving only while
 * StopMan's left and right speeds differ.
 */
using UnityEngine;

public class PlatformerController : BaseMono
{
	public Transform spawnPoint;
	
	private StopMan p_stopman;
	protected StopMan pStopMan
	{
		get
		{
			if (p_stopman == null)
			p_stopman = GetComponent(typeof(StopMan)) as StopMan;

			return p_stopman;
		}
	}
	
	public void Spawn()
	{
		pTransform.position = spawnPoint.position;
	}
	
	public bool IsMoving()
	{
		return pStopMan.speedLeft != pStopMan.speedRight;
	}
}

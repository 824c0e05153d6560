using UnityEngine;

public class MoveScript : BaseMono 
{
	public Vector3 startPosition;
	public Vector3 endPosition;
	public float travelTime = 15f;
	public float pauseAtStart;
	public float pauseAtEnd;
	
	public bool recordStart;
	public bool recordEnd;
	
	private LightningBolt p_lightning;
	
	public LightningBolt lightning
	{
		get
		{
			if (p_lightning == null)
			{
				p_lightning = GetComponent(typeof(LightningBolt)) as LightningBolt;
			}
			return p_lightning;
		}
	}
	
	private void Start()
	{
		startTime = Time.time;
		pTransform.position = startPosition;
		lightning.enabled = true;
	}
	
	private float startTime;
	
	private void Update()
	{
		Vector3 newPosition = pTransform.position;
		
		float time = Time.time - startTime;
		// The lerp runs from pauseAtStart to pauseAtStart + travelTime after startTime; before that
		// Lerp clamps to the start. Once pauseAtEnd has also passed, the two ends swap and the clock
		// restarts, so the object goes back and forth.
		if (time < pauseAtStart + travelTime)
		{
			newPosition = Vector3.Lerp(startPosition, endPosition, (time - pauseAtStart) / travelTime);
		}
		else if (time <= (pauseAtStart + travelTime + pauseAtEnd))
		{
			newPosition = endPosition;
		}
		else
		{
			newPosition = endPosition;
			
			endPosition = startPosition;
			startPosition = newPosition;
			
			startTime = Time.time;			
		}
		
		pTransform.position = newPosition;
	}
	
	private void OnDrawGizmos()
	{
		// Ticking a flag in the Inspector copies the current position into that end and then
		// clears the flag.
		if (recordStart)
		{
			recordStart = false;
			startPosition = transform.position;
		}
		
		if (recordEnd)
		{
			recordEnd = false;
			endPosition = transform.position;
		}
	}
}

/*
 * Runs the level's player characters: it keeps the StopMan objects in stopMen in spawn order,
 * spawns new ones at spawnPoint and spends a GameGUI life for each. When no lives remain, Respawn
 * first retires the oldest one, moving it far above the level, destroying it twelve frames later
 * and freeing its life. Pressing R reloads the scene, and Win loads nextLevel.
 */
using UnityEngine;
using System.Collections;

public class GameLord : BaseMono 
{
	public GameObject stopMan;
	public Transform spawnPoint;
	public int maxRespawns;
	public int currentRespawns;
	public int nextLevel;
	
	protected StopMan currentStopMan;
	public int livesRemaining;

	
	public GameObject[] stopMen;

	
	
	private void Start()
	{
		// A StopMan already placed in the scene joins the list instead of a new one being spawned.
		currentStopMan = FindObjectOfType(typeof(StopMan)) as StopMan;
		
		if (currentStopMan == null)
			Respawn();
		else
			AddOneUp(currentStopMan.gameObject);
			
		// This reset comes after any Respawn above, so the first spawn does not count against
		// maxRespawns.
		currentRespawns = 0;
		
		// Spending and then freeing a life leaves the GUI count as it was, but reads it back into
		// livesRemaining.
		pGameGUI.LifeSpent();
		livesRemaining = pGameGUI.LifeFreed();
	}
	
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.R))
		{
			Die();
		}
	}
	
	public void Respawn()
	{
		// With no lives left, the oldest pooled StopMan is retired and its life is returned before
		// a new one is spent. At Start the pool is empty and there is none to retire.
		if (livesRemaining == 0 && stopMen != null && stopMen.Length > 0)
		{
			FreeUpOne();
		}

		currentRespawns++;
		livesRemaining = pGameGUI.LifeSpent();
		
		// A maxRespawns of zero or less means no limit; the life is already spent here, even when
		// no StopMan is made.
		if (currentRespawns > maxRespawns && maxRespawns > 0)
		{
			Debug.LogError("You have used all your respawns!");
		}
		else
		{
			
			GameObject go = Instantiate(stopMan) as GameObject;
			AddOneUp(go);
			go.transform.position = spawnPoint.position;
			go.transform.rotation = spawnPoint.rotation;

			currentStopMan = go.GetComponent(typeof(StopMan)) as StopMan;
			
			PlatformerController p = go.GetComponent(typeof(PlatformerController)) as PlatformerController;
			p.spawnPoint = spawnPoint;
			p.Spawn();
			spawnPoint.BroadcastMessage("Respawn", null, SendMessageOptions.DontRequireReceiver);

			
		}
	}
	
	public void Win()
	{
		Application.LoadLevel(nextLevel);
		
	}
	
	public void Loose()
	{
		Debug.LogWarning("YOU LOOSE!");
	}
	
	private void FreeUpOne()
	{
		if (stopMen[0] != null)
		{
			stopMen[0].transform.position = Vector3.up * 10000f;
			StartCoroutine(DeleteSoon(stopMen[0]));
			
		}						

		// This drops the first entry and shifts the rest down by one, so the array must be
		// non-empty, as Respawn checks.
		GameObject[] newList = new GameObject[stopMen.Length - 1];
		for (int i = 1; i < stopMen.Length; i++)
		{
			newList[i-1] = stopMen[i];
		}
		
		stopMen = newList;
		
		
		pGameGUI.LifeFreed();
			
	}
	
	public void Die()
	{
		Application.LoadLevel(Application.loadedLevel);
	}
	
	private void AddOneUp(GameObject add)
	{
		if (stopMen == null || stopMen.Length == 0)
		{
			stopMen = new GameObject[1];
		}
		else
		{
			GameObject[] newList = new GameObject[stopMen.Length + 1];
			for (int i = 0; i < stopMen.Length; i++)
			{
				newList[i] = stopMen[i];
			}
		
			stopMen = newList;
		
		}
		
		stopMen[stopMen.Length-1] = add;
	}
	
	
	private IEnumerator DeleteSoon(GameObject go)
	{
		yield return 1;
		yield return 1;
		yield return 1;
		yield return 1;
		yield return 1;
		yield return 1;
		yield return 1;
		yield return 1;
		yield return 1;
		yield return 1;
		yield return 1;
		yield return 1;		
		
		Destroy(go);
	}
	
}

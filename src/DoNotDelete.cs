/*
 * Keeps its object alive across scene loads, then after 3 to 9 frames destroys it if another
 * DoNotDelete exists, and disables itself either way.
 */
using UnityEngine;
using System.Collections;

public class DoNotDelete : MonoBehaviour
{
	private void OnEnable()
	{
		DontDestroyOnLoad(gameObject);		
		StartCoroutine(OneUpdate());
	}
	
	private IEnumerator OneUpdate()
	{
		int random = Random.Range(3, 10);
		while (random > 0)
		{
			yield return 1;
			random --;
		}
		
		DoNotDelete[] array = FindObjectsOfType(typeof(DoNotDelete)) as DoNotDelete[];
		if (array.Length > 1)
			Destroy(gameObject);
		else
			Debug.Log(array.Length);
		
		enabled = false;
	}
}

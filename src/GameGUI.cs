/*
 * Shows the lives as a right-aligned row of icons near the top right corner, with remaining lives
 * first and spent ones after, plus an optional key tips panel. Other code moves the count through
 * LifeSpent and LifeFreed, and both return the lives left.
 */
using UnityEngine;

public class GameGUI : MonoBehaviour 
{
	public GUISkin guiSkin;
	public Vector2 topRightOffset;
	public GUIContent lifeReserve;
	public GUIContent lifeSpent;
	public GUIStyle guiStyle;
	
	public int livesToSpend;
	public int livesSpent;
	
	private Rect guiRect;
	
	public bool showKeyTips;
	public Rect keyRect2;
	public string keyTitle;
	public string keyMoveLabels2;
	public string keyMoveLetters2;

	private void Start()
	{
		livesSpent = 0;
		
		// The area holds livesToSpend icons of image width plus 5 pixels each and is computed
		// once; for example, a 32-pixel icon and 3 lives give a 111-pixel area.
		guiRect.xMin = Camera.main.pixelWidth - topRightOffset.x - (lifeReserve.image.width+5) * livesToSpend;
		guiRect.yMin = topRightOffset.y;
		guiRect.width = (lifeReserve.image.width+5) * livesToSpend;
		guiRect.height = lifeReserve.image.height;
	}
	
	private void OnGUI()
	{
		if (guiSkin != null)
			GUI.skin = guiSkin;
			
		GUILayout.BeginArea(guiRect);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		// While livesSpent is between 0 and livesToSpend, the two loops draw livesToSpend icons in
		// all; with 1 of 3 spent, that is two reserve icons and then one spent icon.
		for (int i = 0; i < livesToSpend - livesSpent; i++)
		{
			GUILayout.Label(lifeReserve, guiStyle);
		}
		
		for (int i = livesToSpend-livesSpent; i < livesToSpend; i++)
		{
			GUILayout.Label(lifeSpent, guiStyle);
		}
		
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		
		if (showKeyTips)
		{
			GUILayout.BeginArea(keyRect2);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginVertical();
			GUILayout.Label(keyTitle);
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(keyMoveLabels2);
			GUILayout.Space(10);
			GUILayout.Label(keyMoveLetters2);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();

			
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();

			GUILayout.EndHorizontal();
			GUILayout.EndArea();			
		}
	}
	
	/// <summary>
	/// Neither method clamps, so the returned count can drop below zero or rise above livesToSpend.
	/// </summary>
	public int LifeSpent()
	{
		livesSpent++;
		return livesToSpend - livesSpent;
	}

	public int LifeFreed()
	{
		livesSpent--;
		return livesToSpend - livesSpent;
	}
}

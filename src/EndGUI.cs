/*
 * Draws an end screen with a centred title and a Menu button inside guiRect; pressing the button
 * loads scene index 0.
 */
using UnityEngine;

public class EndGUI : MonoBehaviour 
{
	public GUISkin guiSkin;
	public Rect guiRect;
	public string title;
	
	
	private void OnGUI()
	{
		if (guiSkin != null)
			GUI.skin = guiSkin;
		
		GUILayout.BeginArea(guiRect);
		
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// The "Title" style is looked up in the active skin, so a set guiSkin should contain a
		// style of that name.
		GUILayout.Label(title, "Title");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(10);

		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Menu"))
		{
			Application.LoadLevel(0);
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		
		GUILayout.EndArea();
	}
}

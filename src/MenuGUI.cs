/*
 * Draws the main menu inside windowRect: a centred title, a Play button that loads scene index 1,
 * and a row of three credit entries. The first credit is a plain label, and the other two are
 * buttons that open a web page in the browser.
 */
using UnityEngine;

public class MenuGUI : MonoBehaviour 
{
	public Rect windowRect;
	public string title;
	public GUISkin guiSkin;
	

	/// <summary>
	/// Each credit string puts a role and a name on two lines, split by a newline.
	/// </summary>
	public string fullName1 = "Music\nKari Nordby";
	public string fullName2 = "Game Direction\nOla Lindeberg";
	public string fullName3 = "Programming\nErik Dalstrom";	
	
	private void OnGUI()
	{
		if (guiSkin != null)
			GUI.skin = guiSkin;
			
		GUILayout.BeginArea(windowRect);
		
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(title, "Title");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(25);

		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Play"))
		{
			PlayPressed();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// The "URL" style is taken from the active skin, so a set guiSkin should define it for
		// these entries.
		GUILayout.Label(fullName1, "URL");
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(fullName2, "URL"))
		{
			Application.OpenURL("http://www.studio-north.example");
		}
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(fullName3, "URL"))
		{
			Application.OpenURL("http://www.playlab.example");
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.Space(20);
		
		GUILayout.EndVertical();
		
		GUILayout.EndArea();
	}
	
	private void PlayPressed()
	{
		Application.LoadLevel(1);	
	}
	
}

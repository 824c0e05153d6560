// Stand-in for the Unity engine: its static services, with only the members that the scripts call.
namespace UnityEngine;

public static class Application
{
	public static int loadedLevel { get; internal set; }
	public static void LoadLevel(int index) => Engine.nextLevel = index;
	/// <summary>
	/// Only prints the address, where Unity opens it in a browser.
	/// </summary>
	public static void OpenURL(string url) => Engine.Print("open " + url);
}

public static class Input
{
	public static bool GetKey(KeyCode key) => Engine.held.Contains(key) || Engine.pressed.Contains(key);
	public static bool GetKeyDown(KeyCode key) => Engine.pressed.Contains(key);
}

public static class Time
{
	public static float fixedDeltaTime => 0.02f;
	/// <summary>
	/// Here time advances only with Engine.frame, 0.02 seconds a frame, not with real time as in
	/// Unity.
	/// </summary>
	public static float time => Engine.frame * fixedDeltaTime;
}

public static class Mathf
{
	public static float Min(float a, float b) => a < b ? a : b;
	public static float Max(float a, float b) => a > b ? a : b;
}

public static class Random
{
	static readonly System.Random generator = new System.Random();
	public static int Range(int min, int max) => generator.Next(min, max);
}

public static class Debug
{
	public static void Log(object message, Object context = null) => Engine.Print("Log: " + message);
	public static void LogWarning(object message, Object context = null) => Engine.Print("Warning: " + message);
	public static void LogError(object message, Object context = null) => Engine.Print("Error: " + message);
}

public static class Gizmos
{
	/// <summary>
	/// Draws nothing, where Unity draws the line in the scene view.
	/// </summary>
	public static void DrawLine(Vector3 from, Vector3 to) { }
}

public class GUISkin : Object { }

public class GUIStyle
{
	/// <summary>
	/// The style name is ignored, where Unity looks the name up in the current skin.
	/// </summary>
	public static implicit operator GUIStyle(string styleName) => new GUIStyle();
}

public class GUIContent
{
	public string text;
	public Texture2D image;
}

public static class GUI
{
	public static GUISkin skin { get; set; }
}

// Lays nothing out: Label and Button record their text, and Button is true when it is clicked.
public static class GUILayout
{
	public static void BeginArea(Rect screenRect) { }
	public static void EndArea() { }
	public static void BeginVertical() { }
	public static void EndVertical() { }
	public static void BeginHorizontal() { }
	public static void EndHorizontal() { }
	public static void FlexibleSpace() { }
	public static void Space(float pixels) { }
	public static void Label(string text, GUIStyle style = null) => Engine.drawn.Add(text);
	public static void Label(GUIContent content, GUIStyle style = null) => Engine.drawn.Add(content.text);

	public static bool Button(string text, GUIStyle style = null)
	{
		Engine.drawn.Add(text);
		return Engine.clicked.Contains(text);
	}
}

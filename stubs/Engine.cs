// Stand-in for the Unity engine, stand-in only: plays the host's part for the example and the tests.
// It runs frames, delivers keys and clicks, loads the levels that are registered, sends messages,
// runs coroutines and does the box physics that the scripts rest on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
	public static readonly List<GameObject> objects = new List<GameObject>();
	// Builders of the levels, by index, which LoadLevel runs.
	public static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
	// What OnGUI drew in the last frame, and every line printed.
	public static readonly List<string> drawn = new List<string>();
	public static readonly List<string> lines = new List<string>();

	internal static readonly List<Object> doomed = new List<Object>();
	internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
	internal static readonly HashSet<string> clicked = new HashSet<string>();
	internal static int frame;
	internal static int? nextLevel;

	class Routine
	{
		public MonoBehaviour owner;
		public IEnumerator body;
		public int frame;
		public float time;
	}

	static readonly List<Routine> routines = new List<Routine>();
	static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
	static List<(Collider trigger, CharacterController body)> touching = new List<(Collider, CharacterController)>();
	static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

	public static void Hold(KeyCode key) => held.Add(key);
	public static void Release(KeyCode key) => held.Remove(key);
	public static void Press(KeyCode key) => pressed.Add(key);
	public static void Click(string text) => clicked.Add(text);

	// Runs one frame of 0.02 s.
	public static void Frame()
	{
		Call("Start");
		Call("FixedUpdate");
		Physics();
		Call("Update");
		foreach (Routine routine in routines.ToList())
			if (routine.owner == null || !routine.owner.gameObject.activeInHierarchy)
				routines.Remove(routine);
			else if (frame >= routine.frame && Time.time >= routine.time && !Step(routine))
				routines.Remove(routine);
		drawn.Clear();
		Call("OnGUI");
		foreach (Object obj in doomed.ToList())
			Remove(obj);
		doomed.Clear();
		if (nextLevel is int level)
		{
			nextLevel = null;
			foreach (GameObject go in objects.Where(g => g.transform.parent is null && !g.kept).ToList())
				Remove(go);
			Application.loadedLevel = level;
			levels[level]();
		}
		pressed.Clear();
		clicked.Clear();
		frame++;
	}

	// Empties the scene and starts the clock again.
	public static void Reset()
	{
		foreach (GameObject go in objects.ToList())
			Remove(go);
		routines.Clear();
		touching.Clear();
		started.Clear();
		held.Clear();
		pressed.Clear();
		clicked.Clear();
		doomed.Clear();
		lines.Clear();
		nextLevel = null;
		frame = 0;
	}

	// Calls OnDrawGizmos as the editor does.
	public static void DrawGizmos()
	{
		foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
			Send(behaviour, "OnDrawGizmos", null);
	}

	internal static void Print(string line)
	{
		lines.Add(line);
		Console.WriteLine(line);
	}

	internal static List<T> Live<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();

	static void Call(string message)
	{
		foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
			if (behaviour.enabled && behaviour.gameObject.activeInHierarchy && (message == "Start" ? started.Add(behaviour) : started.Contains(behaviour)))
				Send(behaviour, message, null);
	}

	internal static bool Send(Component target, string message, object argument)
	{
		if (target is not MonoBehaviour)
			return false;
		Type type = target.GetType();
		if (!methods.TryGetValue((type, message), out MethodInfo method))
		{
			for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == message && m.GetParameters().Length < 2);
			methods[(type, message)] = method;
		}
		method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 1 ? new[] { argument } : null, null);
		return method != null;
	}

	internal static void Enable(GameObject go)
	{
		foreach (MonoBehaviour behaviour in go.transform.GetComponentsInChildren<MonoBehaviour>())
			if (behaviour.enabled)
				Send(behaviour, "OnEnable", null);
	}

	internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
	{
		Routine routine = new Routine { owner = owner, body = body };
		if (Step(routine))
			routines.Add(routine);
	}

	static bool Step(Routine routine)
	{
		if (!routine.body.MoveNext())
			return false;
		routine.frame = frame + 1;
		// Any yield other than WaitForSeconds, a yielded Coroutine included, waits just one frame
		// in this stub, while Unity waits for a yielded Coroutine to finish.
		routine.time = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
		return true;
	}

	static void Remove(Object obj)
	{
		if (obj is GameObject go)
		{
			foreach (Transform child in go.transform.children.ToList())
				Remove(child.gameObject);
			go.transform.parent?.children.Remove(go.transform);
			objects.Remove(go);
			go.components.ForEach(c => c.destroyed = true);
		}
		else if (obj is Component component)
			component.gameObject.components.Remove(component);
		obj.destroyed = true;
	}

	// Copies a GameObject with its children and components, active; references into the original's
	// hierarchy point at the copy's counterparts.
	internal static GameObject Copy(GameObject original)
	{
		Dictionary<object, object> map = new Dictionary<object, object>();
		GameObject copy = Copy(original, null, map);
		copy.name = original.name + "(Clone)";
		// The clone is always active here, unlike Unity's Instantiate, which keeps the original's
		// active state, so an inactive prefab gives an inactive clone there.
		copy.self = true;
		foreach (KeyValuePair<object, object> pair in map.Where(p => p.Key is not GameObject && p.Key is not Transform))
			for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (field.IsPublic || t.Assembly == typeof(Engine).Assembly)
					{
						object value = field.GetValue(pair.Key);
						field.SetValue(pair.Value, value is Material material ? new Material(material) : value != null && map.ContainsKey(value) ? map[value] : value);
					}
		Enable(copy);
		return copy;
	}

	static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> map)
	{
		GameObject go = new GameObject(original.name) { self = original.self };
		go.transform.parent = parent;
		go.transform.position = original.transform.position;
		go.transform.rotation = original.transform.rotation;
		map[original] = go;
		map[original.transform] = go.transform;
		foreach (Component component in original.components.Where(c => c is not Transform))
		{
			Component made = Activator.CreateInstance(component.GetType()) as Component;
			made.gameObject = go;
			go.components.Add(made);
			map[component] = made;
		}
		foreach (Transform child in original.transform.children)
			Copy(child.gameObject, go.transform, map);
		return go;
	}

	// Trigger colliders that start or stop overlapping a CharacterController get OnTriggerEnter or
	// OnTriggerExit; one that is destroyed drops out with no exit.
	static void Physics()
	{
		List<Collider> colliders = Live<Collider>();
		var now = new List<(Collider trigger, CharacterController body)>();
		foreach (Collider trigger in colliders.Where(c => c.isTrigger))
			foreach (CharacterController body in colliders.OfType<CharacterController>())
				if (!body.transform.IsChildOf(trigger.transform) && Collider.Overlap(trigger.box, body.box))
					now.Add((trigger, body));
		foreach (var pair in touching.Where(p => !now.Contains(p) && p.trigger != null && p.body != null).ToList())
			SendAll(pair.trigger.gameObject, "OnTriggerExit", pair.body);
		foreach (var pair in now.Where(p => !touching.Contains(p)).ToList())
			SendAll(pair.trigger.gameObject, "OnTriggerEnter", pair.body);
		touching = now;
	}

	static void SendAll(GameObject go, string message, object argument)
	{
		if (go.activeInHierarchy)
			foreach (Component component in go.components.ToList())
				Send(component, message, argument);
	}
}

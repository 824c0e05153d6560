// Plays the host's part: builds the three levels in code, loads the menu, then runs frames as the
// commands typed on standard input say.
using System;
using System.Collections.Generic;
using UnityEngine;

// Register has to come before any Frame, because a frame that loads a level runs
// Engine.levels[index] directly, and an index with no builder throws KeyNotFoundException.
Levels.Register();
Application.LoadLevel(0);
// A pending level is built at the end of a Frame, after that frame's Start pass, so the objects it
// makes get Start only in the following Frame.
Engine.Frame();

// A held key stays down across frames until it is released. A press goes into a set that each
// Frame clears at its end, so it counts for the next frame only.
Dictionary<string, Action<KeyCode>> keyCommands = new Dictionary<string, Action<KeyCode>>
{
	["hold"] = Engine.Hold,
	["release"] = Engine.Release,
	["press"] = Engine.Press,
};
string line;
// ReadLine gives null at the end of input, which ends the loop.
while ((line = Console.ReadLine()) != null)
{
	// Only the first space splits, so "click New Game" gives the argument "New Game". A click text
	// may carry a line break typed as backslash and n, which becomes a real newline before it
	// reaches Engine.Click.
	string[] words = line.Trim().Split(' ', 2);
	string argument = words.Length > 1 ? words[1].Trim() : "";
	if (keyCommands.TryGetValue(words[0], out Action<KeyCode> command))
	{
		// Enum.TryParse also accepts digits and yields any number for them, so IsDefined turns
		// away numbers that match no KeyCode member.
		if (Enum.TryParse(argument, out KeyCode key) && Enum.IsDefined(key))
			command(key);
		else
			Console.WriteLine("no such key: " + argument + " (keys: " + string.Join(", ", Enum.GetNames<KeyCode>()[1..]) + ")");
	}
	else if (words[0] == "frames")
	{
		// Each Frame is 0.02 s, so "frames 50" advances the clock by one second. "frames 0" does
		// nothing, and a negative count is refused.
		if (int.TryParse(argument, out int count) && count >= 0)
			for (int i = 0; i < count; i++)
				Engine.Frame();
		else
			Console.WriteLine("not a number of frames: " + argument);
	}
	else if (words[0] == "click" && argument != "")
		Engine.Click(argument.Replace("\\n", "\n"));
	else if (line.Trim() == "show")
		Levels.Show();
	else if (line.Trim() != "")
		Console.WriteLine("no such command: " + line.Trim() + " (hold KEY, release KEY, press KEY, click TEXT, frames N, show)");
}

public static class Levels
{
	/// <summary>
	/// Only stores the builders by index; nothing is made until a level loads.
	/// </summary>
	public static void Register()
	{
		Engine.levels[0] = Menu;
		Engine.levels[1] = Level;
		Engine.levels[2] = End;
	}

	static void Menu()
	{
		Console.WriteLine("level 0");
		Add<Camera>(new GameObject("Camera"));
		Add<MenuGUI>(new GameObject("Menu")).title = "Stop Man";
		Add<DoNotDelete>(new GameObject("Music"));
	}

	static void End()
	{
		Console.WriteLine("level 2");
		Add<Camera>(new GameObject("Camera"));
		Add<EndGUI>(new GameObject("End")).title = "You made it";
	}

	static void Level()
	{
		Console.WriteLine("level 1");
		Add<Camera>(new GameObject("Camera")).pixelWidth = 800;
		GameGUI gui = Add<GameGUI>(new GameObject("GUI"));
		gui.livesToSpend = 3;
		gui.lifeReserve = new GUIContent { text = "life", image = new Texture2D(32, 32) };
		gui.lifeSpent = new GUIContent { text = "spent", image = new Texture2D(32, 32) };
		gui.showKeyTips = true;
		gui.keyTitle = "Keys";
		gui.keyMoveLabels2 = "Left Right Jump Stop Crouch Restart";
		gui.keyMoveLetters2 = "A D W Space S R";

		GameObject spawnPoint = Make("SpawnPoint", 0, 0);
		Add<RespawnParticleControl>(spawnPoint);
		Add<ParticleEmitter>(spawnPoint);

		// The prefab stays inactive, out of play; GameLord spawns copies of it.
		GameObject prefab = Make("StopMan", 0, 0);
		// This is set before any component is added, so AddComponent sends no OnEnable. Engine's
		// frame passes visit only objects that are active in hierarchy, so they never run the
		// prefab's scripts.
		prefab.active = false;
		StopMan man = Add<StopMan>(prefab);
		man.leftKey = KeyCode.A;
		man.rightKey = KeyCode.D;
		man.jumpKey = KeyCode.W;
		man.stopKey = KeyCode.Space;
		man.maxSpeed = 5;
		man.jumpSpeed = 11;
		man.gravity = 20;
		man.acceleration = 40;
		man.deceleration = 40;
		man.redTexture = new Texture2D(32, 32) { name = "red" };
		// HeadBox sits 1.8 above the feet and stays inactive until Freeze activates it and gives
		// it a BoxCollider.
		man.headBox = Make("HeadBox", 0, 1.8f, prefab.transform);
		man.headBox.active = false;
		CharacterController control = Add<CharacterController>(prefab);
		// With center y 1 and height 2, the controller's box spans y 0 to 2, so the feet rest at
		// the object's position. Radius 0.4 makes it 0.8 wide.
		control.center = new Vector3(0, 1, 0);
		control.height = 2;
		control.radius = 0.4f;
		Add<PlatformerController>(prefab);
		Add<AnimationController>(prefab);
		Add<Animation>(prefab);
		Add<KeepZZero>(prefab);
		GameObject body = Make("Body", 0, 0.8f, prefab.transform);
		Renderer skin = Add<Renderer>(body);
		skin.material.mainTexture = new Texture2D(32, 32) { name = "skin" };
		// Registering _SpecColor makes HasProperty true for this material, so Freeze turns the
		// color red.
		skin.material.SetColor("_SpecColor", new Color());
		// Centered on Body at y 0.8, this 1.6-high box spans y 0 to 1.6. StopMan.Start saves its
		// size and removes it, and Freeze rebuilds it.
		Add<BoxCollider>(body).size = new Vector3(0.8f, 1.6f, 1);

		GameLord lord = Add<GameLord>(new GameObject("GameLord"));
		lord.stopMan = prefab;
		lord.spawnPoint = spawnPoint.transform;
		// Index 2 is the End builder in Register.
		lord.nextLevel = 2;
		lord.maxRespawns = 0;

		// The floor spans x -12 to 28 and y -1 to 0, so its top is at y 0, where the spawn point
		// and the feet start.
		Box(Make("Floor", 8, -1), 40, 1, false);
		ActionTriggerButton buttonA = Button("ButtonA", 3);
		ActionTriggerButton buttonB = Button("ButtonB", 9);
		ActionTriggerButton buttonC = Button("ButtonC", -3);

		// This is a solid column from x 5.5 to 6.5 and y 0 to 4, standing between ButtonA and
		// ButtonB.
		GameObject door = Make("Door", 6, 0);
		Box(door, 1, 4, false);
		Add<Renderer>(door);
		ActionObjectDoor doorAction = Add<ActionObjectDoor>(door);
		doorAction.explode = Add<ParticleEmitter>(door);
		buttonA.actionObject = doorAction;

		GameObject platformObject = Make("Platform", 11, 3);
		Box(platformObject, 2, 0.5f, false);
		ActionObjectPlatform platform = Add<ActionObjectPlatform>(platformObject);
		// Engine calls only enabled behaviours, so the platform gets no Start or Update until it
		// is enabled. Setting enabled to true on an active object sends OnEnable.
		platform.enabled = false;
		platform.locationPoints = new Vector3[] { new Vector3(11, 3, 0), new Vector3(11, 6, 0) };
		buttonB.actionObject = platform;

		Add<ActionTriggerDeathzone>(Box(Make("Deathzone", 14, 0), 1, 0.5f, true));
		Add<ActionTriggerEndPoint>(Box(Make("EndPoint", 18, 0), 1, 2, true));
		Add<ActionTriggerWinZone>(Box(Make("WinZone", -10, 0), 1, 2, true));

		GameObject sign = Make("ArrowSign", -6, 0);
		Box(sign, 1, 2, true);
		ActionObjectArrow arrow = Add<ActionObjectArrow>(sign);
		arrow.arrow = Make("Arrow", -6, 2.5f, sign.transform);
		arrow.arrow.active = false;
		Add<Renderer>(arrow.arrow);
		buttonC.actionObject = arrow;

		GameObject lightning = new GameObject("Lightning");
		MoveScript move = Add<MoveScript>(lightning);
		move.startPosition = new Vector3(-5, 8, 0);
		move.endPosition = new Vector3(5, 8, 0);
		move.travelTime = 2;
		move.pauseAtStart = 0.5f;
		move.pauseAtEnd = 0.5f;
		Add<LightningBolt>(lightning).enabled = false;
	}

	/// <summary>
	/// On an active object, AddComponent sends OnEnable at once, before the caller sets any field.
	/// Start comes in a later Frame, after the builder has filled the fields in.
	/// </summary>
	static T Add<T>(GameObject go) where T : Component => go.AddComponent(typeof(T)) as T;

	/// <summary>
	/// The parent is set before the position because Transform keeps position relative to its
	/// parent, so x and y are always world coordinates. HeadBox at (0, 1.8) under the prefab at the
	/// origin stores the offset (0, 1.8).
	/// </summary>
	static GameObject Make(string name, float x, float y, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	// A box of width by height standing on the object's position.
	static GameObject Box(GameObject go, float width, float height, bool trigger)
	{
		BoxCollider box = Add<BoxCollider>(go);
		box.size = new Vector3(width, height, 1);
		// Raising the center by half the height puts the bottom edge at the object's position; the
		// door, 4 high at y 0, spans y 0 to 4.
		box.center = new Vector3(0, height / 2, 0);
		box.isTrigger = trigger;
		return go;
	}

	static ActionTriggerButton Button(string name, float x)
	{
		ActionTriggerButton button = Add<ActionTriggerButton>(Box(Make(name, x, 0), 1, 1, true));
		// Top starts at world y 0.3, which matches upPosition because the button stands at y 0.
		button.buttonObject = Make("Top", x, 0.3f, button.transform).transform;
		button.upPosition = new Vector3(0, 0.3f, 0);
		button.downPosition = new Vector3(0, 0.05f, 0);
		return button;
	}

	/// <summary>
	/// Lists only objects that are active in hierarchy, so the inactive prefab and its children
	/// never appear, while active copies of it do.
	/// </summary>
	public static void Show()
	{
		Console.WriteLine("level " + Application.loadedLevel + ", time " + Time.time.ToString("0.00"));
		// Newlines are written as backslash and n to keep the output on one line, the same form
		// that click accepts.
		Console.WriteLine("drawn: " + string.Join(" | ", Engine.drawn).Replace("\n", "\\n"));
		foreach (GameObject go in Engine.objects)
			if (go.activeInHierarchy)
			{
				List<string> parts = new List<string>();
				foreach (Component component in go.components)
					if (component is not Transform)
						parts.Add(State(component));
				Vector3 position = go.transform.position;
				Console.WriteLine($"  {go.name} ({position.x:0.00}, {position.y:0.00}): {string.Join(", ", parts)}");
			}
	}

	static string State(Component component)
	{
		List<string> state = new List<string>();
		if (component is Behaviour behaviour && !behaviour.enabled)
			state.Add("off");
		if (component is Collider collider && collider.isTrigger)
			state.Add("trigger");
		if (component is Renderer renderer)
			state.Add(((renderer.enabled ? "shown " : "hidden ") + renderer.material.mainTexture?.name).Trim());
		if (component is Animation animation && animation.playing != null)
			state.Add(animation.playing);
		if (component is ParticleEmitter emitter)
			state.Add((emitter.emit ? "emitting, " : "") + "bursts " + emitter.bursts);
		// A component with no tags prints bare, such as "Camera"; a trigger box prints as
		// "BoxCollider [trigger]".
		return component.GetType().Name + (state.Count > 0 ? " [" + string.Join(", ", state) + "]" : "");
	}
}

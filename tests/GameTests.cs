/*
 * Drives the game scripts through the stub engine, one fixed frame at a time, as xUnit tests. Each
 * test resets the static Engine, loads a level, then holds, presses or releases keys and clicks
 * GUI buttons by their text between frames. It then reads positions, components, the drawn labels
 * and the printed lines. The helpers pair every input with a fixed number of frames, so that its
 * effects have run before the assertions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	public GameTests()
	{
		// xUnit builds a new instance for each test, so this runs before every test.
		Levels.Register();
	}

	/// <summary>
	/// Reset comes first so objects and keys left by an earlier test are gone. LoadLevel only
	/// records Engine.nextLevel, so the new level is in place only after the frames that follow.
	/// </summary>
	static void Load(int level)
	{
		Engine.Reset();
		Application.LoadLevel(level);
		Frames(3);
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	/// <summary>
	/// The key is seen as held on all of the frames and is released only afterwards. For example,
	/// 20 frames give 0.4 seconds of input.
	/// </summary>
	static void Walk(KeyCode key, int frames)
	{
		Engine.Hold(key);
		Frames(frames);
		Engine.Release(key);
	}

	/// <summary>
	/// GetKeyDown reads Engine.pressed, so a single Press is one key-down. The three frames give
	/// the scripts time to act on it.
	/// </summary>
	static void Press(KeyCode key)
	{
		Engine.Press(key);
		Frames(3);
	}

	/// <summary>
	/// GUILayout.Button is true only when Engine.clicked holds its exact text, so the argument must
	/// match the button text, newlines included.
	/// </summary>
	static void Click(string text)
	{
		Engine.Click(text);
		Frames(2);
	}

	/// <summary>
	/// First throws when no object has the name, and takes the earliest one when several do.
	/// </summary>
	static GameObject Find(string name) => Engine.objects.First(g => g.name == name);
	/// <summary>
	/// The as cast gives null when the object lacks a component of type T.
	/// </summary>
	static T Get<T>(string name) where T : Component => Find(name).GetComponent(typeof(T)) as T;
	static IEnumerable<StopMan> Men() => Object.FindObjectsOfType(typeof(StopMan)).Cast<StopMan>();
	/// <summary>
	/// A stopped man is disabled (see StoppingFreezesTheManAndSpawnsTheNext), so the last enabled
	/// one is the man under control. Last throws when none is enabled.
	/// </summary>
	static StopMan Man() => Men().Last(m => m.enabled);
	/// <summary>
	/// Also resets z to 0.
	/// </summary>
	static void Teleport(float x, float y = 0) => Man().transform.position = new Vector3(x, y, 0);

	[Fact]
	public void MenuPlaysAndOpensTheCreditsPages()
	{
		Load(0);
		// Three credit buttons are clicked, yet exactly two open lines, in this order, must be
		// printed.
		Click("Music\nKari Nordby");
		Click("Game Direction\nOla Lindeberg");
		Click("Programming\nErik Dalstrom");
		Assert.Equal(new[] { "open http://www.studio-north.example", "open http://www.playlab.example" }, Engine.lines.Where(l => l.StartsWith("open")));
		Click("Play");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void LevelStartsWithOneManAtTheSpawnPoint()
	{
		Load(1);
		StopMan man = Assert.Single(Men());
		Assert.Equal(0, man.transform.position.x, 3);
		Assert.Equal(0, man.transform.position.y, 3);
		Assert.Equal(1, Get<ParticleEmitter>("SpawnPoint").bursts);
		// Only the first three labels are checked, before any life is used.
		Assert.Equal(new[] { "life", "life", "spent" }, Engine.drawn.Take(3));
	}

	[Fact]
	public void ManRunsAndJumps()
	{
		Load(1);
		Walk(KeyCode.D, 20);
		// 20 frames of holding D is 0.4 seconds, so x between 1 and 2 means a speed of 2.5 to 5
		// units a second.
		Assert.InRange(Man().transform.position.x, 1, 2);
		Assert.Equal(0, Man().transform.position.y, 3);
		Engine.Press(KeyCode.W);
		Frames(10);
		Assert.True(Man().transform.position.y > 1);
		Frames(60);
		Assert.Equal(0, Man().transform.position.y, 3);
		Assert.True(Man().isOnGround);

		// At x 11 the highest point of a jump must be 1 to two decimals, while the earlier jump
		// passed 1 within 10 frames.
		Teleport(11);
		Frames(2);
		Engine.Press(KeyCode.W);
		float top = 0;
		for (int i = 0; i < 60; i++)
		{
			Engine.Frame();
			top = Mathf.Max(top, Man().transform.position.y);
		}
		Assert.Equal(1, top, 2);
	}

	[Fact]
	public void AnimationsFollowTheMan()
	{
		Load(1);
		Animation animation = Man().animation;
		Assert.Equal("idle", animation.playing);
		Engine.Hold(KeyCode.D);
		Frames(5);
		Assert.Equal("run", animation.playing);
		Engine.Release(KeyCode.D);
		Frames(10);
		Engine.Press(KeyCode.W);
		Frames(5);
		Assert.Equal("Jump", animation.playing);
		Frames(60);
		Engine.Hold(KeyCode.S);
		Frames(2);
		Assert.Equal("crouch", animation.playing);
		Engine.Release(KeyCode.S);
		Frames(2);
		Assert.Equal("idle", animation.playing);
		(Man().GetComponent(typeof(AnimationController)) as AnimationController).Crouch();
		// After the direct Crouch call, crouch still plays 7 frames later and idle is back by 10,
		// so it lasts 0.14 to 0.2 seconds.
		Frames(7);
		Assert.Equal("crouch", animation.playing);
		Frames(3);
		Assert.Equal("idle", animation.playing);
	}

	[Fact]
	public void StoppingFreezesTheManAndSpawnsTheNext()
	{
		Load(1);
		Walk(KeyCode.D, 15);
		Frames(10);
		StopMan first = Man();
		float x = first.transform.position.x;
		// After stopping, the man stays where he was, is red and solid, and has an active headBox.
		// A fresh man appears at x 0.
		Press(KeyCode.Space);
		Assert.False(first.enabled);
		Assert.Equal(x, first.transform.position.x, 3);
		Renderer body = first.GetComponentInChildren(typeof(Renderer)) as Renderer;
		Assert.Equal("red", body.material.mainTexture.name);
		Assert.False(body.collider.isTrigger);
		Assert.True(first.headBox.active);
		Assert.NotSame(first, Man());
		Assert.Equal(0, Man().transform.position.x, 3);
		Assert.Equal(2, Get<GameGUI>("GUI").livesSpent);

		// Dropped from y 3 onto the stopped man, the new man must settle at exactly 2.3 and be on
		// the ground.
		Teleport(x, 3);
		Frames(40);
		Assert.Equal(2.3, Man().transform.position.y, 3);
		Assert.True(Man().isOnGround);

		// The two further stops lift the first man above y 1000 and remove him within 12 frames,
		// leaving three men.
		Press(KeyCode.Space);
		Press(KeyCode.Space);
		Assert.True(first.transform.position.y > 1000);
		Frames(12);
		Assert.True(first == null);
		Assert.Equal(3, Men().Count());
		Assert.Equal(3, Get<GameGUI>("GUI").livesSpent);
	}

	[Fact]
	public void DeathzoneAndRestartReloadTheLevel()
	{
		Load(1);
		GameObject lord = Find("GameLord");
		Teleport(12);
		Walk(KeyCode.D, 20);
		// The GameLord object being gone shows that the level was reloaded, while loadedLevel
		// stays 1.
		Assert.True(lord == null);
		Assert.Equal(1, Application.loadedLevel);
		lord = Find("GameLord");
		Press(KeyCode.R);
		Assert.True(lord == null);
	}

	[Fact]
	public void EndPointWinZoneAndArrowWin()
	{
		// Both x 18 and x -10 must load level 2 within two frames.
		foreach (float x in new[] { 18f, -10f })
		{
			Load(1);
			Teleport(x);
			Frames(2);
			Assert.Equal(2, Application.loadedLevel);
		}
		Load(1);
		// A foreign body already inside EndPoint must not stop the man's arrival from winning.
		Get<ActionTrigger>("EndPoint").BroadcastMessage("OnTriggerEnter", Get<Collider>("Floor"));
		Teleport(18);
		Frames(2);
		Assert.Equal(2, Application.loadedLevel);
		Load(1);
		// x -6 alone does not win. It does once x -3 has shown the Arrow and Space has been
		// pressed.
		Teleport(-6);
		Frames(5);
		Assert.Equal(1, Application.loadedLevel);
		Teleport(-3);
		Frames(2);
		Assert.True(Find("Arrow").active);
		Press(KeyCode.Space);
		Teleport(-6);
		Frames(2);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void ButtonOpensTheDoorWhileHeld()
	{
		Load(1);
		Transform top = Find("Top").transform;
		ParticleEmitter particles = Get<ParticleEmitter>("Door");
		Walk(KeyCode.D, 30);
		Frames(3);
		// Particles start within 33 frames of walking right. After 20 more, the top has sunk to
		// 0.05–0.07, the door is hidden and passable, and the particles have stopped.
		Assert.True(particles.emit);
		Frames(20);
		Assert.InRange(top.position.y, 0.05, 0.07);
		Assert.False(Get<Renderer>("Door").enabled);
		Assert.True(Get<Collider>("Door").isTrigger);
		Assert.False(particles.emit);

		Walk(KeyCode.A, 30);
		Frames(30);
		// Walking away raises the top to 0.29–0.3 and makes the door solid again.
		Assert.InRange(top.position.y, 0.29, 0.3);
		Assert.False(Get<Collider>("Door").isTrigger);

		Walk(KeyCode.D, 30);
		Frames(10);
		// A man stopped on the button still holds the door open 50 frames later.
		Press(KeyCode.Space);
		Frames(50);
		Assert.True(Get<Collider>("Door").isTrigger);
	}

	[Fact]
	public void PlatformMovesWhileItsButtonIsHeld()
	{
		Load(1);
		Transform platform = Find("Platform").transform;
		// The platform is turned 180 degrees about z before its button is pressed at x 9.
		platform.rotation = Quaternion.AngleAxis(180, Vector3.forward);
		Teleport(9);
		float highest = 0;
		for (int i = 0; i < 80; i++)
		{
			Engine.Frame();
			highest = Mathf.Max(highest, platform.position.y);
		}
		// Over 80 frames the platform peaks at 5.6–6 and then comes back down.
		Assert.InRange(highest, 5.6, 6);
		Assert.True(platform.position.y < highest);
		// Away from the button, at x 7, the platform must stay put across 10 frames.
		Teleport(7);
		Frames(2);
		float y = platform.position.y;
		Frames(10);
		Assert.Equal(y, platform.position.y);
	}

	[Fact]
	public void HudAndEndScreen()
	{
		Load(1);
		Press(KeyCode.Space);
		// After one stop the HUD shows one life and two spent, followed by the key help lines.
		Assert.Equal(new[] { "life", "spent", "spent", "Keys", "Left Right Jump Stop Crouch Restart", "A D W Space S R" }, Engine.drawn);
		Application.LoadLevel(2);
		Frames(2);
		Assert.Equal(new[] { "You made it", "Menu" }, Engine.drawn);
		Click("Menu");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void LightningGoesBackAndForth()
	{
		Load(1);
		Transform bolt = Find("Lightning").transform;
		Assert.True(Get<LightningBolt>("Lightning").enabled);
		Assert.Equal(-5, bolt.position.x, 3);
		// 73 frames is 1.46 seconds: the bolt is near 0 then, at 5 after 133 frames, and back at
		// -5 after 283.
		Frames(73);
		Assert.Equal(0, bolt.position.x, 0.2);
		Frames(60);
		Assert.Equal(5, bolt.position.x, 3);
		Frames(150);
		Assert.Equal(-5, bolt.position.x, 3);
	}

	[Fact]
	public void MusicSurvivesLoadingAndItsCopyGoes()
	{
		Load(0);
		GameObject music = Find("Music");
		Click("Play");
		Frames(10);
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(music != null);
		Application.LoadLevel(0);
		Frames(12);
		// After the menu is reloaded, only one DoNotDelete object must remain, and it must be the
		// music object that came in with the first load.
		Assert.Same(music, (Assert.Single(Object.FindObjectsOfType(typeof(DoNotDelete))) as Component).gameObject);
	}

	[Fact]
	public void SmoothRandomChangesSmoothly()
	{
		Load(1);
		Vector3 start = SmoothRandom.GetVector3(100);
		Engine.Frame();
		Vector3 soon = SmoothRandom.GetVector3(100);
		Frames(100);
		Vector3 late = SmoothRandom.GetVector3(100);
		// One frame moves the vector by a squared distance of 1e-8 to 0.01. After 100 more frames
		// (2 seconds) it has moved more than 0.1.
		Assert.InRange((soon - start).sqrMagnitude, 1e-8, 0.01);
		Assert.True((late - start).sqrMagnitude > 0.1);
		Assert.True(start.x != start.y && start.y != start.z && start.x != start.z);
	}

	[Fact]
	public void ParticleHitKillsARunningManOnly()
	{
		Load(1);
		GameObject lord = Find("GameLord");
		StopMan first = Man();
		Press(KeyCode.Space);
		// A stopped man ignores the hit, but hitting the running man reloads the level.
		first.transform.BroadcastMessage("OnParticleCollision", Find("Lightning"), SendMessageOptions.DontRequireReceiver);
		Frames(1);
		Assert.True(first != null && lord != null);
		Man().transform.BroadcastMessage("OnParticleCollision", Find("Lightning"), SendMessageOptions.DontRequireReceiver);
		Frames(1);
		Assert.True(lord == null);
	}

	[Fact]
	public void EditorHooksEditTheirFields()
	{
		Load(1);
		ActionObjectPlatform platform = Get<ActionObjectPlatform>("Platform");
		platform.transform.position = new Vector3(12, 4, 0);
		platform.addLocationPoint = true;
		ActionTriggerButton button = Get<ActionTriggerButton>("ButtonA");
		button.buttonObject.position = new Vector3(3, 0.5f, 0);
		button.setUpPosition = true;
		Collider endPoint = Get<Collider>("EndPoint");
		endPoint.isTrigger = false;
		MoveScript move = Get<MoveScript>("Lightning");
		move.recordEnd = true;
		// Editor hooks run on DrawGizmos and clear their flags. The platform's new point is stored
		// at index 2. The button's up position keeps y 0.5 but has x 0, though the button is at x
		// 3.
		Engine.DrawGizmos();
		Assert.Equal(new Vector3(12, 4, 0), platform.locationPoints[2]);
		Assert.Equal(new Vector3(0, 0.5f, 0), button.upPosition);
		Assert.True(endPoint.isTrigger);
		Assert.Equal(move.transform.position, move.endPosition);
		Assert.False(platform.addLocationPoint || button.setUpPosition || move.recordEnd);

		platform.removeLocationIndex = 0;
		platform.removeLocationPoint = true;
		button.buttonObject.position = new Vector3(3, 0.1f, 0);
		button.setDownPosition = true;
		move.transform.position = new Vector3(1, 2, 0);
		move.recordStart = true;
		Engine.DrawGizmos();
		// Removing index 0 leaves two points, so the old point at index 1 now comes first.
		Assert.Equal(new[] { new Vector3(11, 6, 0), new Vector3(12, 4, 0) }, platform.locationPoints);
		Assert.Equal(0.1f, button.downPosition.y, 3);
		Assert.Equal(new Vector3(1, 2, 0), move.startPosition);
	}

	[Fact]
	public void GameLordStopsSpawningPastMaxRespawns()
	{
		Load(1);
		Get<GameLord>("GameLord").maxRespawns = 1;
		Press(KeyCode.Space);
		Assert.Single(Men(), m => m.enabled);
		Press(KeyCode.Space);
		// With maxRespawns 1, the second stop logs this error and leaves no man enabled.
		Assert.Contains("Error: You have used all your respawns!", Engine.lines);
		Assert.DoesNotContain(Men(), m => m.enabled);
	}

	/// <summary>
	/// Records each call to the four trigger hooks together with the body's name, so the test can
	/// check their order.
	/// </summary>
	class Recorder : ActionObject
	{
		public readonly List<string> calls = new List<string>();
		public override void OnTriggerEnterFirst(ActionTrigger trigger, Collider other) => calls.Add("EnterFirst " + other.name);
		public override void OnTriggerEnterAgain(ActionTrigger trigger, Collider other) => calls.Add("EnterAgain " + other.name);
		public override void OnTriggerExitNotLast(ActionTrigger trigger, Collider other) => calls.Add("ExitNotLast " + other.name);
		public override void OnTriggerExitLast(ActionTrigger trigger, Collider other) => calls.Add("ExitLast " + other.name);
	}

	[Fact]
	public void ActionTriggerCountsTheBodiesIn()
	{
		Engine.Reset();
		ActionTrigger trigger = new GameObject("Trigger").AddComponent(typeof(ActionTriggerEndPoint)) as ActionTrigger;
		Recorder recorder = new GameObject("Recorder").AddComponent(typeof(Recorder)) as Recorder;
		trigger.actionObject = recorder;
		Collider Body(string name) => new GameObject(name).AddComponent(typeof(BoxCollider)) as Collider;
		Collider child = Body("Child"), a = Body("A"), b = Body("B"), c = Body("C");
		child.transform.parent = trigger.transform;
		void Send(string message, Collider body) => trigger.BroadcastMessage(message, body, SendMessageOptions.DontRequireReceiver);
		// The child of the trigger is ignored. A then B raise the count to 2 (EnterFirst,
		// EnterAgain). Leaving A and then B brings it to 0 (ExitNotLast, ExitLast). C would take
		// it to -1, which logs the error, keeps the count at 0 and still gives ExitLast.
		Send("OnTriggerEnter", child);
		Send("OnTriggerEnter", a);
		Send("OnTriggerEnter", b);
		Send("OnTriggerExit", a);
		Send("OnTriggerExit", b);
		Send("OnTriggerExit", c);
		Assert.Equal(0, trigger.activeColliderCount);
		Assert.Contains("Error: Active Collider Count below zero!", Engine.lines);
		Send("OnTriggerEnter", a);
		Assert.Equal(new[] { "EnterFirst A", "EnterAgain B", "ExitNotLast A", "ExitLast B", "ExitLast C", "EnterFirst A" }, recorder.calls);
	}

	[Fact]
	public void KeepZZeroHoldsZAtZero()
	{
		Load(1);
		// A z of 3 must be back at 0 after one frame.
		Man().transform.position = new Vector3(1, 0, 3);
		Frames(1);
		Assert.Equal(0, Man().transform.position.z);
	}
}

// Stand-in for the Unity engine: the built-in components, with only the members that the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public abstract class Collider : Component
{
	const float Epsilon = 1e-4f;
	public bool isTrigger;

	// Stand-in only: the box that it fills, in world space.
	internal abstract Bounds box { get; }

	internal static Bounds Box(Vector3 center, Vector3 size) => new Bounds { min = center - size * 0.5f, max = center + size * 0.5f };

	// Touching is not overlapping; z is not looked at.
	internal static bool Overlap(float aMin, float aMax, float bMin, float bMax) => aMin < bMax - Epsilon && bMin < aMax - Epsilon;
	internal static bool Overlap(Bounds a, Bounds b) => Overlap(a.min.x, a.max.x, b.min.x, b.max.x) && Overlap(a.min.y, a.max.y, b.min.y, b.max.y);

	// How far a box from min to max may move toward a solid from solidMin to solidMax.
	internal static float Sweep(float move, float min, float max, float solidMin, float solidMax)
	{
		if (move > 0 && solidMin >= max - Epsilon)
			return Math.Min(move, Math.Max(0, solidMin - max));
		if (move < 0 && solidMax <= min + Epsilon)
			return Math.Max(move, Math.Min(0, solidMax - min));
		return move;
	}
}

public class BoxCollider : Collider
{
	public Vector3 center;
	public Vector3 size = new Vector3(1, 1, 1);
	internal override Bounds box => Box(transform.position + center, size);
}

public class CharacterController : Collider
{
	public Vector3 center;
	public float height = 2;
	public float radius = 0.5f;
	public bool isGrounded { get; private set; }
	internal override Bounds box => Box(transform.position + center, new Vector3(2 * radius, height, 2 * radius));

	// Moves along x, then along y, stopping at the solid boxes outside its own hierarchy.
	public CollisionFlags Move(Vector3 motion)
	{
		List<Bounds> solids = Engine.Live<BoxCollider>().Where(b => !b.isTrigger && !b.transform.IsChildOf(transform)).Select(b => b.box).ToList();
		CollisionFlags flags = CollisionFlags.None;
		Bounds me = box;
		float x = motion.x;
		foreach (Bounds solid in solids.Where(s => Overlap(me.min.y, me.max.y, s.min.y, s.max.y)))
			x = Sweep(x, me.min.x, me.max.x, solid.min.x, solid.max.x);
		if (x != motion.x)
			flags |= CollisionFlags.CollidedSides;
		transform.position += new Vector3(x, 0, 0);
		me = box;
		float y = motion.y;
		foreach (Bounds solid in solids.Where(s => Overlap(me.min.x, me.max.x, s.min.x, s.max.x)))
			y = Sweep(y, me.min.y, me.max.y, solid.min.y, solid.max.y);
		if (y != motion.y)
			flags |= motion.y < 0 ? CollisionFlags.CollidedBelow : CollisionFlags.CollidedAbove;
		transform.position += new Vector3(0, y, 0);
		isGrounded = (flags & CollisionFlags.CollidedBelow) != 0;
		return flags;
	}
}

public class Rigidbody : Component { }

public class Renderer : Component
{
	public bool enabled = true;
	public Material material = new Material();
}

public class Material : Object
{
	readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
	public Texture2D mainTexture;

	public Material() { }

	public Material(Material source)
	{
		mainTexture = source.mainTexture;
		colors = new Dictionary<string, Color>(source.colors);
	}

	public bool HasProperty(string propertyName) => colors.ContainsKey(propertyName);
	public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
}

public class Texture2D : Object
{
	public int width, height;

	public Texture2D(int width, int height)
	{
		this.width = width;
		this.height = height;
	}
}

public class Light : Behaviour
{
	public Color color;
}

public class Animation : Behaviour
{
	public WrapMode wrapMode;
	// Stand-in only: the clip that it last cross-faded to.
	public string playing;

	public void CrossFade(string animation, float fadeLength) => playing = animation;
}

public class ParticleEmitter : Component
{
	public bool emit;
	// Stand-in only: how many times Emit was called.
	public int bursts;

	public void Emit() => bursts++;
}

public class Camera : Behaviour
{
	public int pixelWidth;
	public static Camera main => FindObjectOfType(typeof(Camera)) as Camera;
}

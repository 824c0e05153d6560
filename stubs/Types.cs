// Stand-in for the Unity engine: its value types, enums and attributes, with only the members that
// the scripts call.
using System;

namespace UnityEngine;

public struct Vector3
{
	public float x, y, z;

	public Vector3(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static Vector3 zero => new Vector3(0, 0, 0);
	public static Vector3 up => new Vector3(0, 1, 0);
	public static Vector3 right => new Vector3(1, 0, 0);
	public static Vector3 forward => new Vector3(0, 0, 1);
	public float sqrMagnitude => x * x + y * y + z * z;
	/// <summary>
	/// Only an exact zero vector gives zero here; Unity also returns zero for vectors shorter than
	/// a tiny threshold.
	/// </summary>
	public Vector3 normalized => sqrMagnitude > 0 ? this * (1 / MathF.Sqrt(sqrMagnitude)) : zero;

	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
	public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

public struct Vector2
{
	public float x, y;
}

public struct Quaternion
{
	public float x, y, z, w;

	public static Quaternion identity => new Quaternion { w = 1 };

	public static Quaternion AngleAxis(float angle, Vector3 axis)
	{
		float half = angle * MathF.PI / 360;
		Vector3 u = axis.normalized * MathF.Sin(half);
		return new Quaternion { x = u.x, y = u.y, z = u.z, w = MathF.Cos(half) };
	}

	public static Vector3 operator *(Quaternion q, Vector3 v)
	{
		Vector3 u = new Vector3(q.x, q.y, q.z);
		Vector3 t = Vector3.Cross(u, v) * 2;
		return v + t * q.w + Vector3.Cross(u, t);
	}
}

public struct Ray
{
	public Vector3 origin, direction;
}

public struct Bounds
{
	public Vector3 min, max;
}

public struct Rect
{
	public float xMin, yMin, width, height;
}

public struct Color
{
	public float r, g, b, a;
	public static Color red => new Color { r = 1, a = 1 };
}

/// <summary>
/// Holds only the keys the scripts use, with other numeric values than in Unity, which defines many
/// more keys.
/// </summary>
public enum KeyCode { None, Space, A, D, R, S, W }

public enum Space { World, Self }

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public enum WrapMode { Default, Loop }

[Flags]
public enum CollisionFlags { None = 0, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

public class HideInInspectorAttribute : Attribute { }

public class WaitForSeconds
{
	internal readonly float seconds;

	public WaitForSeconds(float seconds)
	{
		this.seconds = seconds;
	}
}

/*
 * Sums octaves of 2D gradient noise into a hybrid multifractal. The constructor fixes a weight per
 * octave and a shuffled, doubled permutation table, and no field changes after that. Each octave
 * samples at lacunarity times the previous frequency and is scaled by the running product of
 * earlier signals; the loop stops once that weight falls to 0.001 or below.
 */
using System;

/// <summary>
/// Musgrave's hybrid multifractal over 2D Perlin gradient noise. The same input always gives the
/// same value.
/// </summary>
public class FractalNoise
{
	private int[] permutation;
	private float[] exponents;
	private float lacunarity;
	private float octaves;
	
	public FractalNoise(float h, float lacunarity, float octaves)
	{
		this.lacunarity = lacunarity;
		this.octaves = octaves;
		
		// Each octave's weight falls with its frequency, set by h.
		exponents = new float[(int)octaves + 1];
		for (int i = 0; i < exponents.Length; i++)
		{
			// With lacunarity 2 and h 1 the weights are 1, 0.5, 0.25 and so on.
			exponents[i] = (float)Math.Pow(lacunarity, -i * h);
		}
		
		// A fixed shuffle, so every FractalNoise gives the same noise.
		permutation = new int[512];
		for (int i = 0; i < 256; i++)
		{
			permutation[i] = i;
		}
		uint seed = 1;
		for (int i = 255; i > 0; i--)
		{
			seed = seed * 1664525 + 1013904223;
			int j = (int)(seed % (uint)(i + 1));
			int swap = permutation[i];
			permutation[i] = permutation[j];
			permutation[j] = swap;
		}
		for (int i = 0; i < 256; i++)
		{
			// Doubling the table lets permutation[a + 1] and permutation[b + 1] reach index 511
			// without wrapping, since a and b are at most 255 + 255 = 510.
			permutation[256 + i] = permutation[i];
		}
	}
	
	public float HybridMultifractal(float x, float y, float offset)
	{
		float result = (Noise(x, y) + offset) * exponents[0];
		float weight = result;
		x *= lacunarity;
		y *= lacunarity;
		
		int i;
		for (i = 1; weight > 0.001f && i < (int)octaves; i++)
		{
			// Capping at 1 keeps one large earlier signal from amplifying every later octave.
			if (weight > 1f) weight = 1f;
			
			float signal = (Noise(x, y) + offset) * exponents[i];
			result += weight * signal;
			weight *= signal;
			x *= lacunarity;
			y *= lacunarity;
		}
		
		// The fraction of the last octave is added in part.
		float remainder = octaves - (int)octaves;
		if (remainder != 0f)
		{
			// After the loop, i is at most (int)octaves, which is the last index of exponents.
			result += remainder * Noise(x, y) * exponents[i];
		}
		return result;
	}
	
	private float Noise(float x, float y)
	{
		float floorX = (float)Math.Floor(x);
		float floorY = (float)Math.Floor(y);
		// Masking with 255 makes the lattice repeat every 256 units.
		int cellX = (int)floorX & 255;
		int cellY = (int)floorY & 255;
		x -= floorX;
		y -= floorY;
		
		float u = Fade(x);
		float v = Fade(y);
		int a = permutation[cellX] + cellY;
		int b = permutation[cellX + 1] + cellY;
		
		return Lerp(v, Lerp(u, Gradient(permutation[a], x, y), Gradient(permutation[b], x - 1, y)),
			Lerp(u, Gradient(permutation[a + 1], x, y - 1), Gradient(permutation[b + 1], x - 1, y - 1)));
	}
	
	private static float Fade(float t)
	{
		// 6t^5 - 15t^4 + 10t^3 maps 0 to 0, 0.5 to 0.5 and 1 to 1, with zero slope at both ends.
		return t * t * t * (t * (t * 6 - 15) + 10);
	}
	
	private static float Lerp(float t, float a, float b)
	{
		return a + t * (b - a);
	}
	
	private static float Gradient(int hash, float x, float y)
	{
		switch (hash & 3)
		{
			case 0: return x + y;
			case 1: return -x + y;
			case 2: return x - y;
			default: return -x - y;
		}
	}
}

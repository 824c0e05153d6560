using UnityEngine;

public class SmoothRandom
{
	private static FractalNoise s_Noise;
	
	//PURPOSE: returns a smoothly randomized Vector3
	//NOTES: speed is a multiplier for how rapidly the randomization changes
	//OTHER: to create a smoothly randomized float, use:
	//		GetVector3(speed).x;
	public static Vector3 GetVector3(float speed)
	{		
		// For example, speed 2 at 50 seconds gives a perlinTime of 1.
		float perlinTime = Time.time * .01f * speed;

		// All three axes share one time value. Only the second argument differs between them.
		Vector3 smoothRandom = new Vector3(Get().HybridMultifractal(perlinTime, 15.73f, 0.58f),Get().HybridMultifractal(perlinTime, 63.94f, 0.58f),Get().HybridMultifractal(perlinTime, 0.2f, 0.58f));
		return smoothRandom;
	}
	
	public static float Get(float speed)
	{
		float perlinTime = Time.time * .01f * speed;
		
		return Get().HybridMultifractal(perlinTime * .01f, 15.7f, 0.65f);
	}

	/// <summary>
	/// One FractalNoise is created on first use and shared by every caller.
	/// </summary>
	private static FractalNoise Get()
	{
		if (s_Noise == null)
		{
			s_Noise = new FractalNoise(1.27f, 2.04f , 8.36f);	
		}
		
		return s_Noise;
	}
}

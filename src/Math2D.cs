using UnityEngine;

public class Math2D {

	/// <summary>
	/// Maps value linearly from the range fromMin..fromMax to toMin..toMax, without clamping.
	/// </summary>
	public static float Map(float value, float fromMin, float fromMax, float toMin, float toMax)
	{
		return toMin + (value - fromMin) * (toMax - toMin) / (fromMax - fromMin);
	}

	public static float GetRange(float a, float b)
	{
		return Mathf.Abs(b - a);
	}
}

using UnityEngine;

/// <summary>
/// Distance helpers that avoid the square root: compare UT.Distance(a, b) with UT.Sqr(limit).
/// </summary>
public static class UT
{
	// Squared distance between a and b.
	public static float Distance(Vector3 a, Vector3 b)
	{
		float x = a.x - b.x, y = a.y - b.y, z = a.z - b.z;
		return x * x + y * y + z * z;
	}

	public static float Sqr(float x)
	{
		return x * x;
	}
}

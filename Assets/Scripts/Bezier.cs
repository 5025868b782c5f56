using UnityEngine;

[System.Serializable]
public class Bezier
{
	/// <summary>
	/// The cubic curve over pts[0..3] at t (0..1).
	/// </summary>
	public Vector3 GetPoint (Vector3[] pts, float t)
	{
		float u = 1f - t;
		return u * u * u * pts[0] + 3f * u * u * t * pts[1] + 3f * u * t * t * pts[2] + t * t * t * pts[3];
	}

	/// <summary>
	/// The quadratic curve from a to c with control point b.
	/// </summary>
	public static Vector3 q_GetPoint (Vector3 a, Vector3 b, Vector3 c, float t)
	{
		float u = 1f - t;
		return u * u * a + 2f * u * t * b + t * t * c;
	}

	/// <summary>
	/// Looks along the quadratic curve's tangent at t; a zero tangent looks along a to c.
	/// </summary>
	public static Quaternion q_getOrientation3D (Vector3 a, Vector3 b, Vector3 c, float t, Vector3 up)
	{
		Vector3 tangent = 2f * (1f - t) * (b - a) + 2f * t * (c - b);
		if (tangent.sqrMagnitude < 1e-8f) tangent = c - a;
		if (tangent.sqrMagnitude < 1e-8f) return Quaternion.identity;
		return Quaternion.LookRotation(tangent, up);
	}
}

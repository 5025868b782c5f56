using UnityEngine;

[System.Serializable]
public class Bezier
{
	public Vector3 GetPoint (Vector3[] pts, float t) { return Vector3.zero; }
	public static Vector3 q_GetPoint (Vector3 a, Vector3 b, Vector3 c, float t) { return Vector3.zero; }
	public static Quaternion q_getOrientation3D (Vector3 a, Vector3 b, Vector3 c, float t, Vector3 up) { return Quaternion.identity; }
}

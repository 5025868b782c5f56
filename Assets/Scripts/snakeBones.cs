using UnityEngine;
using System.Collections;

/// <summary>
/// The three bones a body segment's mesh bends on.
/// </summary>
public class snakeBones : MonoBehaviour
{
	public Transform front;
	public Transform center;
	public Transform back;

	/// <summary>
	/// Finds the bones by name among the children, where not linked already.
	/// </summary>
	public void initialize ()
	{
		foreach (Transform t in GetComponentsInChildren<Transform>(true))
		{
			if (front == null && t.name == "front") front = t;
			if (center == null && t.name == "center") center = t;
			if (back == null && t.name == "back") back = t;
		}
	}
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The grid the snake moves on: cells of gridSize, and which of them are taken.
/// </summary>
public class positionMap : MonoBehaviour
{
	public static positionMap Instance;
	public float gridSize = 1f;
	private HashSet<Vector3> blocked = new HashSet<Vector3>();

	void Awake ()
	{
		Instance = this;
	}

	void OnDestroy ()
	{
		Instance = null;
	}

	public Vector3 quantisize (Vector3 position)
	{
		// Adding 0 turns -0 into 0, so equal cells hash alike.
		return new Vector3(Mathf.Round(position.x / gridSize) * gridSize + 0f, Mathf.Round(position.y / gridSize) * gridSize + 0f, Mathf.Round(position.z / gridSize) * gridSize + 0f);
	}

	public void blockPosition (Vector3 position)
	{
		blocked.Add(quantisize(position));
	}

	public void freePosition (Vector3 position)
	{
		blocked.Remove(quantisize(position));
	}

	public bool isFreePosition (Vector3 position)
	{
		return !blocked.Contains(quantisize(position));
	}
}

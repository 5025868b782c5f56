using UnityEngine;
using System.Collections;

public class positionMap : MonoBehaviour
{
	public static positionMap Instance;

	public Vector3 quantisize (Vector3 position) { return position; }
	public void blockPosition (Vector3 position) { }
	public void freePosition (Vector3 position) { }
	public bool isFreePosition (Vector3 position) { return true; }
}

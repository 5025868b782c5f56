/*
 * Holds the head prefab of the last unlocked character brought into focus.
 */
using UnityEngine;
using System.Collections;

public class preGameManager : MonoBehaviour
{
	public static GameObject selectedObject;
}

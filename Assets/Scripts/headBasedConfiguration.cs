/*
 * A head's body segment prefabs, cycled through one segment at a time.
 */
using UnityEngine;
using System.Collections;

public class headBasedConfiguration : MonoBehaviour
{
	public GameObject[] bodyParts;
}

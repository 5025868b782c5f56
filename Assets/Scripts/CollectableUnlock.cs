/*
 * Holds an Inspector-assigned collectable list and hands out that same array.
 */
using UnityEngine;

public class CollectableUnlock : MonoBehaviour {

	public CollectableConf[] collectables; 

	public CollectableConf[] getCollectables(){
		return collectables;
	}
}

using UnityEngine;
using System.Collections;

public class swipeToPlay : MonoBehaviour
{
	public void swipeOccured () { }
}

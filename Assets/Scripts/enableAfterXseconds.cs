/*
 * Activates go once, timeToActivation seconds after Start, counted in scaled game time; go must be
 * assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enableAfterXseconds : MonoBehaviour {
    public float timeToActivation;
    public GameObject go;
	// Use this for initialization
	void Start () {
        StartCoroutine(delayed());
	}

    IEnumerator delayed()
    {
        yield return new WaitForSeconds(timeToActivation);
        go.SetActive(true);
    }
}

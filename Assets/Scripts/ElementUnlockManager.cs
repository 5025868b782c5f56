using UnityEngine;

/// <summary>
/// Fields only, with no behaviour of its own.
/// </summary>
public class ElementUnlockManager : MonoBehaviour {
    public bool isUnlocked;
    public string key;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

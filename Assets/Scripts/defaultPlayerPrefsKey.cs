using UnityEngine;

public class defaultPlayerPrefsKey : MonoBehaviour {
	public string key;
	public string value;

	// Use this for initialization
	void Start () {
		// Writes only when the key is absent, so an existing value is never overwritten. This uses
		// plain PlayerPrefs.
		if (!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetString(key, value);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

using UnityEngine;
using UnityEngine.UI;

public class copyText : MonoBehaviour {

	public Text sourceText;		// Source up+ text
	Text targetText;			// Text which should show the same text

	// Use this for initialization
	void Start () {
		// The target Text must be on this GameObject.
		targetText = this.gameObject.GetComponent<Text>();
	}

	// Update is called once per frame
	void Update () {
		// Mirrored every frame, so source changes appear without any event.
		if (sourceText != null && targetText != null) {
			targetText.text = sourceText.text;
		}
	}
}

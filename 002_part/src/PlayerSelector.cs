using UnityEngine;
using System.Collections;

public class PlayerSelector : MonoBehaviour
{
	public SnakePurchaseItem[] items;

	public float setOffset (float x) { return x; }
	public float setOffset_dirChange (float x) { return x; }
	public bool isSelectionStable () { return false; }
	public bool getLotUnlockable () { return false; }
	public bool unlockActualPlayer (bool save) { return false; }
	public void unlockPlayerByName (string name) { }
	public string getSelectedSnakeName () { return ""; }
	public void onNewObjectInFocus () { }
	public void startLotterie () { }
}

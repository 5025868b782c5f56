/*
 * A carousel character: its name, which unlocks are stored by, and purchase data.
 */
using UnityEngine;

[System.Serializable]
public class SnakePurchaseItem
{
	public string SnakeName;
	public bool isBuyable;
	public string purchaseKeyApple;
	public string purchaseKeyAndroid;
	public string purchaseKeyWindows;
}

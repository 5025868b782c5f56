using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The characters of the carousel, one position each, and which of them are unlocked. In the
/// mini-game it spawns the unlocked ones instead.
/// </summary>
public class PlayerSelector : MonoBehaviour
{
	public SnakePurchaseItem[] items;
	// Each character's head prefab (with headBasedConfiguration), in the order of items.
	public GameObject[] heads;

	public Transform carousel;
	public float distance = 3f;

	public massSwipe ms;
	public lotterieManager lm;
	public SnakePurchaser purchaser;

	public Text snakeName;
	public Text snakeState;
	public string lockedString = "locked";
	public string unlockedString = "unlocked";

	// Body segments each character gets in the mini-game.
	public int miniGameBodyLength = 3;

	string unlocked;
	int focus = -1;
	float offset;
	float oldOffset;

	void Start ()
	{
		unlocked = SecurePlayerPrefs.GetString("unlockedPlayers", true);
		if (!isUnlocked(0))
		{
			unlockPlayerByName(items[0].SnakeName);
		}

		if (MiniGameController.instance != null)
		{
			spawnInMiniGame(MiniGameController.instance);
			return;
		}

		for (int i = 0; i < heads.Length; i++)
		{
			GameObject h = Instantiate(heads[i], carousel);
			h.transform.localPosition = new Vector3(-i * distance, 0, 0);
		}
		setOffset(0);

		if (purchaser != null)
		{
			purchaser.InitializePurchasing(items);
		}
	}

	public float setOffset (float x)
	{
		x = Mathf.Clamp(x, 0, items.Length - 1);
		place(x);
		return x;
	}

	/// <summary>
	/// The lottery spin goes round: past either end it comes in from the other.
	/// </summary>
	public float setOffset_dirChange (float x)
	{
		if (x < -0.5f) x += items.Length;
		if (x >= items.Length - 0.5f) x -= items.Length;
		place(x);
		return x;
	}

	void place (float x)
	{
		oldOffset = offset;
		offset = x;
		// The carousel follows the finger: a drag to the left brings the previous character in.
		carousel.localPosition = new Vector3(x * distance, 0, 0);
		int nearest = (Mathf.RoundToInt(x) + items.Length) % items.Length;
		if (nearest != focus)
		{
			focus = nearest;
			onNewObjectInFocus();
		}
	}

	public bool isSelectionStable ()
	{
		return Mathf.Abs(offset - oldOffset) < 0.001f && Mathf.Abs(offset - Mathf.RoundToInt(offset)) < 0.01f;
	}

	public bool getLotUnlockable ()
	{
		return !items[focus].isBuyable;
	}

	public bool unlockActualPlayer (bool save)
	{
		if (isUnlocked(focus))
		{
			return false;
		}
		unlocked += items[focus].SnakeName + ";";
		if (save)
		{
			saveUnlocks();
		}
		onNewObjectInFocus();
		return true;
	}

	public void unlockPlayerByName (string name)
	{
		if (!isUnlocked(name))
		{
			unlocked += name + ";";
			saveUnlocks();
		}
	}

	void saveUnlocks ()
	{
		SecurePlayerPrefs.SetString("unlockedPlayers", unlocked, true);
		SecurePlayerPrefs.SetInt("snakeCount", unlocked.Split(';').Length - 1, true);
	}

	bool isUnlocked (int i)
	{
		return isUnlocked(items[i].SnakeName);
	}

	bool isUnlocked (string name)
	{
		return System.Array.IndexOf(unlocked.Split(';'), name) >= 0;
	}

	public string getSelectedSnakeName ()
	{
		return items[focus].SnakeName;
	}

	public void onNewObjectInFocus ()
	{
		if (lm != null)
		{
			lm.changedTarget();
		}
		snakeName.text = items[focus].SnakeName;
		if (isUnlocked(focus))
		{
			snakeState.text = unlockedString;
			preGameManager.selectedObject = heads[focus];
		}
		else if (items[focus].isBuyable && purchaser != null)
		{
			snakeState.text = lockedString + " " + purchaser.getPriceString(items[focus].SnakeName);
		}
		else
		{
			snakeState.text = lockedString;
		}
	}

	public void startLotterie ()
	{
		ms.randomSwipe();
		challenge_lotterie.Static_addChVal(1);
	}

	/// <summary>
	/// Each unlocked character stands on the next spawn point with its body behind it.
	/// </summary>
	void spawnInMiniGame (MiniGameController mgc)
	{
		int n = 0;
		for (int i = 0; i < items.Length; i++)
		{
			if (!isUnlocked(i))
			{
				continue;
			}
			GameObject start = mgc.getSpawnPoint(n++);
			GameObject head = Instantiate(heads[i], start.transform.position, start.transform.rotation);
			int headIndex = mgc.addSpawnedHead(head, start);
			GameObject[] parts = heads[i].GetComponent<headBasedConfiguration>().bodyParts;
			for (int b = 1; b <= miniGameBodyLength; b++)
			{
				mgc.spawnBody(parts[(b - 1) % parts.Length], start, b, headIndex);
			}
		}
		mgc.setAllSpawned();
	}
}

/*
 * Holds the random ability draw's outcome and shows or hides the info object.
 */
using UnityEngine;
using System.Collections;

public class xpLevelAbilityButtonManager : MonoBehaviour
{
	public bool __randomAbilityUnlockSuccessfull;

	public GameObject info;

	public void enableInfo (bool show)
	{
		if (info != null)
		{
			info.SetActive(show);
		}
	}
}

using UnityEngine;
using System.Collections;

public class xpLevelAbilityButtonManager : MonoBehaviour
{
	public bool __randomAbilityUnlockSuccessfull;

	public void enableInfo (bool show) { }
}

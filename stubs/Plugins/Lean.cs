// Stand-in for the Lean Localization plug-in (namespace Lean): keeps the language that is set.
using UnityEngine;

namespace Lean
{
	public class LeanLocalization : MonoBehaviour
	{
		public string CurrentLanguage;
		public static LeanLocalization Instance;

		void Awake () { Instance = this; }

		public void SetLanguage (string newLanguage) { CurrentLanguage = newLanguage; }
	}
}

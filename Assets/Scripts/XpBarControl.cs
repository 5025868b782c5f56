/*
 * Animates an XP bar built from two sliders. The background slider shows the current fill, and the
 * foreground slider trails behind it and catches up once filling ends. setXpBarValues stores the
 * start and target percent and level in shared fields and draws them. startXpBarFilling then runs
 * a coroutine that raises the fill in small steps; each time the fill reaches 1 it wraps to zero
 * and adds a level, and at the end the foreground sweeps up to the final fill. updateUI copies
 * those fields into the sliders and the level text.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// control XP bar visual effects
/// </summary>
public class XpBarControl : MonoBehaviour
{
	public UnityEngine.UI.Slider backgroundSlider;
	public UnityEngine.UI.Slider foregroundSlider;
	private float _startPercent;
	private float _actPercent;
	private float _stopPercent;
	private float _foregroundPercent;

	private int _startLevel;
	private int _actLevel;
	private int _stopLevel;
	public UnityEngine.UI.Text levelText;


	public Animator xpBarAnimator;

	public AudioSource soundOnXP;

	public bool test;

	[Range(0.05f, 2.0f)]
	public float fillSpeed=1f;

	[Range(0.05f, 10.0f)]
	public float clearSpeed=1f;

	public bool isFilling;

	public float startDelay = 1f;

	public float betweenDelay = 0.2f;

	public float clearDelay = 1f;

	public void setXpBarValues(float startPercentage, float stopPercentage, int startLevel, int stopLevel, bool instant = false)
	{
		// A target of 1 or more would make the finished fill hit the wrap check in doFilling,
		// adding one level past stopLevel, so it is held just below 1.
		if (stopPercentage>= 1f) {
			stopPercentage = 0.9999f;
		}
		_startPercent = startPercentage;
		_stopPercent = stopPercentage;
		_actPercent = startPercentage;

		_startLevel = startLevel;
		_stopLevel = stopLevel;
		_actLevel = startLevel;

		_foregroundPercent = startPercentage;

		levelText.text = startLevel.ToString ();

		// Instant mode jumps straight to the target. Gaining a level empties the foreground,
		// because the bar has wrapped.
		if (instant) {
			_actPercent = stopPercentage;
			_actLevel = stopLevel;
			if (stopLevel > startLevel) {
				_foregroundPercent =0;
			}
		}

		updateUI ();
	}

	public void startXpBarFilling()
	{
		StartCoroutine (doFilling ());
	}
	IEnumerator doFilling()
	{
		bool done = false;
		isFilling = true;
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(startDelay));

		do{
			yield return null;
			// Each pass adds fillSpeed/100, so with fillSpeed 1 a full bar takes about 100 steps.
			// Filling continues while either the percent or the level is short of its target.
			if (_actPercent < _stopPercent || _actLevel < _stopLevel)
			{
				_actPercent = _actPercent + fillSpeed/100f;
				soundOnXP.enabled = true;
				yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.01f));
				updateUI ();
			}
			// With the test values (0.66 to 0.33, level 1 to 2), the fill runs from 0.66 to 1,
			// wraps to 0 at level 2, and only then stops at 0.33.
			if (_actPercent >= _stopPercent && _actLevel >= _stopLevel) {
				_actPercent = _stopPercent;
				_actLevel = _stopLevel;
				done= true;
				updateUI ();
			}
			// Reaching 1 triggers the level-up animation, mutes the sound for betweenDelay, and
			// restarts both bars from zero.
			if (_actPercent >= 1f) {
				updateUI();
				_actLevel++;
				if (xpBarAnimator != null)
				{
					xpBarAnimator.SetTrigger("levelup");
				}
				soundOnXP.enabled = false;
				yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(betweenDelay));
				_foregroundPercent =0;
				_actPercent = 0;
				updateUI();
			}
		} while(!done);
		soundOnXP.enabled = false;
		_actPercent = _stopPercent;
		_actLevel = _stopLevel;
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(clearDelay));
		do {
			_foregroundPercent =_foregroundPercent+ clearSpeed/100f;
			yield return null;
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.01f));
			updateUI ();
		} while ( _foregroundPercent < _actPercent);
		_foregroundPercent = _actPercent;
		updateUI ();
		isFilling = false;
	}




	private void updateUI()
	{
		float temp = _foregroundPercent;
		if (temp > 1)
			temp = 1f;
		foregroundSlider.value = temp;
		temp = _actPercent;
		if (temp > 1)
			temp = 1f;
		backgroundSlider.value = temp;
		levelText.text = _actLevel.ToString ();
	}

	void Update()
	{
		// The flag is cleared at once, so ticking it in the inspector runs exactly one demo fill.
		if (test) {
			test = false;
			setXpBarValues(0.66f, 0.33f, 1, 2);
			startXpBarFilling();
		}
	}
}

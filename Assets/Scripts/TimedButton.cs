/*
 * Enables a button only after a target time has passed, and shows the remaining time as hh:mm:ss
 * while it is locked. The target is stored in SecurePlayerPrefs as a DateTime.ToBinary string.
 * loadTimers computes the remaining span once; a coroutine then counts it down by one second of
 * real time, without rereading the stored value. setNewTargetTime stores a new target and reloads.
 * When Gameovermanager reports game over, a pair of objects is switched on or off depending on
 * whether the button is available.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TimedButton : MonoBehaviour {

	public string __restTimeFormatted;
	public Button timedButton;
	public Text timeUntilButtonActivation;
	public bool __buttonEnabled;
	
	
	bool isInitialized;
	public GameObject activateIfAvailable;
	public GameObject deactivateIfAvailable;

	private System.DateTime currentDate;
	private System.DateTime targetDate;
	private System.TimeSpan restTime;

	bool oldGameover;

	string timeKey = "timeLastButtonReset";

	// Use this for initialization
	void Start () {

		loadTimers ();

	}

	public void loadTimers()
	{	
		
		// Stops the previous countdown so that a reload does not leave an older countdown
		// subtracting seconds too.
		StopAllCoroutines ();

		currentDate = System.DateTime.Now;
		
		if (SecurePlayerPrefs.HasKey(timeKey))
		{
			long tempDate = System.Convert.ToInt64(SecurePlayerPrefs.GetString(timeKey, true));
			targetDate = System.DateTime.FromBinary (tempDate); 
			restTime = targetDate.Subtract (currentDate);

			__buttonEnabled = restTime.TotalSeconds < 0d;
		}
		else
		{
			restTime = System.TimeSpan.Zero;
			// With no stored key, a target two hours in the past is saved, so the first run starts
			// unlocked; the reload inside setNewTargetTime then takes the HasKey branch.
			setNewTargetTime (-2f);
			__buttonEnabled = true;			
		}
		
		updateUI ();
		
		StartCoroutine(restTimeTic());
	}

	IEnumerator restTimeTic()
	{
		while (true) {
			// Waits on realtimeSinceStartup, so the countdown keeps its pace when Time.timeScale
			// is changed.
			float pauseEndTime = Time.realtimeSinceStartup + 1f;
			while (Time.realtimeSinceStartup <= pauseEndTime) {
				yield return null;
			}
			restTime = restTime.Subtract (System.TimeSpan.FromSeconds (1));
			if (restTime.TotalSeconds < 0d) {
				__buttonEnabled = true;
			}
			updateUI ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Gameovermanager.instance != null)
		{
			if (Gameovermanager.instance._isGameover == true)
			{
				// oldGameover is only ever set to true, so the activation swap runs at most once
				// for this component.
				if (oldGameover != Gameovermanager.instance._isGameover)
				{
					testForObjectActivation();
					oldGameover = true;
				}
			}
		}
	}
	
	private void testForObjectActivation()
	{
		if (__buttonEnabled)
		{
			if (activateIfAvailable != null)
			{
				activateIfAvailable.SetActive(true);
			}
			
			if (deactivateIfAvailable != null)
			{
				deactivateIfAvailable.SetActive(false);
			}
		}
		else
		{
			if (activateIfAvailable != null)
			{
				activateIfAvailable.SetActive(false);
			}
			
			if (deactivateIfAvailable != null)
			{
				deactivateIfAvailable.SetActive(true);
			}
		}
		updateUI ();
	}
	
	private void updateUI()
	{
		if (__buttonEnabled)
		{
			if (timedButton != null)
			{
				timedButton.interactable = true;
			}
			
			if (timeUntilButtonActivation !=null)
			{
				timeUntilButtonActivation.text = string.Empty;
			}
		}
		else
		{
			if (timedButton != null)
			{
				timedButton.interactable = false;
			}
			
			if (timeUntilButtonActivation !=null)
			{
				timeUntilButtonActivation.text = formatTimespan(restTime);
			}
		}
		__restTimeFormatted = formatTimespan (restTime);
	}

	public void setNewTargetTime(float hoursFromNow)
	{
		Debug.Log ("New Target Time: " + hoursFromNow + "h");
		System.DateTime tempDate = System.DateTime.Now.AddHours(hoursFromNow);

		SecurePlayerPrefs.SetString(timeKey, tempDate.ToBinary().ToString(), true);
		
		loadTimers ();
	}
	
	string formatTimespan(System.TimeSpan ts) {
		// Whole days are dropped from the display: a remaining 1 day, 2 hours and 5 minutes shows
		// as 02:05:00.
		return string.Format ("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);;
	}
}

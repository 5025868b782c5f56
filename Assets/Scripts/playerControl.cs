/*
 * Turns arrow keys into a grid direction. It acts only on frames where some key goes down while
 * the left mouse button is not held. The direction goes through controlManager when one is
 * assigned, and straight to stp and mH otherwise. Start presets forward, (0,1).
 */
using UnityEngine;

public class playerControl : MonoBehaviour
{
	public int targetXDirection;
	public int targetZDirection;
	public moveHead mH;
	public swipeToPlay stp;

	public controlManager _controlManager;

	// Use this for initialization
	void Start ()
	{
		targetZDirection = 1;
		targetXDirection = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Any key press triggers a send, so a non-arrow key re-sends the previous direction.
		if (Input.anyKeyDown && !Input.GetMouseButton(0))
		{
			// Held arrows are checked left, right, up, down, and later ones override, so Left plus
			// Down gives (0,-1).
			if(Input.GetKey(KeyCode.LeftArrow))
			{
				targetXDirection=-1;
				targetZDirection=0;
			}
			if(Input.GetKey(KeyCode.RightArrow))
			{
				targetXDirection = 1;
				targetZDirection = 0;
			}
			if(Input.GetKey(KeyCode.UpArrow))
			{
				targetXDirection = 0;
				targetZDirection = 1;
			}
			if(Input.GetKey(KeyCode.DownArrow))
			{
				targetXDirection = 0;
				targetZDirection = -1;
			}



			if(_controlManager == null)
			{
				stp.swipeOccured();
				mH.setTargetDirection(targetXDirection, targetZDirection);

			}else
			{
				_controlManager.updateControl_PlayerControl(targetXDirection, targetZDirection);
			}
		}

	}
}

/*
 * Reads three TouchButtonFields. A rising edge on left or right sends a relative turn to
 * controlManager.updateControl_LeftRightControl, and a rising edge on middle calls startGame.
 * goLeft keeps the side of the last turn.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class leftRightControl : MonoBehaviour
{
	public TouchButtonField left;
	public TouchButtonField right;
	public TouchButtonField middle;

	private bool left_pressed;
	private bool left_pressed_old;

	private bool right_pressed;
	private bool right_pressed_old;

	private bool middle_pressed;
	private bool middle_pressed_old;

	public controlManager _controlManager;
	public bool goLeft;

	void Update ()
	{
		getButtonStates();
	}


	void getButtonStates()
	{
		left_pressed = left.pressed;
		// Holding a button sends once; the next press needs a release first.
		if(left_pressed == true && left_pressed_old == false)
		{
			goLeft = true;

			updateControlManager();
		}		
		left_pressed_old = left_pressed;

		right_pressed = right.pressed;
		if(right_pressed == true && right_pressed_old == false)
		{
			goLeft = false;

			updateControlManager();
		}
		right_pressed_old = right_pressed;

		middle_pressed = middle.pressed;
		if(middle_pressed == true && middle_pressed_old == false)
		{
			if(_controlManager != null)
			{
				_controlManager.startGame();
			}
		}
		middle_pressed_old = middle_pressed;
	}


	void updateControlManager()
	{
		if(_controlManager != null)
		{
			_controlManager.updateControl_LeftRightControl(goLeft);
		}
	}
}

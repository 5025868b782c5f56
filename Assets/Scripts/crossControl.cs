/*
 * Maps four TouchButtonField buttons to the four grid directions. On each Update it reads every
 * button's pressed flag. On the frame a flag turns from false to true, it sets targetXDirection
 * and targetZDirection and reports them to controlManager. Buttons are checked in the order up,
 * down, left, right; if several rise in the same frame, each is reported and the last leaves its
 * values in the fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class crossControl : MonoBehaviour
{
	public TouchButtonField up;
	public TouchButtonField down;
	public TouchButtonField left;
	public TouchButtonField right;

	private bool up_pressed;
	private bool up_pressed_old;

	private bool down_pressed;
	private bool down_pressed_old;

	private bool left_pressed;
	private bool left_pressed_old;

	private bool right_pressed;
	private bool right_pressed_old;

	public controlManager _controlManager;
	public int targetXDirection;
	public int targetZDirection;

	void Update ()
	{
		getButtonStates();
	}


	void getButtonStates()
	{
		//von mir aus gesehen nach vorn
		up_pressed = up.pressed;
		// Only the rising edge sends, so holding a button reports once.
		if(up_pressed == true && up_pressed_old == false)
		{
			targetXDirection = 0;
			targetZDirection = 1;

			updateControlManager();
		}
		up_pressed_old = up_pressed;


		//von mir aus gesehen nach hinten
		down_pressed = down.pressed;
		if(down_pressed == true && down_pressed_old == false)
		{
			targetXDirection = 0;
			targetZDirection = -1;

			updateControlManager();
		}
		down_pressed_old = down_pressed;

		//von mir aus gesehen nach links
		left_pressed = left.pressed;
		if(left_pressed == true && left_pressed_old == false)
		{
			targetXDirection = -1;
			targetZDirection = 0;

			updateControlManager();
		}
		left_pressed_old = left_pressed;

		//von mir aus gesehen nach rechts
		right_pressed = right.pressed;
		if(right_pressed == true && right_pressed_old == false)
		{
			targetXDirection = 1;
			targetZDirection = 0;

			updateControlManager();
		}
		right_pressed_old = right_pressed;
	}


	void updateControlManager()
	{
		// Without a manager, presses are only stored in the fields.
		if(_controlManager != null)
		{
			_controlManager.updateControl_CrossControl(targetXDirection,targetZDirection);
		}
	}
}

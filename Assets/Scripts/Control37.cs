/*
 * Turns three touch fields into commands, acting only on the frame a field goes from released to
 * pressed, so holding a field fires once. three and seven set gothree to true or false and forward
 * it to the control manager; middle starts the game.
 */
using UnityEngine;

public class Control37 : MonoBehaviour
{
    
	public TouchButtonField three;
	public TouchButtonField seven;
	public TouchButtonField middle;
    
	private bool three_pressed;
	private bool three_pressed_old;

	private bool seven_pressed;
	private bool seven_pressed_old;

	private bool middle_pressed;
	private bool middle_pressed_old;
    
	public controlManager _controlManager;
    public bool gothree; // false == goseven, true== gothree

    void updateControlManager() {
        if(_controlManager != null)
        {
            _controlManager.updateControl_threesevenControl(gothree);
        }
    }
	
	// Update is called once per frame
	void Update () {
		getButtonStates ();
	}

	void getButtonStates(){

		// upper button
		three_pressed = three.pressed;
		if (three_pressed && !three_pressed_old) {
            gothree = true;
            updateControlManager();
		}
		three_pressed_old = three_pressed;
        
		seven_pressed = seven.pressed;
        
		// left_button
		if (seven_pressed && !seven_pressed_old) {
            // Seven is handled after three, so if both are first pressed in the same frame gothree
            // ends false.
            gothree = false;
            updateControlManager();
		}
		seven_pressed_old = seven_pressed;

		// middle_button
		middle_pressed = middle.pressed;
		if (middle_pressed && !middle_pressed_old) {
			if (_controlManager != null) {
				
				_controlManager.startGame ();
			}
		}
		middle_pressed_old = middle_pressed;
	}
}

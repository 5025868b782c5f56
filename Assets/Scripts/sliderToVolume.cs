using UnityEngine;
using UnityEngine.UI;

public class sliderToVolume : MonoBehaviour {

	public Slider volumeSlider;


	//Changes the global volume - controlled by slider in the options menu
	public void setVolume(float value)
	{
		// Scales the value for AudioListener.volume, e.g. 50 on a slider with maxValue 100 gives
		// 0.5.
		AudioListener.volume = value/(volumeSlider.maxValue);
	}



}

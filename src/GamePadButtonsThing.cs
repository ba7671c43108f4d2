/*
 * Hides its object on the first gamepad input after a delay. The delay is zero once
 * seenButtonControls is stored, and otherwise two seconds from when the object was enabled.
 */
using UnityEngine;

public class GamePadButtonsThing : MonoBehaviour {

	float dismissTime;

	void OnEnable () { 
		if(PlayerPrefs.HasKey ("seenButtonControls")){
			dismissTime = Time.time;
		}else{
			dismissTime = Time.time + 2;
		}
	}

	// Update is called once per frame
	void Update () {
		if(InControl.InputManager.ActiveDevice.AnyButton.WasPressed || 
		   InControl.InputManager.ActiveDevice.LeftStick.WasPressed || 
		   InControl.InputManager.ActiveDevice.RightStick.WasPressed ||
		   InControl.InputManager.ActiveDevice.DPad.WasPressed){
			if(Time.time > dismissTime){
				gameObject.SetActive(false);
			}
		}
	}
}

/*
 * Uses InControl to wait for the first gamepad input, then shows gamePadButtonsObj and removes
 * itself. If seenButtonControls is already stored, it removes itself without showing anything.
 */
using UnityEngine;

public class GamePadButtonsScreen : MonoBehaviour { 

	public GameObject gamePadButtonsObj;

	void Update () {
		if(PlayerPrefs.HasKey ("seenButtonControls")){
			Destroy(gameObject);
			return;
		}

		if(InControl.InputManager.ActiveDevice.AnyButton.WasPressed || 
		   InControl.InputManager.ActiveDevice.LeftStick.WasPressed || 
		   InControl.InputManager.ActiveDevice.RightStick.WasPressed ||
		   InControl.InputManager.ActiveDevice.DPad.WasPressed){
			gamePadButtonsObj.SetActive(true);
			Destroy(gameObject);
		}
	}

}

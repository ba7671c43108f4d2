/*
 * Keeps the settings buttons in step with saved flags, and each on/off pair has one button
 * visible. The toggle methods write GameData flags, where 1 means sound off or low quality, and
 * swap the pair. Open rebuilds every pair from the stored values and the game service connection.
 */
using UnityEngine;

public class SettingsMenuController : MonoBehaviour {

	public GameObject soundOnButton;
	public GameObject soundOffButton;
	public GameObject graphicsHighButton;
	public GameObject graphicsLowButton;
	public GameObject signOutButton;

	public void turnOffSound() {
		// Setting AudioListener.volume to 0 mutes all audio at once; soundOff records that choice.
		AudioListener.volume = 0;
		GameData.soundOff = 1;
		soundOnButton.SetActive(false);
		soundOffButton.SetActive(true);
	}

	public void turnOnSound() {
		AudioListener.volume = 1;
		GameData.soundOff = 0;
		soundOnButton.SetActive(true);
		soundOffButton.SetActive(false);
	}

	public void SetQualityMode(bool low) {
		GameData.lowQualityMode = low ? 1 : 0;
		if(low) {
			graphicsLowButton.SetActive(true);
			graphicsHighButton.SetActive(false);
		} else {
			graphicsLowButton.SetActive(false);
			graphicsHighButton.SetActive(true);
		}
	}

	public void SignOut() {
		// This only disconnects and hides the button; Open shows it again whenever IsConnected
		// reports true.
		GameServiceManager.Instance.Disconnect();
		signOutButton.SetActive(false);
	}

	public void Open() {
		if (GameData.soundOff == 1) {
			soundOnButton.SetActive(false);
			soundOffButton.SetActive(true);
		} else {
			soundOnButton.SetActive(true);
			soundOffButton.SetActive(false);
		}
		if (GameData.lowQualityMode == 1) {
			graphicsLowButton.SetActive(true);
			graphicsHighButton.SetActive(false);
		} else {
			graphicsLowButton.SetActive(false);
			graphicsHighButton.SetActive(true);
		}
		// The sign-out button is shown only while the game service reports a connection.
		if(GameServiceManager.Instance.IsConnected()) {
			signOutButton.SetActive(true);
		} else {
			signOutButton.SetActive(false);
		}
	}
}

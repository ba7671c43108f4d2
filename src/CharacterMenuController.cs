using UnityEngine;

public class CharacterMenuController : MonoBehaviour {
	public GameController gc;
	public ScrollBox3D scrollBox;
	
	public static bool scrollMakeSound = false;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void Open() {//called when character tab is opened
		scrollBox.ResetScrollPos();
		GameData.newCharacterAvailable = 0;
	}
	
	public void Dismiss() { //called when character tab is closed
	}
	
	public void PlayPressed() {
		// Reselecting the current character opens the play menu without reloading the level.
		if (GameData.curCharacter == (int) MenuCharacter.selectedInMenu) {
			gc.OpenPlayMenu(false);
		}
		else {
			GameData.curCharacter = (int) MenuCharacter.selectedInMenu;
			// A different character means the Play scene is reloaded before the play menu is
			// opened.
			Application.LoadLevel("Play");
			gc.OpenPlayMenu(true);
		}
	}
}

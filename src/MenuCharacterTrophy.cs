/*
 * Shows the detail panel for a character unlocked through trophies while its menu item is
 * selected. OnSelected puts the shared panel in place of the hideUIItems, records the character in
 * MenuCharacter.selectedInMenu, and shows either the play button or trophy progress. OnDeselected
 * clears the guard and hides the trophy again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuCharacterTrophy : MonoBehaviour {

	public CharacterType type;
	public string name;
	public GameObject trophyItemUI;
	public GameObject[] hideUIItems;
	public Text priceObj;
	public Text nameObj;
	public GameObject trophy;
	public GameObject playButton;
	
	private bool isSelected = false;
	
	// Use this for initialization
	void Start () {

	}

	void OnSelected() {
		// Repeated OnSelected calls with no OnDeselected in between do nothing.
		if (isSelected) return;
		isSelected = true;
		MenuCharacter.selectedInMenu = type;
		nameObj.text = name;
		trophyItemUI.SetActive(true);
		foreach(GameObject item in hideUIItems) {
			item.SetActive(false);
		}
		trophy.SetActive (true);

		int trophies = GameData.GetCharacterTrophiesCollected(type);
		if(GameData.IsCharacterUnlocked(type)) {
			playButton.SetActive(true);
			priceObj.gameObject.SetActive(false);
		} else {
			playButton.SetActive(false);
			priceObj.gameObject.SetActive(true);
			// With 3 trophies collected and 10 needed, the price text reads "3 / 10".
			priceObj.text = "" + trophies + " / " + GameData.GetCharacterTrophiesNeeded(type);
		}
		// The shared flag is false until the first selection after it is reset, so that selection
		// is silent and each later one plays the flick.
		if(CharacterMenuController.scrollMakeSound) SoundsManager.PlaySound(SoundType.FLICK, 0.5f);
		CharacterMenuController.scrollMakeSound = true;//ignore first one for any characters picked up on the scroll bar

	}
	
	void OnDeselected() {
		isSelected = false;
		trophy.SetActive (false);
	}

}

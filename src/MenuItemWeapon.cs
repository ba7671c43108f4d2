/*
 * Shows a weapon upgrade earned through trophies. On selection it fills the shared panel with the
 * name, the description and a "collected / needed" count, and shows the trophy. Deselection hides
 * the trophy again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MenuItemWeapon : MonoBehaviour {

	public UpgradeItemType type;
	public string name;
	public string description;
	public int price;
	public int ammoIncrease;
	public GameObject weaponItemUI;
	public GameObject[] hideUIItems;
	public Text descriptionObj;
	public Text priceObj;
	public Text nameObj;
	public GameObject trophy;

	private float upBarWidth;

	private bool isSelected = false;

	// Use this for initialization
	void Start () {

	}

	void OnSelected() {
		if (isSelected) return;
		isSelected = true;
		nameObj.text = name;
		descriptionObj.text = description;
		weaponItemUI.SetActive(true);
		foreach(GameObject item in hideUIItems) {
			item.SetActive(false);
		}
		int trophies = GameData.GetWeaponTrophiesCollected(type);
		// Here price is a trophy count, not coins. For example, 4 of 5 trophies shows "4 / 5".
		priceObj.text = "" + trophies + " / " + price;
		// Only an exact match swaps in the unlocked message; any other count keeps the normal
		// description.
		if(trophies == price)
			descriptionObj.text = "UNLOCKED" + System.Environment.NewLine + "Ammo doubled!";
		trophy.SetActive (true);
		if(WeaponMenuController.scrollMakeSound)
			SoundsManager.PlaySound(SoundType.FLICK, 0.5f);
		WeaponMenuController.scrollMakeSound = true;//ignore first one for any characters picked up on the scroll bar
	}
	
	void OnDeselected() {
		isSelected = false;
		trophy.SetActive (false);
	}
}

/*
 * Shows a loot box and sells it for in-game coins. OnSelected fills the shared panel and starts
 * the lid animation, which OnDeselected stops. BuyPressed deducts the price, plays the purchase
 * sound and opens the loot box menu shortly afterwards. Without enough coins it opens the coins
 * menu instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MenuItemLootBox : MonoBehaviour {

	public string name;
	public string description;
	public int price;
	public GameObject lootBoxUI;
	public GameObject[] hideUIItems;
	public Text descriptionObj;
	public Text priceObj;
	public Text nameObj;
	public Animation lidBob;

	private GameController gc;

	private bool isSelected = false;

	// Use this for initialization
	void Start () {
		// gc is only fetched here, so BuyPressed needs Start to have run.
		gc = GameController.GetGameController();
	}

	void Update() {

	}

	void OnSelected() {
		if (isSelected) return;
		isSelected = true;
		nameObj.text = name;
		descriptionObj.text = description;
		lootBoxUI.SetActive(true);
		foreach(GameObject item in hideUIItems) {
			item.SetActive(false);
		}
		priceObj.text = ""+price;
		lidBob.Play();

		if(WeaponMenuController.scrollMakeSound)
			SoundsManager.PlaySound(SoundType.FLICK, 0.5f);
		WeaponMenuController.scrollMakeSound = true;//ignore first one for any characters picked up on the scroll bar
	}

	void OnDeselected() {
		lidBob.Stop();
		isSelected = false;
	}

	public void BuyPressed() {
		if(!isSelected) return;
		// The balance must be strictly greater than the price. With a price of 100, a balance of
		// 100 opens the coins menu, while 101 buys the box and leaves 1.
		if(GameData.GetNumCoins() > price) {
			GameData.AddCoins(-price);
			SoundsManager.PlaySound(SoundType.CHACHING);
			StartCoroutine(OpenLootBox());
		} else {
			gc.OpenCoinsMenu();
		}
	}

	IEnumerator OpenLootBox() {
		// The loot box menu opens 0.2 seconds after the coins are taken.
		yield return new WaitForSeconds(0.2f);
		gc.OpenLootBoxMenu();
	}
}

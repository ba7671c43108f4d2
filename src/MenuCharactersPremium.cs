/*
 * Displays a character bought with real money while its menu item is selected. OnSelected fills
 * the name and a two-line description and hides the other panels. UpdateUI then chooses the
 * buttons from the unlock state and the store connection. BuyPressed starts a store purchase for
 * unibillIndx through UnibillWiz. When the store reports success, UnibillWiz calls
 * PurchaseSucceeded, which unlocks the character and reruns UpdateUI, so the play button replaces
 * the buy button.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MenuCharactersPremium : MonoBehaviour {

	public CharacterType type;
	public string name;
	public string description;
	public string description2;
	public GameObject premiumItemUI;
	public GameObject[] hideUIItems;
	public Text priceObj;
	public Text nameObj;
	public Text descriptionObj;
	public GameObject playButton;
	public GameObject buyButton;
	
	public UnibillWiz unibill;
	public int unibillIndx;
	
	public Text networkErrorText;

	public bool isOnSale;
	public Text saleText;
	public CoinText coinText;

	/// <summary>
	/// Also gates BuyPressed, so only the item currently in focus can start a purchase.
	/// </summary>
	private bool isSelected = false;

	// Use this for initialization
	void Start () {
	}

	void Update ( )
	{
	}
	
	void OnSelected() {
		if (isSelected) return;
		isSelected = true;
		MenuCharacter.selectedInMenu = type;
		nameObj.text = name;
		descriptionObj.text = description + System.Environment.NewLine + description2;
		premiumItemUI.SetActive(true);
		foreach(GameObject item in hideUIItems) {
			item.SetActive(false);
		}

		UpdateUI();
		if(CharacterMenuController.scrollMakeSound)
			SoundsManager.PlaySound(SoundType.FLICK, 0.5f);
		CharacterMenuController.scrollMakeSound = true;//ignore first one for any characters picked up on the scroll bar
	}

	private void UpdateUI () {
		if(!GameData.IsCharacterUnlocked(type)) { 
			playButton.SetActive(false);
			// The store price is shown only while connected; otherwise the buy button is hidden
			// and the network error text is shown instead.
			if(UnibillWiz.isConnected) {
                buyButton.SetActive(true);
				priceObj.text = unibill.GetLocalizedPrice(unibillIndx);
				networkErrorText.gameObject.SetActive(false);
                // isOnSale only adds banner text; the price shown is whatever localized string the
                // store returns.
                saleText.text = isOnSale ? "*** NEW ***" + System.Environment.NewLine + "50% OFF LIMITED TIME" : "";
			} else {
				buyButton.SetActive(false);
				networkErrorText.gameObject.SetActive(true);
                saleText.text = "";
			}
		} else {
			// Once the character is unlocked, the buy, price and sale state no longer matter: only
			// the play button remains.
			buyButton.SetActive(false);
			playButton.SetActive(true);
			networkErrorText.gameObject.SetActive(false);
		}
	}
	
	void OnDeselected() {
		isSelected = false;
	}

	public void BuyPressed() {
		if(!isSelected) return;

		unibill.BuyItemWithInventoryIndex(unibillIndx);
	}

	public void PurchaseSucceeded() {
		GameData.UnlockCharacter(type);
		UpdateUI ();
	}
}

/*
 * Presents a coin pack sold for real money. On every OnSelected it refreshes the pay button and
 * price from the store connection, and only the flick sound is limited to the first selection.
 * PurchaseSucceeded is called by UnibillWiz for the pack whose unibillIndx matches the bought
 * item.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuItemCoins : MonoBehaviour {

	public int numCoins;

	public UnibillWiz unibill;
	public int unibillIndx;
	public Text priceObj;
	public Text nameObj;
	public CoinText coinText;

	public Text networkErrorText;
	public GameObject payButton;

	private bool isSelected = false;

	// Use this for initialization
	void Start () {
	}

	void Update ()
	{
	}
	
	void OnSelected() {
		nameObj.text = "" + numCoins + " Coins";
		if(UnibillWiz.isConnected) {
			payButton.SetActive(true);
			networkErrorText.gameObject.SetActive(false);
			priceObj.text = "" + unibill.GetLocalizedPrice(unibillIndx);
		} else {
			payButton.SetActive(false);
			networkErrorText.gameObject.SetActive(true);
		}

		// The store state above is refreshed on every call; this guard only keeps the sound to the
		// first selection.
		if (isSelected) return;
		isSelected = true;

		if(CoinsMenuController.scrollMakeSound)
			SoundsManager.PlaySound(SoundType.FLICK, 0.5f);
		CoinsMenuController.scrollMakeSound = true;//ignore first one for any characters picked up on the scroll bar

	}

	void OnDeselected() {
		isSelected = false;
	}

	public void BuyPressed() {
		if(!isSelected) return;
		// Both checks must pass: the item must be selected and the store connected.
		if(!UnibillWiz.isConnected) return;

		unibill.BuyItemWithInventoryIndex(unibillIndx);
	}

	public void PurchaseSucceeded() {
		// The balance is read before AddCoins, so the counter animates from the old total. For
		// example, 120 coins plus a 500-coin pack counts from 120.
		coinText.GetCoins(GameData.GetNumCoins(), numCoins);
		GameData.AddCoins(numCoins);
	}
}

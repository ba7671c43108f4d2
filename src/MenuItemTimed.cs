/*
 * Sells levels of an upgradable pickup for coins, up to level 4. The prices array is indexed by
 * the current level. UpdateGUI shows the next price, hides the buy button at the top level, and
 * sizes a fill bar to level quarters of its original width. BuyPressed charges the coins, raises
 * the level and refreshes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuItemTimed : MonoBehaviour {

	public UpgradeItemType type;
	public string name;
	public string description;
	public int[] prices;
	public GameObject timedItemUI;
	public GameObject[] hideUIItems;
	public RectTransform upgradeBarFill;
	public GameObject buyButton;
	public Text descriptionObj;
	public Text priceObj;
	public Text nameObj;

	private float upBarWidth;
	private GameController gc;

	private bool isSelected = false;

	// Use this for initialization
	void Start () {
		// The full bar width is captured before UpdateGUI ever resizes it, so Start must run
		// before the first selection.
		upBarWidth = upgradeBarFill.sizeDelta.x;
		gc = GameController.GetGameController();
	}

	void Update() {

	}

	void OnSelected() {
		if (isSelected) return;
		isSelected = true;
		nameObj.text = name;
		descriptionObj.text = description;
		timedItemUI.SetActive(true);
		foreach(GameObject item in hideUIItems) {
			item.SetActive(false);
		}

		UpdateGUI();

		if(WeaponMenuController.scrollMakeSound)
			SoundsManager.PlaySound(SoundType.FLICK, 0.5f);
		WeaponMenuController.scrollMakeSound = true;//ignore first one for any characters picked up on the scroll bar
	}

	private void UpdateGUI() {
		int level = GameData.GetPickupLevel(type);
		// Levels 0 to 3 show prices[level], so prices needs at least four entries.
		if(level < 4) {
			buyButton.SetActive(true);
			priceObj.text = "" + prices[level];
		} else {
			buyButton.SetActive(false);
		}
		// With a full width of 200, level 3 gives 150 and level 0 gives an empty bar.
		upgradeBarFill.sizeDelta = new Vector2(upBarWidth/4f*level, upgradeBarFill.sizeDelta.y);
	}

	void OnDeselected() {
		isSelected = false;
	}

	public void BuyPressed() {
		if(!isSelected) return;
		int level = GameData.GetPickupLevel(type);
		// The balance must be strictly greater than the price. With prices[level] equal to 50, a
		// balance of 50 opens the coins menu.
		if(GameData.GetNumCoins() > prices[level]) {
			GameData.AddCoins(-prices[level]);
			GameData.IncreasePickupLevel(type);
			SoundsManager.PlaySound(SoundType.CHACHING);
			UpdateGUI();
		} else {
			gc.OpenCoinsMenu();
		}
	}
}

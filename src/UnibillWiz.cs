/*
 * Connects Unibill in-app purchases to the menus. InitializeUnibill registers the callbacks,
 * initialises the biller and caches AllPurchasableItems in items. The order of items defines the
 * inventory index used by the menu items' unibillIndx and by the lookup methods. A completed
 * purchase goes to the death menu when that menu is current, otherwise to the character menu or
 * coin pack for its index. The static isConnected, set by the readiness callback, tells the menus
 * whether to show buy buttons.
 */
using UnityEngine;

[AddComponentMenu ( "Unibill/UnibillWiz" )]
public class UnibillWiz : MonoBehaviour {

	/// <summary>
	/// Enum positions must match the inventory order. COUNT equals the number of characters, 10.
	/// </summary>
	private enum Items { CHAR_ELLE = 0, CHAR_CHAOS, CHAR_RICH, CHAR_SAM, CHAR_LAWYER, CHAR_NED, CHAR_EMMET, CHAR_MERC, CHAR_ROB, CHAR_GENE, COUNT };

	public MenuCharacter elle;
	public MenuCharacter chaos;
	public MenuCharacter rich;
	public MenuCharacter sam;
	public MenuCharacter lawyer;
	public MenuCharacter ned;
	public MenuCharacter emmet;
	public MenuCharacter merc;
	public MenuCharacter rob;
	public MenuCharacter gene;
	
	public DeathMenuController deathMenu;
	public MenuItemCoins[] coinPacks;

    /// <summary>
    /// Static so menu items can read it without a reference; it stays false until a successful
    /// ready callback.
    /// </summary>
    public static bool isConnected;

	private PurchasableItem[] items;
	
	// Use this for initialization
	void Start () {
		InitializeUnibill();
	}
	
	void onBillerReady(UnibillState state){
		// Any state other than these three leaves isConnected unchanged.
		if(state == UnibillState.SUCCESS || state == UnibillState.SUCCESS_WITH_ERRORS) isConnected = true;
		else if (state == UnibillState.CRITICAL_ERROR) isConnected = false;
	}
	
	void onTransactionsRestored  (bool success){
		Debug.Log("Transactions restored.");

		//note too, this is only supporting 1 of each character
		if(Unibiller.GetPurchaseCount(items[(int)Items.CHAR_ELLE]) > 0) GameData.UnlockCharacter(CharacterType.ELLE);
		// Any character with a purchase count above zero is unlocked. Characters never bought are
		// left as they are, so restoring never locks one.
		if(Unibiller.GetPurchaseCount(items[(int)Items.CHAR_CHAOS]) > 0) GameData.UnlockCharacter(CharacterType.CHAOTICIAN);
		if(Unibiller.GetPurchaseCount(items[(int)Items.CHAR_RICH]) > 0) GameData.UnlockCharacter(CharacterType.RICH);
		if(Unibiller.GetPurchaseCount(items[(int)Items.CHAR_SAM]) > 0) GameData.UnlockCharacter(CharacterType.SAM);
		if(Unibiller.GetPurchaseCount(items[(int)Items.CHAR_LAWYER]) > 0) GameData.UnlockCharacter(CharacterType.LAWYER);
		if(Unibiller.GetPurchaseCount(items[(int)Items.CHAR_NED]) > 0) GameData.UnlockCharacter(CharacterType.NED);
		if(Unibiller.GetPurchaseCount(items[(int)Items.CHAR_EMMET]) > 0) GameData.UnlockCharacter(CharacterType.EMMET);
		if(Unibiller.GetPurchaseCount(items[(int)Items.CHAR_MERC]) > 0) GameData.UnlockCharacter(CharacterType.MERCENARY);
		if(Unibiller.GetPurchaseCount(items[(int)Items.CHAR_ROB]) > 0) GameData.UnlockCharacter(CharacterType.ROB);
		if(Unibiller.GetPurchaseCount(items[(int)Items.CHAR_GENE]) > 0) GameData.UnlockCharacter(CharacterType.GENETICIST);

	}
	
	void onPurchased             (PurchasableItem item) {
		Debug.Log("Purchase OK: " + item.Id);
		Debug.Log( string.Format("{0} has now been purchased {1} times.", item.name, Unibiller.GetPurchaseCount(item)));

		// While the death menu is current, every completed purchase goes there whatever the item,
		// and the method returns before analytics and routing.
		if(GameController.curMenuType == MenuType.DEATH) {
			deathMenu.PurchaseSucceeded();
			SoundsManager.PlaySound(SoundType.CHACHING);
			return;
		}

		// Reports the item id, local price and currency code to Unity Analytics.
		UnityEngine.Cloud.Analytics.UnityAnalytics.Transaction(item.Id, item.priceInLocalCurrency, item.isoCurrencySymbol, null, null);

		// Inventory position picks the character menu; items past the characters go to the coin
		// pack of that inventory index.
		int indx = GetIndexInList(item);
		switch(indx) {
		case (int)Items.CHAR_ELLE: elle.PurchaseSucceeded(); break;
		case (int)Items.CHAR_CHAOS: chaos.PurchaseSucceeded(); break;
		case (int)Items.CHAR_RICH: rich.PurchaseSucceeded(); break;
		case (int)Items.CHAR_SAM: sam.PurchaseSucceeded(); break;
		case (int)Items.CHAR_LAWYER: lawyer.PurchaseSucceeded(); break;
		case (int)Items.CHAR_NED: ned.PurchaseSucceeded(); break;
		case (int)Items.CHAR_EMMET: emmet.PurchaseSucceeded(); break;
		case (int)Items.CHAR_MERC: merc.PurchaseSucceeded(); break;
		case (int)Items.CHAR_ROB: rob.PurchaseSucceeded(); break;
		case (int)Items.CHAR_GENE: gene.PurchaseSucceeded(); break;
		default :
			// For example, an item at index 11 goes to the pack whose unibillIndx is 11. An
			// unknown id gives -1, which matches no pack unless one is set to -1, so it is logged
			// instead.
			MenuItemCoins pack = System.Array.Find(coinPacks, p => p.unibillIndx == indx);
			if(pack != null) pack.PurchaseSucceeded();
			else Debug.Log("WIZZ: PROBLEM - unibill index is out of range of items!");
			break;
		}

	
		// make the nice sound!
		if(audio) audio.Play ();
	}
	
	void onCancelled(PurchasableItem item){
		Debug.Log ("Purchase cancelled: " + item.Id);
		int indx = GetIndexInList(item);
	}
	
	void onFailed(PurchasableItem item){
		Debug.Log ("Purchase failed: " + item.Id);
		int indx = GetIndexInList(item);
	}

	private int GetIndexInList(PurchasableItem item) {
		for(int i = 0; i < items.Length; i++) {
			// Items are compared by Id and the first match wins; an unmatched id returns -1.
			if(items[i].Id == item.Id) {
				return i;
			}
		}
		Debug.Log("GetIndexInList: Not in list!");
		return -1;
	}
	
	public void Update(){
	}
	
	public void InitializeUnibill() {
		// Without the inventory resource, the object deactivates itself and registers nothing,
		// leaving items null.
		if (Resources.Load("unibillInventory.json") == null) {
			Debug.LogError("You must define your purchasable inventory within the inventory editor!");
			gameObject.active = false;
			return;
		}
		
		// The handlers are attached before Initialise, so any callback raised from inside it is
		// already handled.
		Unibiller.onBillerReady          += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseCancelled    += onCancelled;
		Unibiller.onPurchaseFailed       += onFailed;
		Unibiller.onPurchaseComplete     += onPurchased;

		
		// null means the inventory configured in the editor is used
		Unibiller.Initialise (null);

		Debug.Log ("WIZARD:: trying to assign AllPurchasableItems to items");
		// items is read right after Initialise; positions in this array are what every unibillIndx
		// refers to.
		items = Unibiller.AllPurchasableItems;
	}

	public void BuyItemWithInventoryIndex(int index){
		// Indexes at or past the end are logged and no purchase starts.
		if(index >= items.Length) {
			Debug.Log("BuyItemWithInventoryIndex: index out of bounds");
			return;
		}
		Unibiller.initiatePurchase(items[index], "");
	}


	public void RestoreTransactions() {
		Unibiller.restoreTransactions();
	}

	public string GetLocalizedPrice(int index) {
		// Out-of-range indexes return an empty string, so the menu shows a blank price.
		if(index >= items.Length) {
			Debug.Log("GetLocalizedPrice: index out of bounds");
			return "";
		}
		return items[index].localizedPriceString;
	}

	public string GetLocalizedTitle(int index) {
		if(index >= items.Length) {
			Debug.Log("GetLocalizedTitle: index out of bounds");
			return "";
		}
		return items[index].localizedTitle;
	}

	public int GetPurchaseCount(int index) {
		if(index >= items.Length) {
			Debug.Log("GetLocalizedTitle: index out of bounds");
			// -1 marks an out-of-range index, which is different from a count of zero purchases.
			return -1;
		}
		return Unibiller.GetPurchaseCount(items[index]);
	}

}

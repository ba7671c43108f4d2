/*
 * Controls one character entry in the selection menu. OnSelected and OnDeselected are not called
 * from this class; selection publishes the type in the static selectedInMenu and refreshes the
 * buttons. UpdateGUI shows play for unlocked characters. Locked ones show the unlock level and,
 * when the store is connected, a price, with the buy button centered for premium characters. Play
 * and buy presses are ignored unless this entry is selected.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class MenuCharacter : MonoBehaviour {

	public static CharacterType selectedInMenu;
	public CharacterType characterType;
	public UnibillWiz unibill;
	public int unibillIndx;
	public string name;
	public GameObject[] hideUIItems;
	
	public GameObject playButton;
	public GameObject buyButton;
	
	public Text xpObject;
	public Text priceObj;
	
	public Text orBuyText;
	
	
	public Text nameObj;
	
	public bool isPremium;
	
	public Text description;


	
	bool isSelected;
	
	GameController gc;

	/// <summary>
	/// Buy button position captured in Start. The premium layout moves x to 0, and non-premium
	/// entries restore this position.
	/// </summary>
	Vector2 buyButtonSpot;

	RectTransform buyTrans;

	// Use this for initialization
	void Start () {
		gc = GameController.GetGameController();
		buyTrans = buyButton.GetComponent<RectTransform>();
		buyButtonSpot = buyTrans.anchoredPosition;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnSelected()
	{
		// Repeat selections are ignored until OnDeselected clears the flag.
		if (isSelected)return;
		isSelected = true;
		selectedInMenu = characterType;
		nameObj.text = name;
		
			foreach (GameObject obj in hideUIItems)
			{
				obj.SetActive(false);
			}
		UpdateGUI();
		
		// scrollMakeSound is set back to true after each selection, so clearing it beforehand
		// silences only the next one.
		if (CharacterMenuController.scrollMakeSound)
		{
			SoundsManager.PlaySound(SoundType.FLICK, 0.5f);
		}
		
		CharacterMenuController.scrollMakeSound = true;
	}
	
	void UpdateGUI()
	{
		if (!GameData.IsCharacterUnlocked(characterType))
		{
			playButton.SetActive (false);
			xpObject.text = "LEVEL " + GameData.GetCharacterUnlockLevel(characterType) + Environment.NewLine + "REQUIRED";
			
				if (UnibillWiz.isConnected)
				{
					buyButton.SetActive (true);
					priceObj.text = unibill.GetLocalizedPrice(unibillIndx);
					if (isPremium)
					{

						// Premium characters clear the level text whenever a price shows. Without
						// a store connection they show a network message in its place.
						buyTrans.anchoredPosition = new Vector2(0, buyButtonSpot.y);
						xpObject.text = string.Empty;
						orBuyText.enabled = false;
					}
					else
					{
						buyTrans.anchoredPosition = buyButtonSpot;
						orBuyText.enabled = true;
					}
				}
				else
				{
					buyButton.SetActive (false);
					priceObj.text = string.Empty;
					orBuyText.enabled = false;
					if (isPremium)xpObject.text = "Network Error" + Environment.NewLine + "Check Connection";
					
				}
		}
		else
		{
			playButton.SetActive (true);
			buyButton.SetActive(false);
			priceObj.text = string.Empty;
			xpObject.text = string.Empty;
			orBuyText.enabled = false;
		}

		if (isPremium)
		{
			description.enabled = true;
		}
		else
		{
			description.enabled = false;
		}
	}
	
	void OnDeselected()
	{
		isSelected = false;
	}

	public void PlayPressed()
	{
		if (!isSelected)return;
		GameData.curCharacter = (int)characterType;
	}
	
	public void BuyPressed()
	{
		if (isSelected)
		{
		
			// Only an in-store purchase unlocks here. PurchaseSucceeded does the unlocking and
			// refreshes the buttons.
			unibill.BuyItemWithInventoryIndex(unibillIndx);
		}
	}
	
	public void PurchaseSucceeded()
	{
		GameData.UnlockCharacter(characterType);
		UpdateGUI();
	}

}

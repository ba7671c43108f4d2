/*
 * Runs the crate sequence of the loot box menu. StartLootBox resets and plays the crate animation,
 * and the first OpenLootBox tap plays CrateOpen. GiveLoot and ShowItemUIText are public and not
 * called here: the first picks and grants the prize, the second fills the texts and marks opening
 * as done. A tap after that plays the item's out animation. After 0.7 s it returns to the weapons
 * menu or the death menu, based on GameController.lastMenuType.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class LootBox : MonoBehaviour {

	public Animation lootBoxAnim;
	public Animation radialLightAnim;
	public GameObject radialLight;

	public TrophyItem[] items;

	public Text itemName;

	public Text description;
	public Text trophyCount;

	public GameController gc;
	public CoinText coinText;

	public GameObject playButton;

	/// <summary>
	/// touched blocks repeated opens while the crate animates; when both flags are true, the next
	/// tap finishes.
	/// </summary>
	bool touched;
	bool doneOpening;

	/// <summary>
	/// Index of the prize in items. Index 0 is the coin prize, and the methods run after GiveLoot
	/// all read this value.
	/// </summary>
	int randVal;

	int numCoins;


	void Awake()
	{
		ResetLootBox();
	}


	// Use this for initialization
	void Start () {

	}

	public void StartLootBox()
	{
		ResetLootBox();
		lootBoxAnim.Play("CrateIn");
		lootBoxAnim.PlayQueued("CratePulse");
	}

	public void ResetLootBox()
	{
		radialLight.SetActive(false);
		playButton.SetActive(false);
		itemName.text = string.Empty;
		description.text = string.Empty;
		trophyCount.text = string.Empty;
		foreach (TrophyItem item in items)
		{
			item.gameObject.SetActive(false);
			// Multiplying by 0 leaves every item at zero scale until its animation sets one.
			item.transform.localScale *= 0;
		}

		touched = false;
		doneOpening = false;


	}

	void FinishLootBox () {

		Animation anim = items[randVal].GetComponent<Animation>();

		anim.Play("CrateItemOut");


		SoundsManager.PlaySound(SoundType.SWISH, 0.4f);

		radialLightAnim.Play("RadialLightOut");
		itemName.text = string.Empty;
		description.text = string.Empty;
		trophyCount.text = string.Empty;

		StartCoroutine(CloseLootBoxMenu());


	}

	IEnumerator CloseLootBoxMenu()
	{
		yield return new WaitForSeconds(0.7f);
		if (GameController.lastMenuType == MenuType.WEAPONS)gc.OpenWeaponsMenu();
		else gc.OpenDeathMenu();
	}

	public void OpenLootBox()
	{
		if (touched && doneOpening)
		{
			FinishLootBox();
			return;
		}

		if (touched)
		{
			return;
		}
		touched = true;
		lootBoxAnim.Play("CrateOpen");
	}

	/// <summary>
	/// The first crate ever gives coins; later ones pick any item with equal chance: index 0 gives
	/// coins, another index shows that trophy and counts it.
	/// </summary>
	public void GiveLoot()
	{
		// E.g. with 8 items, Random.Range(0, 8) returns 0 to 7, so after the first crate coins
		// come up 1 time in 8.
		randVal = (GameData.firstCrateDone == 0) ? 0 : UnityEngine.Random.Range(0, items.Length);
		if (randVal == 0)
		{
			GiveCoins();
			return;
		}

		items[randVal].gameObject.SetActive(true);
		Animation anim = items[randVal].GetComponent<Animation>();
		anim.Play ();

		// A character trophy goes through UnlockCharacter; any other item raises that pickup's
		// level.
		if (items[randVal].isCharacter) GameData.UnlockCharacter(items[randVal].characterType);
		else GameData.IncreasePickupLevel(items[randVal].itemType);

		GameData.Save ();
	}

	public void ShowItemUIText()
	{
		doneOpening = true;
		if (randVal == 0)
		{
			// numCoins was set by GiveCoins for this same crate.
			itemName.text = string.Empty + numCoins + " Coins";
		}
		else if (!items[randVal].isCharacter)
		{
			int trophyMax = GameData.GetWeaponTrophiesNeeded (items[randVal].itemType);
			trophyCount.text = string.Empty + GameData.GetWeaponTrophiesCollected (items[randVal].itemType) + "/" + trophyMax;
			itemName.text = items[randVal].trophyName;
			if (GameData.IsDoneCollectingWeaponTrophy(items[randVal].itemType))
			{
				description.text = "Upgrade Unlocked! " + items[randVal].thingName + " Ammo Doubled!";
			}
			else
			{
				description.text = "Collect " + trophyMax + " to upgrade the " + items[randVal].thingName;
			}
		}
		else
		{
			int trophyMax = GameData.GetCharacterTrophiesNeeded(items[randVal].characterType);
			trophyCount.text = string.Empty + GameData.GetCharacterTrophiesCollected (items[randVal].characterType) + "/" + trophyMax;
			
			itemName.text = items[randVal].trophyName;
			if (GameData.IsCharacterUnlocked(items[randVal].characterType))
			{
				// For an unlocked character the count moves into the description and the play
				// button appears.
				description.text = trophyCount.text + Environment.NewLine + "Character Unlocked!";
				trophyCount.text = string.Empty;
				playButton.SetActive (true);
			}
			else
			{
				description.text = "Collect " + trophyMax + " to unlock a new character!";
				playButton.SetActive (false);
			}
		}


	}

	void GiveCoins()
	{
		items[0].gameObject.SetActive(true);
		Animation anim = items[0].GetComponent<Animation>();
		anim.Play ();

		if (GameData.firstCrateDone == 0)
		{
			numCoins = 100;
			GameData.firstCrateDone = 1;
		}
		else
		{
			int x = UnityEngine.Random.Range(0, 7);
			// x from 0 to 6 gives 50, 60 and so on up to 110 coins.
			numCoins = 50 + 10 * x;
		}
		
		// CoinText receives the balance from before AddCoins together with the amount being added.
		coinText.GetCoins(GameData.GetNumCoins (), numCoins);
		GameData.AddCoins (numCoins);
		
		GameData.Save ();

	}

	public void PlayGameWithNewTrophyCharacter()
	{
		// Uses the prize's characterType, so this is meaningful only after a character prize.
		GameData.curCharacter = (int)items[randVal].characterType;
		gc.OpenPlayMenu(true);
	}
}

/*
 * Builds the first scene in code: a root carrying GameData and GameController, the services under
 * it, every template through Prefabs.Create, and a canvas of menus whose controllers are stored
 * back on the GameController. Each menu method builds its UI, wires its buttons to controller
 * methods and returns the controller. Once all menus exist, PadMenu adds gamepad navigation, Swap
 * pairs the toggle buttons, the store gets its character and coin-pack items, and every canvas
 * child except the start and controls menus is hidden. The order matters, because PadMenu adds the
 * MenuSelectionItems that Swap reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The first scene: one root kept across loads (GameData and GameController) holding the services,
/// the eight menus, the HUD and the event system; beside it the objects that keep themselves
/// (PrefabFactory with every prefab, GameServiceManager, RecordingManager).
/// </summary>
static class TitleScene
{
	public const string Name = "Title";

	public static void Create()
	{
		GameObject root = new GameObject("Game");
		root.AddComponent<GameData>();
		GameController gc = root.AddComponent<GameController>();
		Transform r = root.transform;

		GameObject sounds = Build.Object("Sounds", r, typeof(AudioSource));
		sounds.AddComponent<SoundsManager>();
		UnibillWiz unibill = Build.Add<UnibillWiz>("Store", r);
		AdsManager ads = Build.Add<AdsManager>("Ads", r);
		Build.Add<UnityAnalyticsWiz>("Analytics", r).projID = "local";
		Build.Add<EventSystem>("EventSystem", r);
		Build.Add<EasyTouch>("EasyTouch", r);
		// These two are created with a null parent, beside the root rather than under it.
		Build.Add<GameServiceManager>("GameServices", null);
		Build.Add<RecordingManager>("Recording", null);
		Prefabs.Create();

		Transform canvas = Build.Ui("Canvas", r).transform;
		gc.startMenu = StartMenu(canvas, gc);
		// The title background and the dismiss button are taken from the start menu just built.
		gc.titleBG = gc.startMenu.GetComponent<FadeUIImage>();
		gc.button = gc.startMenu.dismissButton;
		gc.characterMenu = CharacterMenu(canvas, gc, unibill);
		gc.weaponMenu = WeaponMenu(canvas, gc);
		gc.lootBoxMenu = LootBoxMenu(canvas, gc);
		gc.coinsMenu = CoinsMenu(canvas, gc, unibill);
		gc.deathMenu = DeathMenu(canvas, gc, unibill, ads);
		gc.settingsMenu = SettingsMenu(canvas, gc, unibill);
		gc.controlsMenu = ControlsMenu(canvas, gc);
		Hud(canvas, gc);
		// The names pick the children that become the first item and the back item; null leaves
		// the back item unset.
		PadMenu(gc.startMenu, "Play", null);
		PadMenu(gc.characterMenu, "List", "Back");
		PadMenu(gc.weaponMenu, "List", "Back");
		PadMenu(gc.lootBoxMenu, "Crate", null);
		PadMenu(gc.coinsMenu, "List", "Back");
		PadMenu(gc.deathMenu, "PlayAgain", null);
		PadMenu(gc.settingsMenu, "SoundOn", "Back");
		PadMenu(gc.controlsMenu, "Bigger", "Back");
		// Swap runs after PadMenu because it reads the MenuSelectionItem that PadMenu added to
		// each button.
		Swap(gc.settingsMenu.soundOnButton, gc.settingsMenu.soundOffButton);
		Swap(gc.settingsMenu.graphicsHighButton, gc.settingsMenu.graphicsLowButton);

		MenuCharacter[] c = gc.characterMenu.GetComponentsInChildren<MenuCharacter>(true);
		// c[i] is the character on Item i, since the items are built in order. c[0] gets no store
		// slot, which matches unibillIndx starting at 0 for index 1.
		unibill.elle = c[1]; unibill.chaos = c[2]; unibill.rich = c[3]; unibill.sam = c[4]; unibill.lawyer = c[5];
		unibill.ned = c[6]; unibill.emmet = c[7]; unibill.merc = c[8]; unibill.rob = c[9]; unibill.gene = c[10];
		unibill.deathMenu = gc.deathMenu;
		ads.callbackObj = gc.deathMenu.gameObject;

		Build.Placeholders(root);
		// This is cleared only after Build.Placeholders has run over the root.
		gc.deathMenu.levelXPBar.levelUpMessageObj = null;
		// Only direct children of the canvas are hidden, which includes GameplayUI and the
		// ButtonMap built by the settings menu.
		foreach (Transform menu in canvas)
			if (menu.gameObject != gc.startMenu.gameObject && menu.gameObject != gc.controlsMenu.gameObject) menu.gameObject.SetActive(false);
	}

	static StartMenuController StartMenu(Transform canvas, GameController gc)
	{
		GameObject go = Build.Ui("StartMenu", canvas);
		Animation anim = go.AddComponent<Animation>();
		Build.Clip(anim, "TitleIn", 1, 0f, "FadeVolume", 0.5f, "FadeImage");
		Build.Clip(anim, "TitleOut", 0.26f);
		FadeUIImage title = go.AddComponent<FadeUIImage>();
		title.image = Build.Ui("TitleBackground", go.transform).AddComponent<Image>();
		title.time = 0.5f;
		go.AddComponent<FadeVolumeIn>();
		StartMenuController menu = go.AddComponent<StartMenuController>();
		menu.anim = anim;
		Transform t = go.transform;
		menu.dismissButton = Build.Button("Play", t, gc.StartPlaying);
		GameObject characters = Build.Button("Characters", t, gc.OpenCharacterMenu);
		// Besides opening the character menu, this button also calls CharButtonPressed on click.
		ButtonFlashCharacter flash = characters.AddComponent<ButtonFlashCharacter>();
		characters.GetComponent<Button>().onClick.AddListener(flash.CharButtonPressed);
		Build.Button("Weapons", t, gc.OpenWeaponsMenu);
		Build.Button("Coins", t, gc.OpenCoinsMenu);
		Build.Button("Settings", t, gc.OpenSettingsMenu);
		CoinCounter(t);
		Build.Text("Level", t).gameObject.AddComponent<PlayerXPLevelText>();
		Build.Text("Unlocked", t).gameObject.AddComponent<UnlockedCharactersCounter>();
		Promo(t);
		return menu;
	}

	/// <summary>The cross-promotion button; its icon and link are the files in stubs/Promo.</summary>
	static void Promo(Transform menu)
	{
		PromoButton promo = null;
		// The lambda reads promo when clicked; it is still null here and is set on the next line.
		GameObject go = Build.Button("Promo", menu, () => promo.OnClick());
		promo = go.AddComponent<PromoButton>();
		promo.objectToTexture = Build.Add<Renderer>("Icon", go.transform).gameObject;
		string folder = Path.GetFullPath(Path.Combine(Resources.folder, "..", "stubs", "Promo"));
		// new Uri on an absolute path gives a file: URI. All three destination URLs point at the
		// same link.txt.
		promo.textureQueryUrl = new Uri(Path.Combine(folder, "icon.png")).AbsoluteUri;
		promo.destinationQueryUrl_and = promo.destinationQueryUrl_ios = promo.destinationQueryUrl_amz = new Uri(Path.Combine(folder, "link.txt")).AbsoluteUri;
	}

	static CoinText CoinCounter(Transform parent)
	{
		GameObject go = Build.Text("Coins", parent).gameObject;
		go.AddComponent<AudioSource>();
		CoinText coins = go.AddComponent<CoinText>();
		coins.getCoinTime = 1;
		coins.soundFrequency = 0.1f;
		Text plus = Build.Text("PlusCoins", parent);
		Build.Clip(plus.gameObject.AddComponent<Animation>(), "PlusCoinsIn", 1, 1f, "Disable");
		coins.plusCoins = plus.gameObject.AddComponent<PlusCoins>();
		coins.plusCoins.coinsText = plus;
		// The plus-coins text starts hidden.
		plus.gameObject.SetActive(false);
		return coins;
	}

	/// <summary>
	/// A scrolling 3D row of items, far above the level: each item looks along +z, and the one
	/// scrolled to the centre sees the selector and is picked (MenuItemPicker). A push of the pad's
	/// stick scrolls the list by one item.
	/// </summary>
	static ScrollBox3D Row(Transform menu, int count, out GameObject[] items)
	{
		GameObject list = Build.Ui("List", menu);
		ScrollRect scroll = list.AddComponent<ScrollRect>();
		scroll.content = Build.Ui("Content", list.transform).GetComponent<RectTransform>();
		// The content is 200 wide per item, so 8 items give 1600.
		scroll.content.sizeDelta = new Vector2(200 * count, 200);
		// For 8 items, 200 * 8 / 7 is about 228.6; for 3 items it is 300. With 1 item the float
		// division by zero gives infinity, and with 0 items items[0] below throws.
		list.AddComponent<ScrollableMenuSelectionItem>().scrollScale = 200f * count / (count - 1);
		Transform spot = Build.Object("SelectSpot", menu).transform;
		// The select spot and the row sit 1000 units up in local space, and the selector sits 3
		// ahead of them on z.
		spot.localPosition = new Vector3(0, 1000, 0);
		BoxCollider selector = Build.Add<BoxCollider>("Selector", menu);
		selector.transform.localPosition = new Vector3(0, 1000, 3);
		selector.size = new Vector3(1, 1, 0.2f);
		GameObject row = Build.Object("Row", menu);
		row.transform.localPosition = new Vector3(0, 1000, 0);
		items = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			items[i] = Build.Object("Item" + i, row.transform);
			// Items are 2 apart on x, so Item7 is at x 14.
			items[i].transform.localPosition = new Vector3(2 * i, 0, 0);
			MenuItemPicker picker = items[i].AddComponent<MenuItemPicker>();
			picker.objectTransform = Build.Object("Model", items[i].transform).transform;
			picker.selectSpot = spot;
			picker.growTime = 0.2f;
			picker.growSize = 1.3f;
			picker.selectedHeight = 0.5f;
		}
		ScrollBox3D box = row.AddComponent<ScrollBox3D>();
		box.firstInList = items[0].transform;
		box.lastInList = items[count - 1].transform;
		box.scrollPanel = scroll.content;
		// Changes to the scroll value are forwarded to the 3D row.
		scroll.onValueChanged.AddListener(box.Scrolled);
		return box;
	}

	static CharacterMenuController CharacterMenu(Transform canvas, GameController gc, UnibillWiz unibill)
	{
		GameObject go = Build.Ui("CharacterMenu", canvas);
		CharacterMenuController menu = go.AddComponent<CharacterMenuController>();
		menu.gc = gc;
		Transform t = go.transform;
		GameObject[] items;
		// The item count comes from CharacterType.COUNT, and heroNames[i] below needs that count
		// to be no more than the 11 names.
		menu.scrollBox = Row(t, (int)CharacterType.COUNT, out items);
		Text name = Build.Text("Name", t), xp = Build.Text("Requirement", t), price = Build.Text("Price", t);
		Text orBuy = Build.Text("OrBuy", t), description = Build.Text("Description", t);
		orBuy.text = "OR BUY";
		description.text = "Doubles all XP earned";
		GameObject play = Build.Button("PlayCharacter", t, menu.PlayPressed);
		MenuCharacter[] characters = new MenuCharacter[items.Length];
		// The buy button calls BuyPressed on every character. The lambda reads the array when
		// clicked, after the loop below has filled it.
		GameObject buy = Build.Button("BuyCharacter", t, () => { foreach (MenuCharacter c in characters) c.BuyPressed(); });
		for (int i = 0; i < items.Length; i++)
		{
			MenuCharacter c = characters[i] = items[i].AddComponent<MenuCharacter>();
			c.characterType = (CharacterType)i;
			c.name = Prefabs.heroNames[i];
			c.unibill = unibill;
			// Index 0 and index 1 both map to store index 0; index 10 maps to 9.
			c.unibillIndx = Math.Max(0, i - 1);
			// Only GENETICIST is marked premium.
			c.isPremium = c.characterType == CharacterType.GENETICIST;
			c.playButton = play;
			c.buyButton = buy;
			c.nameObj = name;
			c.xpObject = xp;
			c.priceObj = price;
			c.orBuyText = orBuy;
			c.description = description;
		}
		Build.Button("Back", t, () => gc.OpenPlayMenu(false));
		return menu;
	}

	static WeaponMenuController WeaponMenu(Transform canvas, GameController gc)
	{
		GameObject go = Build.Ui("WeaponMenu", canvas);
		WeaponMenuController menu = go.AddComponent<WeaponMenuController>();
		Transform t = go.transform;
		GameObject[] items;
		// There are eight items: 0 is the magnet, 1 to 6 the six weapons and 7 the loot box. Each
		// item shows its own panel and hides the other two.
		menu.scrollBox = Row(t, 8, out items);
		GameObject timedUi = Build.Ui("UpgradePanel", t), weaponUi = Build.Ui("TrophyPanel", t), lootUi = Build.Ui("LootBoxPanel", t);

		MenuItemTimed magnet = items[0].AddComponent<MenuItemTimed>();
		magnet.type = UpgradeItemType.MAGNET;
		magnet.name = "Magnet";
		magnet.description = "Pulls in nearby coins for longer";
		// There is one price per upgrade level, four in all.
		magnet.prices = new[] { 100, 250, 500, 1000 };
		magnet.timedItemUI = timedUi;
		magnet.hideUIItems = new[] { weaponUi, lootUi };
		magnet.nameObj = Build.Text("Name", timedUi.transform);
		magnet.descriptionObj = Build.Text("Description", timedUi.transform);
		magnet.priceObj = Build.Text("Price", timedUi.transform);
		magnet.upgradeBarFill = Build.Ui("Level", timedUi.transform).GetComponent<RectTransform>();
		magnet.buyButton = Build.Button("Upgrade", timedUi.transform, magnet.BuyPressed);

		UpgradeItemType[] weapons = { UpgradeItemType.PISTOL, UpgradeItemType.M16, UpgradeItemType.SHOTGUN, UpgradeItemType.LASER, UpgradeItemType.ROCKET, UpgradeItemType.LIGHTNING };
		// All six weapon items share these three texts.
		Text weaponName = Build.Text("Name", weaponUi.transform), weaponText = Build.Text("Description", weaponUi.transform), trophies = Build.Text("Trophies", weaponUi.transform);
		for (int i = 0; i < weapons.Length; i++)
		{
			MenuItemWeapon w = items[i + 1].AddComponent<MenuItemWeapon>();
			w.type = weapons[i];
			w.name = weapons[i].ToString();
			w.description = "Collect trophies in loot boxes to double its ammo";
			w.price = GameData.GetWeaponTrophiesNeeded(weapons[i]);
			w.weaponItemUI = weaponUi;
			w.hideUIItems = new[] { timedUi, lootUi };
			w.nameObj = weaponName;
			w.descriptionObj = weaponText;
			w.priceObj = trophies;
		}

		MenuItemLootBox box = items[7].AddComponent<MenuItemLootBox>();
		box.name = "Loot Box";
		box.description = "Coins or a trophy";
		box.price = 100;
		box.lootBoxUI = lootUi;
		box.hideUIItems = new[] { timedUi, weaponUi };
		box.nameObj = Build.Text("Name", lootUi.transform);
		box.descriptionObj = Build.Text("Description", lootUi.transform);
		box.priceObj = Build.Text("Price", lootUi.transform);
		Build.Button("BuyLootBox", lootUi.transform, box.BuyPressed);

		CoinCounter(t);
		Build.Button("Back", t, () => gc.OpenPlayMenu(false));
		return menu;
	}

	static LootBoxMenuController LootBoxMenu(Transform canvas, GameController gc)
	{
		GameObject go = Build.Ui("LootBoxMenu", canvas);
		LootBoxMenuController menu = go.AddComponent<LootBoxMenuController>();
		GameObject crate = Build.Ui("Crate", go.transform);
		Animation anim = crate.AddComponent<Animation>();
		Build.Clip(anim, "CrateIn", 0.5f);
		// Only the pulse clip loops.
		Build.Clip(anim, "CratePulse", 1).wrapMode = WrapMode.Loop;
		Build.Clip(anim, "CrateOpen", 1, 0.5f, "GiveLoot", 0.9f, "ShowItemUIText");
		LootBox box = menu.lootBox = crate.AddComponent<LootBox>();
		crate.AddComponent<Button>().onClick.AddListener(box.OpenLootBox);
		box.lootBoxAnim = anim;
		box.gc = gc;
		// Coins come first, then one trophy per weapon from PISTOL to LIGHTNING, then one per
		// character from ELLE to ROB. These loops walk the enum values in between, in order.
		List<TrophyItem> items = new List<TrophyItem> { Trophy(crate.transform, "Coins", "Coins") };
		for (UpgradeItemType w = UpgradeItemType.PISTOL; w <= UpgradeItemType.LIGHTNING; w++)
		{
			TrophyItem weapon = Trophy(crate.transform, w + " Trophy", w.ToString());
			weapon.itemType = w;
			items.Add(weapon);
		}
		for (CharacterType c = CharacterType.ELLE; c <= CharacterType.ROB; c++)
		{
			// The name lookup relies on heroNames being in CharacterType order.
			TrophyItem character = Trophy(crate.transform, Prefabs.heroNames[(int)c] + " Trophy", Prefabs.heroNames[(int)c]);
			character.isCharacter = true;
			character.characterType = c;
			items.Add(character);
		}
		box.items = items.ToArray();
		box.itemName = Build.Text("ItemName", crate.transform);
		box.description = Build.Text("ItemDescription", crate.transform);
		box.trophyCount = Build.Text("TrophyCount", crate.transform);
		box.coinText = CoinCounter(go.transform);
		box.playButton = Build.Button("PlayWithCharacter", crate.transform, box.PlayGameWithNewTrophyCharacter);
		return menu;
	}

	/// <summary>A reward the crate holds: coins or a weapon or character trophy, with its animation.</summary>
	static TrophyItem Trophy(Transform crate, string trophyName, string thingName)
	{
		GameObject go = Build.Ui(trophyName, crate);
		go.AddComponent<Animation>();
		TrophyItem item = go.AddComponent<TrophyItem>();
		item.trophyName = trophyName;
		item.thingName = thingName;
		return item;
	}

	static CoinsMenuController CoinsMenu(Transform canvas, GameController gc, UnibillWiz unibill)
	{
		GameObject go = Build.Ui("CoinsMenu", canvas);
		CoinsMenuController menu = go.AddComponent<CoinsMenuController>();
		Transform t = go.transform;
		GameObject[] items;
		menu.scrollBox = Row(t, 3, out items);
		int[] amounts = { 1000, 6000, 15000 };
		Text name = Build.Text("Name", t), price = Build.Text("Price", t), error = Build.Text("NetworkError", t);
		error.text = "Store unavailable";
		CoinText counter = CoinCounter(t);
		MenuItemCoins[] packs = new MenuItemCoins[3];
		// The pay button calls BuyPressed on every pack. The lambda reads the array when clicked,
		// after the loop fills it.
		GameObject pay = Build.Button("BuyCoins", t, () => { foreach (MenuItemCoins p in packs) p.BuyPressed(); });
		for (int i = 0; i < 3; i++)
		{
			MenuItemCoins p = packs[i] = items[i].AddComponent<MenuItemCoins>();
			p.numCoins = amounts[i];
			p.unibill = unibill;
			// The packs use store indices 10, 11 and 12, after the characters' 0 to 9.
			p.unibillIndx = 10 + i;
			p.nameObj = name;
			p.priceObj = price;
			p.networkErrorText = error;
			p.payButton = pay;
			p.coinText = counter;
		}
		unibill.coinPacks = packs;
		// Back returns to the last menu opened, unlike the other menus' Back, which opens the play
		// menu.
		Build.Button("Back", t, gc.OpenLastMenu);
		return menu;
	}

	static DeathMenuController DeathMenu(Transform canvas, GameController gc, UnibillWiz unibill, AdsManager ads)
	{
		GameObject go = Build.Ui("DeathMenu", canvas);
		DeathMenuController menu = go.AddComponent<DeathMenuController>();
		go.AddComponent<OpenAppLink>().andAppUrl = "https://play.google.com/store";
		Transform t = go.transform;
		menu.adManager = ads;
		menu.unibill = unibill;
		menu.coinText = CoinCounter(t);
		menu.xpBarAnim = Build.Add<Animation>("XP", t);
		menu.xpHopScoreText = Build.Text("XPGained", menu.xpBarAnim.transform);
		GameObject bar = Build.Ui("LevelBar", menu.xpBarAnim.transform);
		bar.AddComponent<Image>();
		// The XP bar is 400 by 20.
		bar.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 20);
		LevelBar levelBar = menu.levelXPBar = bar.AddComponent<LevelBar>();
		levelBar.timePerPoint = 0.02f;
		// The done message names "DoneXPLeveling", with the death menu's own object as its target.
		levelBar.doneXPMessageObj = go;
		levelBar.doneXPMessage = "DoneXPLeveling";
		menu.sharingButton = Build.Button("Share", t, menu.OpenShareMenu);
		menu.shareOffersAnim = Build.Add<Animation>("ShareOffers", t);
		menu.shareImageAnim = Build.Button("ShareImage", menu.shareOffersAnim.transform, gc.ShareLatestScreenshot).AddComponent<Animation>();
		menu.shareVideoAnim = Build.Button("ShareVideo", menu.shareOffersAnim.transform, menu.ShowRecordingUI).AddComponent<Animation>();
		Transform left = (menu.offerL = Build.Ui("OfferLeft", t).GetComponent<RectTransform>());
		menu.offerLAnim = menu.offerL.gameObject.AddComponent<Animation>();
		menu.offerLText = Build.Text("OfferLeftText", left);
		menu.rateUsButton = Build.Button("RateUs", left, menu.RateUsPressed);
		menu.likeUsButton = Build.Button("LikeUs", left, menu.LikeUsPressed);
		menu.tweetUsButton = Build.Button("TweetUs", left, menu.TweetUsPressed);
		menu.videoButton = Build.Button("WatchVideo", left, menu.ShowAd);
		Transform right = (menu.offerR = Build.Ui("OfferRight", t).GetComponent<RectTransform>());
		menu.offerRText = Build.Text("OfferRightText", right);
		menu.lootBoxButton = Build.Button("FreeLootBox", right, menu.OpenLootBox);
		Transform centre = (menu.offerCenter = Build.Ui("OfferCentre", t).GetComponent<RectTransform>());
		menu.charPayButton = Build.Button("BuyOffer", centre, menu.BuyCharacterPressed);
		// The offer's play button and PlayAgain pass true to OpenPlayMenu, while the menus' Back
		// buttons pass false.
		menu.charPlayButton = Build.Button("PlayOffer", centre, () => gc.OpenPlayMenu(true));
		menu.signInPanel = Build.Ui("SignIn", t);
		Build.Button("SignIn", menu.signInPanel.transform, menu.DoSignIn);
		Build.Button("CancelSignIn", menu.signInPanel.transform, menu.CancelSignIn);
		// The sign-in panel starts hidden.
		menu.signInPanel.SetActive(false);
		Build.Button("Leaderboard", t, menu.ShowLeaderboard);
		Build.Button("Achievements", t, menu.ShowAchievements);
		Build.Button("PlayAgain", t, () => gc.OpenPlayMenu(true));
		Build.Button("Characters", t, gc.OpenCharacterMenu);
		Build.Button("Weapons", t, gc.OpenWeaponsMenu);
		return menu;
	}

	static SettingsMenuController SettingsMenu(Transform canvas, GameController gc, UnibillWiz unibill)
	{
		GameObject go = Build.Ui("SettingsMenu", canvas);
		SettingsMenuController menu = go.AddComponent<SettingsMenuController>();
		Transform t = go.transform;
		// Each sound button calls the opposite action: the On button turns sound off. Swap later
		// pairs the two buttons.
		menu.soundOnButton = Build.Button("SoundOn", t, menu.turnOffSound);
		menu.soundOffButton = Build.Button("SoundOff", t, menu.turnOnSound);
		menu.graphicsHighButton = Build.Button("HighQuality", t, () => menu.SetQualityMode(true));
		menu.graphicsLowButton = Build.Button("LowQuality", t, () => menu.SetQualityMode(false));
		menu.signOutButton = Build.Button("SignOut", t, menu.SignOut);
		ControlButton controls = null;
		// The lambda reads controls when clicked, after the assignment has set it.
		controls = Build.Button("Controls", t, () => controls.OnClick()).AddComponent<ControlButton>();
		controls.gameController = gc;
		// The button map sits directly on the canvas, not in the settings menu, so the final loop
		// in Create hides it.
		controls.obj = Build.Ui("ButtonMap", canvas);
		controls.obj.AddComponent<GamePadButtonsThing>();
		Build.Button("Support", t, Build.Add<SendEmailToSupport>("SupportMail", t).SendEmail);
		Build.Button("RestorePurchases", t, unibill.RestoreTransactions);
		Build.Button("Back", t, () => gc.OpenPlayMenu(false));
		return menu;
	}

	static ControlsMenuController ControlsMenu(Transform canvas, GameController gc)
	{
		GameObject go = Build.Ui("ControlsMenu", canvas);
		ControlsMenuController menu = go.AddComponent<ControlsMenuController>();
		GameObject pad = Build.Ui("AttackControls", go.transform);
		pad.AddComponent<Image>();
		// The pad is 300 by 300, anchored at (150, 150).
		pad.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 300);
		pad.GetComponent<RectTransform>().anchoredPosition = new Vector2(150, 150);
		ControlsEditor editor = pad.AddComponent<ControlsEditor>();
		Build.Button("Bigger", go.transform, editor.OnBigger);
		Build.Button("Smaller", go.transform, editor.OnSmaller);
		Build.Button("Back", go.transform, gc.OpenSettingsMenu);
		return menu;
	}

	/// <summary>
	/// The menu's gamepad support: a highlightable item on each button and on the list, set one
	/// under another in the order of the menu's tree, so that the stick and D-pad move through them.
	/// </summary>
	static void PadMenu(Component menu, string first, string back)
	{
		// The child array is taken before any Highlight is added, so the new highlights are never
		// visited. It includes inactive children and the menu itself.
		MenuControllerSupport pad = menu.gameObject.AddComponent<MenuControllerSupport>();
		int row = 0;
		foreach (Transform t in menu.GetComponentsInChildren<Transform>(true))
		{
			MenuSelectionItem item = t.GetComponent<MenuSelectionItem>();
			// Any button that lacks a selection item gets one here.
			if (item == null && t.GetComponent<Button>() != null) item = t.gameObject.AddComponent<MenuSelectionItem>();
			if (item == null) continue;
			// Items are stacked in visit order at world heights 0, -100, -200 and so on.
			t.position = new Vector3(0, -100 * row++, 0);
			item.highlightObject = Build.Ui("Highlight", t);
			item.highlightObject.SetActive(false);
			if (t.name == first) pad.firstMenuItem = item;
			// Names are matched exactly, and a later match replaces an earlier one.
			if (t.name == back) pad.backButton = item;
		}
	}

	/// <summary>Two buttons that stand in for each other when pressed: the highlight goes to the other.</summary>
	static void Swap(GameObject a, GameObject b)
	{
		// Both objects must already carry a MenuSelectionItem, which PadMenu adds to every button.
		a.GetComponent<MenuSelectionItem>().counterpart = b.GetComponent<MenuSelectionItem>();
		b.GetComponent<MenuSelectionItem>().counterpart = a.GetComponent<MenuSelectionItem>();
	}

	static void Hud(Transform canvas, GameController gc)
	{
		GameObject hud = gc.gameplayUI = Build.Ui("GameplayUI", canvas);
		Transform t = hud.transform;
		// Pause passes true; Resume starts the pause countdown rather than resuming at once.
		gc.pauseButton = Build.Button("Pause", t, () => gc.Pause(true));
		gc.unpauseButton = Build.Button("Resume", t, gc.RunPauseCountdown);
		Text score = Build.Text("Score", t);
		score.gameObject.AddComponent<ScoreText>().topScore = Build.Text("TopScore", t);
		HeartScript hearts = Build.Ui("Hearts", t).AddComponent<HeartScript>();
		hearts.bloodAnim = hearts.gameObject.AddComponent<Animation>();
		hearts.heart1 = Build.Ui("Heart1", hearts.transform);
		hearts.heart2 = Build.Ui("Heart2", hearts.transform);
		hearts.heart3 = Build.Ui("Heart3", hearts.transform);
		hearts.heart4 = Build.Ui("Heart4", hearts.transform);
		Text count = Build.Text("CountDown", t);
		CountDown countDown = gc.countDown = count.gameObject.AddComponent<CountDown>();
		countDown.gc = gc;
		countDown.period = 1;
		countDown.textObj = count;
		// The countdown gets the resume button and starts inactive.
		countDown.unPauseButton = gc.unpauseButton;
		countDown.gameObject.SetActive(false);
	}
}

/*
 * Drives the game from its title screen with scripted clicks, scrolls, waits, keys and pad input.
 * It checks the menu shown, the texts, the log and what GameData holds afterwards. Each test
 * starts from a clean save or one seeded with a single value. Tests of persistence quit and reopen
 * the title without cleaning.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Jobs of the menus: characters, upgrades, the loot box, the store, settings, controls, pause and back.</summary>
public class MenuTests
{
	[Fact]
	public void AnUnlockedCharacterPlaysTheNextRunWithItsHeroAndALockedOneShowsItsLevelAndPrice()
	{
		Game game = Game.TitleWithSave("xpLevel", 100).Do("click Characters", "scroll 0.2");
		Assert.Equal("Chaotician", game.Text("Name"));
		// The requirement text has two lines; joining them with " / " checks both at once.
		Assert.Equal("LEVEL 38 / REQUIRED", game.Text("Requirement").Replace(System.Environment.NewLine, " / "));
		Assert.Equal("$0.99", game.Text("Price"));

		game.Do("scroll 0.1", "click PlayCharacter", "wait 2");

		Assert.Equal((int)CharacterType.ELLE, GameData.curCharacter);
		Assert.NotNull(Object.FindObjectOfType<ProjectileHero>());
	}

	[Fact]
	public void ACharacterPickedOnTheNextVisitToTheMenuPlays()
	{
		Game.TitleWithSave("xpLevel", 1000).Do("click Characters", "scroll 0.1", "click Back", "click Characters", "scroll 0.1", "click PlayCharacter");

		Assert.Equal((int)CharacterType.ELLE, GameData.curCharacter);
	}

	[Fact]
	public void CoinsBuyAPowerUpLevelAndWithoutCoinsTheCoinsMenuOpens()
	{
		Game game = Game.TitleWithSave("numCoins", 150).Do("click Weapons");
		Assert.Equal("Magnet", game.Text("Name"));

		game.Do("click Upgrade");
		Assert.Equal(50, GameData.GetNumCoins());
		Assert.Equal(1, GameData.GetPickupLevel(UpgradeItemType.MAGNET));

		// The 50 coins left do not pay for the next level, so the coins menu opens and the level
		// stays 1.
		game.Do("click Upgrade");
		Assert.Equal(MenuType.COINS, GameController.curMenuType);
		Assert.Equal(1, GameData.GetPickupLevel(UpgradeItemType.MAGNET));
	}

	[Fact]
	public void TheLootBoxGivesCoinsShownAsPlusCoinsAndASecondTapClosesIt()
	{
		Game game = Game.TitleWithSave("numCoins", 150).Do("click Weapons", "scroll 1", "click BuyLootBox", "wait 1");
		Assert.Equal(MenuType.LOOTBOX, GameController.curMenuType);

		game.Do("click Crate", "wait 1");
		Assert.Equal("+100", game.Text("PlusCoins"));
		game.Do("wait 1");
		Assert.Null(game.Text("PlusCoins"));
		// The box costs 100 and this crate pays 100 back, so the count returns to 150.
		Assert.Equal(150 - 100 + 100, GameData.GetNumCoins());
		Assert.Equal("100 Coins", game.Text("ItemName"));

		game.Do("click Crate", "wait 1");
		Assert.Equal(MenuType.WEAPONS, GameController.curMenuType);
	}

	[Fact]
	public void LaterLootBoxesGiveTrophiesThatTheWeaponsMenuCounts()
	{
		Game game = Game.TitleWithSave("numCoins", 5000).Do("click Weapons");
		int w = 0;
		// Buys and opens crates until some weapon has a trophy; needing more than 20 fails the
		// test.
		for (int crates = 0; w == 0; crates++)
		{
			Assert.True(crates < 20);
			game.Do("scroll 1", "click BuyLootBox", "wait 1", "click Crate", "wait 1.5", "click Crate", "wait 1");
			// Weapons are UpgradeItemType values 1 to 6. FirstOrDefault gives 0 when none has a
			// trophy, which keeps the loop going.
			w = Enumerable.Range(1, 6).FirstOrDefault(i => GameData.GetWeaponTrophiesCollected((UpgradeItemType)i) > 0);
		}

		// Scrolls to the fraction w / 7 (about 0.43 when w is 3) before reading that weapon's
		// trophy count.
		game.Do("scroll " + w / 7f);
		Assert.Equal("1 / " + GameData.GetWeaponTrophiesNeeded((UpgradeItemType)w), game.Text("Trophies"));
	}

	[Fact]
	public void ACompletedCoinPackPurchaseAddsItsCoins()
	{
		Game.Title();
		// Completes the purchase of the item whose Id is coins.1000 directly, without any menu.
		Unibiller.CompletePurchaseForTest(System.Array.Find(Unibiller.AllPurchasableItems, item => item.Id == "coins.1000"));

		Assert.Equal(1000, GameData.GetNumCoins());
	}

	[Fact]
	public void TheSecondSessionsPromoButtonOpensTheLinkOnce()
	{
		Game game = Game.TitleWithSave("numSessions", 1).Do("click Promo");

		Assert.Contains("Analytics: PressedCrossPromoButton", game.Log);
		Assert.Contains("OpenURL: https://crosspromo.example/hop", game.Log);
		Assert.Equal(1, GameData.promoPressed);
	}

	[Fact]
	public void BuyingCoinsOrAPremiumCharacterEndsUnpaid()
	{
		Game game = Game.Title().Do("click Coins", "click BuyCoins");
		Assert.Contains("purchase of coins.1000 failed", game.Log);
		Assert.Equal(0, GameData.GetNumCoins());

		game.Do("click Back", "click Characters", "scroll 1");
		Assert.Equal("$0.99", game.Text("Price"));
		game.Do("click BuyCharacter");
		Assert.Contains("purchase of character.gene failed", game.Log);
		Assert.False(GameData.IsCharacterUnlocked(CharacterType.GENETICIST));
	}

	[Fact]
	public void RestoringPurchasesUnlocksNothing()
	{
		Game game = Game.Title().Do("click Settings", "click RestorePurchases");

		Assert.Contains("Transactions restored.", game.Log);
		Assert.Equal(1, GameData.GetNumCharactersUnlocked());
	}

	[Fact]
	public void SoundOffAndLowQualitySurviveARestart()
	{
		// Clicking SoundOn turns sound off and clicking HighQuality turns on low quality. The
		// volume of 0 and the buttons shown after the restart bear this out.
		Game game = Game.Title().Do("click Settings", "click SoundOn", "click HighQuality");
		Assert.Equal(0, AudioListener.volume);
		game.Quit();

		game = Game.Title(clean: false).Do("click Settings");
		Assert.Equal(1, GameData.soundOff);
		Assert.Equal(1, GameData.lowQualityMode);
		Assert.Contains("buttons: SoundOff, LowQuality", game.Screen);
	}

	[Fact]
	public void TheControlsEditorsPositionAndSizeSurviveARestart()
	{
		Game game = Game.Title().Do("click Settings", "click Controls", "drag 800 300", "click Bigger", "click Back");
		float width = ControlsEditor.width, height = ControlsEditor.height;
		// One click on Bigger gives scale 1.1. Width and height are kept to compare after the
		// restart.
		Assert.Equal(1.1f, ControlsEditor.scale, 3);
		game.Quit();

		Game.Title(clean: false);
		Assert.Equal(width, ControlsEditor.width, 3);
		Assert.Equal(height, ControlsEditor.height, 3);
		Assert.Equal(1.1f, ControlsEditor.scale, 3);
		Assert.Equal(0, ControlsEditor.isOnLeft);
	}

	[Fact]
	public void PauseStopsTheRunAndTheCountdownResumesIt()
	{
		Game game = Game.Title().Do("click Play", "wait 0.5", "click Pause", "tap", "wait 1");
		Assert.Equal(GameState.PAUSED, GameData.gameState);
		// A tap while paused makes no hop: the row stays at the 1 reached by Play.
		Assert.Equal(1, game.Row);

		game.Do("click Resume", "wait 1");
		// One second after Resume the countdown still holds the game paused. It is playing within
		// the next 2.5 s.
		Assert.Equal(GameState.PAUSED, GameData.gameState);
		game.Do("wait 2.5");
		Assert.Equal(GameState.PLAYING, GameData.gameState);
	}

	[Fact]
	public void EscapeGoesBackFromTheCharacterMenu()
	{
		Game.Title().Do("click Characters", "key Escape");

		Assert.Equal(MenuType.START, GameController.curMenuType);
	}

	[Fact]
	public void APadWalksFromTheDeathMenuThroughTheCharacterMenuAndBack()
	{
		// On the death menu two pad downs reach Characters. Action1 opens that menu, RightStick
		// right steps to the next character and Action2 goes back.
		Game game = Game.Title().DieAtScore(1).Do("pad DPad down", "pad DPad down");
		Assert.Contains("highlight: Characters", game.Screen);

		game.Do("pad Action1", "pad RightStick right");
		Assert.Equal("Ellie", game.Text("Name"));

		game.Do("pad Action2");
		Assert.Equal(MenuType.START, GameController.curMenuType);
	}
}

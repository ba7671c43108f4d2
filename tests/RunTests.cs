/*
 * Plays runs from the title screen with scripted input. It checks score, row and lane, map slices,
 * fights with raptors and a rex, the shield, and what a death awards and saves. The later tests
 * check sharing, progress across restarts and the game services. Row and lane give the player's
 * cell on the map.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs of a run: start, hops, the map, fights and deaths.</summary>
public class RunTests
{
	[Fact]
	public void StartOpensTheStartMenuWithTheSaveLoaded()
	{
		Game game = Game.TitleWithSave("numCoins", 250);

		Assert.Equal(MenuType.START, GameController.curMenuType);
		Assert.Contains("buttons: Play, Characters, Weapons, Coins, Settings", game.Screen);
		Assert.Equal("250", game.Text("Coins"));
	}

	[Fact]
	public void PlayHopsForwardATapHopsAgainAndTheMapStreamsAhead()
	{
		Game game = Game.Title().Do("click Play", "wait 0.5");
		Assert.Equal(GameState.PLAYING, GameData.gameState);
		// The hop that Play starts already scores 1; the tap's hop makes 2.
		Assert.Equal(1, GameData.GetScore());

		game.Do("tap", "wait 0.5");

		Assert.Equal(2, GameData.GetScore());
		Assert.Equal(2, game.Row);
		// After two hops the map already has a slice nine rows beyond the player.
		Assert.NotNull(MapGenerator.Instance.SliceAt(game.Row + 9));
	}

	[Fact]
	public void SwipesTurnAndHopSidewaysAndBackAndAnObstacleBlocksAHop()
	{
		// The tutorial's path: lane 5 up to row 3, which opens to lanes 5 to 7; row 4 is blocked at lane 5.
		Game game = Game.Title().Do("click Play", "wait 0.5", "tap", "wait 0.5", "tap", "wait 0.5");
		Assert.Equal(3, game.Row);

		game.Do("tap", "wait 0.5");
		// The hop into the blocked cell leaves the row at 3.
		Assert.Equal(3, game.Row);

		game.Do("swipe right", "wait 0.5");
		Assert.Equal(6, game.Lane);
		game.Do("swipe left", "wait 0.5");
		Assert.Equal(5, game.Lane);
		game.Do("swipe down", "wait 0.5");
		Assert.Equal(2, game.Row);
	}

	[Fact]
	public void TheFirstRunIsTheTutorialAndLaterRunsStartWithAClearing()
	{
		Game game = Game.Title();
		Assert.IsType<Tutorial>(MapGenerator.Instance.SliceAt(0));
		game.Quit();

		Game.Title(clean: false);
		// Quitting keeps the save, and the restarted game starts its map with a Clearing instead
		// of the Tutorial.
		Assert.IsType<Clearing>(MapGenerator.Instance.SliceAt(0));
	}

	[Fact]
	public void AnAttackKillsARaptor()
	{
		Game game = Game.Title().Do("click Play", "wait 0.5");
		// The raptor is put in the cell straight ahead of the player, which the N attack reaches.
		Raptor raptor = Raptor.Create(MapGenerator.Instance.SliceAt(game.Row + 1), game.Lane);

		game.Do("press N", "wait 0.2", "release N");

		Assert.True(raptor == null);
		Assert.False(game.Player.IsDead());
	}

	[Fact]
	public void AStrikeTurnsThePlayerDiagonallyWithoutTouchingTheRaptorInThatCell()
	{
		Game game = Game.Title().Do("click Play", "wait 0.5");
		Raptor.Create(MapGenerator.Instance.SliceAt(game.Row + 1), game.Lane + 1);

		game.Do("press NE", "wait 0.034");

		Assert.Contains("power-ups: Shield 0.9", game.Screen);
	}

	[Fact]
	public void BreakingABarrelBlowsUpTheRaptorAndHurtsThePlayerBesideIt()
	{
		// Down to lane 4, row -2, above a barrel; the raptor stands beside the player, at the barrel's corner.
		Game game = Game.Title().Do("click Play", "wait 0.5", "swipe down", "wait 0.5", "swipe down", "wait 0.5", "swipe down", "wait 0.5", "swipe left", "wait 0.5");
		Raptor raptor = Raptor.Create(MapGenerator.Instance.SliceAt(game.Row), game.Lane + 1);

		game.Do("press S", "wait 0.2", "release S", "wait 0.5");

		Assert.True(raptor == null);
		Assert.Contains("hearts: 2", game.Screen);
	}

	[Fact]
	public void ARexBesideThePlayerFacingItBitesItToDeath()
	{
		Game game = Game.Title().Do("click Play", "wait 0.5");
		Rex rex = PrefabFactory.Instance.CreateRex().GetComponent<Rex>();
		rex.MakeTutorialEnemy(); // stands still where it is put
		// One unit right of the player and facing left, the rex faces the player when the bite
		// plays.
		rex.transform.position = game.Player.GroundPosition() + Vector3.right;
		rex.transform.forward = Vector3.left;

		game.Do("wait 0.1");
		rex.animation.Play("BiteShort");
		game.Do("wait 1");

		Assert.True(game.Player.IsDead());
	}

	[Fact]
	public void GrantStartsWithAShieldMeterAndTheShieldSurvivesACarHit()
	{
		Game game = Game.Title().Do("click Play", "wait 0.5");
		Assert.Contains("power-ups: Shield 0.95", game.Screen);

		// A road laid on the player's row drives its car through the player.
		Road.CreateMudRoad(game.Row, null);
		// Five seconds let the car reach the player; the shield takes the hit and its meter leaves
		// the screen.
		game.Do("wait 5");

		Assert.False(game.Player.IsDead());
		Assert.DoesNotContain("power-ups", game.Screen);
	}

	[Fact]
	public void BitesEndTheRunAndTheDeathMenuAwardsTheScoreAsXpAndSavesTheTopScore()
	{
		Game game = Game.Title().DieAtScore(2);

		Assert.True(game.Player.IsDead());
		Assert.Equal(MenuType.DEATH, GameController.curMenuType);
		// The score of 2 is awarded as XP, leaving 98 to the next level.
		Assert.Equal(98, GameData.GetXPRemaining());
		// Reload reads the prefs back, so the assert checks what was written out.
		PlayerPrefs.Reload();
		Assert.Equal(2, PlayerPrefs.GetInt("topScore"));
	}

	[Fact]
	public void TheBackKeyOnTheDeathMenuDoesNotGrantTheRunAgain()
	{
		Game.Title().DieAtScore(2).Do("key Escape", "wait 2", "click Characters", "key Escape", "key Escape", "wait 2").Quit();

		PlayerPrefs.Reload();
		// xpLevel still holds 2, so backing out of the menus did not award the run's score a
		// second time.
		Assert.Equal(2, PlayerPrefs.GetInt("xpLevel"));
	}
}

/// <summary>Jobs after a run: sharing, progress kept across restarts, and the game services.</summary>
public class AfterRunTests
{
	[Fact]
	public void SharingTheDeathScreenshotReachesTheShareService()
	{
		Game game = Game.Title().DieAtScore(1).Do("click Share", "wait 1", "click ShareImage");

		Assert.Contains("Share to any app", game.Log);
		Assert.Contains("(image 256x256)", game.Log);
	}

	[Fact]
	public void CoinsXpAndTheTopScoreSurviveARestart()
	{
		// The run gains no coins, so 70 coins, 2 XP and the top score of 2 must all come back from
		// the save.
		Game.TitleWithSave("numCoins", 70).DieAtScore(2).Quit();

		Game.Title(clean: false);

		Assert.Equal(70, GameData.GetNumCoins());
		Assert.Equal(98, GameData.GetXPRemaining());
		Assert.Equal(2, GameData.GetTopScore());
	}

	[Fact]
	public void AnAchievementUnlockedSignedOutWaitsAndIsSentOnSignIn()
	{
		Game game = Game.Title();
		GameServiceManager.Instance.UnlockAchievement(AchievementType.CLEVERGIRL);
		// Signed out, the pref is set to 1 and nothing reaches the service. Signing in sends it
		// and sets the pref to 2.
		Assert.Equal(1, PlayerPrefs.GetInt("cleverGirlAchievement"));
		Assert.Empty(UM_GameServiceManager.unlockedAchievements);

		game.DieAtScore(1).Do("click Leaderboard", "click SignIn");

		Assert.Equal(2, PlayerPrefs.GetInt("cleverGirlAchievement"));
		Assert.Contains("cleverGirlAchievement", UM_GameServiceManager.unlockedAchievements);
	}

	[Fact]
	public void ANewTopScoreIsSubmittedToTheLeaderboardWhenSignedIn()
	{
		Game.TitleWithSave("hasLoggedIn", 1).DieAtScore(2);

		// Signed in through the seeded hasLoggedIn pref, the top score of 2 is sent under
		// top_hop_score.
		Assert.Equal(2, UM_GameServiceManager.bestScores["top_hop_score"]);
	}

	[Fact]
	public void AfterARestartSignedInTheLeaderboardShowsTheSavedTopScore()
	{
		Game.TitleWithSave("hasLoggedIn", 1).DieAtScore(2).Quit();

		Game game = Game.Title(clean: false).DieAtScore(1).Do("click Leaderboard");

		// This run scores only 1, so the best of 2 comes from the saved top score.
		Assert.Contains("your best 2", game.Log);
	}
}

/*
 * Checks that a Herder moves only while the game is not paused and is removed past the strip, and
 * that SubmitScore accepts only a score above the top score.
 */
using UnityEngine;
using Xunit;

/// <summary>Rules the jobs rest on: herders, top scores.</summary>
public class RuleTests
{
	[Fact]
	public void AHerderWalksItsWayOnlyWhileTheGameIsNotPausedAndLeavesPastTheStrip()
	{
		World.Clean();
		Herder herder = new GameObject("herder").AddComponent<Herder>();
		herder.Init(new Vector3(-4, 0, 3), Vector3.left, 2);

		Host.Run(0.25f, 0.05f);
		// At 2 for 0.25 s the herder moves 0.5 left, from -4 to -4.5.
		Assert.Equal(-4.5f, herder.transform.position.x, 3);
		GameData.gameState = GameState.PAUSED;
		Host.Run(1, 0.05f);
		Assert.Equal(-4.5f, herder.transform.position.x, 3);

		GameData.gameState = GameState.PLAYING;
		Host.Run(0.5f, 0.05f);
		Assert.True(herder == null);
	}

	[Fact]
	public void OnlyAHigherScoreBecomesTheTopScore()
	{
		World.Clean();
		new GameObject("services").AddComponent<GameServiceManager>();

		Assert.True(GameData.SubmitScore(5));
		// An equal score is turned down as well as a lower one.
		Assert.False(GameData.SubmitScore(5));
		Assert.False(GameData.SubmitScore(3));
		Assert.Equal(5, GameData.GetTopScore());
	}
}

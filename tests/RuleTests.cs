using UnityEngine;
using Xunit;

/// <summary>Rules the jobs rest on: herders, the reward timer, top scores.</summary>
public class RuleTests
{
	[Fact]
	public void AHerderWalksItsWayOnlyWhileTheGameIsNotPausedAndLeavesPastTheStrip()
	{
		World.Clean();
		Herder herder = new GameObject("herder").AddComponent<Herder>();
		herder.Init(new Vector3(-4, 0, 3), Vector3.left, 2);

		Host.Run(0.25f, 0.05f);
		Assert.Equal(-4.5f, herder.transform.position.x, 3);
		GameData.gameState = GameState.PAUSED;
		Host.Run(1, 0.05f);
		Assert.Equal(-4.5f, herder.transform.position.x, 3);

		GameData.gameState = GameState.PLAYING;
		Host.Run(0.5f, 0.05f);
		Assert.True(herder == null);
	}

	[Fact]
	public void TheRewardTimerCountsDownAndEnds()
	{
		World.Clean();
		SampleTimerWiz running = null, over = null;
		Host.Build(() => {
			running = new GameObject("running").AddComponent<SampleTimerWiz>();
			over = new GameObject("over").AddComponent<SampleTimerWiz>();
			over.durationSeconds = 0;
		});

		Assert.Matches("^(09:59|10:00)$", running.GetTimeLeftString());
		Assert.Equal("END", over.GetTimeLeftString());
	}

	[Fact]
	public void OnlyAHigherScoreBecomesTheTopScore()
	{
		World.Clean();
		new GameObject("services").AddComponent<GameServiceManager>();

		Assert.True(GameData.SubmitScore(5));
		Assert.False(GameData.SubmitScore(5));
		Assert.False(GameData.SubmitScore(3));
		Assert.Equal(5, GameData.GetTopScore());
	}
}

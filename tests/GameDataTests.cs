/*
 * Checks GameData's static progress: how added XP turns into a level and the XP left to the next
 * one. It also checks that what one session saves is loaded when the next GameData starts.
 */
using UnityEngine;
using Xunit;

public class GameDataTests
{
	[Fact]
	public void XpLevelsFollowTheCumulativeThresholds()
	{
		World.Clean();
		new GameObject("Game").AddComponent<GameData>();

		GameData.AddXP(250);
		Assert.Equal(1, GameData.GetPlayerXPLevel());
		// 250 XP gives level 1, 50 short of the 200 this level asks for. The further 350 then
		// reach level 3.
		Assert.Equal(200, GameData.GetXPNeeded());
		Assert.Equal(50, GameData.GetXPRemaining());

		GameData.AddXP(350);
		Assert.Equal(3, GameData.GetPlayerXPLevel());
	}
}

public class GameDataSaveTests
{
	[Fact]
	public void StartLoadsWhatThePreviousSessionSaved()
	{
		World.Clean();
		new GameObject("Game").AddComponent<GameData>();
		Host.Step(0.1f);
		Assert.Equal(1, GameData.numSessions);
		GameData.AddCoins(120);
		GameData.AddXP(250);
		GameData.UnlockCharacter(CharacterType.SAM);
		new GameObject("Services").AddComponent<GameServiceManager>();
		Assert.True(GameData.SubmitScore(42));

		World.Restart();
		new GameObject("Game").AddComponent<GameData>();
		// Right after AddComponent the new GameData holds no coins. The save is read only once a
		// frame runs, as the asserts after the step show.
		Assert.Equal(0, GameData.GetNumCoins());
		Host.Step(0.1f);

		Assert.Equal(120, GameData.GetNumCoins());
		Assert.Equal(1, GameData.GetPlayerXPLevel());
		Assert.Equal(42, GameData.GetTopScore());
		Assert.Equal(1, GameData.GetCharacterTrophiesCollected(CharacterType.SAM));
		Assert.Equal(2, GameData.numSessions);
	}
}

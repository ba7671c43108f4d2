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
		Assert.Equal(200, GameData.GetXPNeeded());
		Assert.Equal(50, GameData.GetXPRemaining());

		GameData.AddXP(350);
		Assert.Equal(3, GameData.GetPlayerXPLevel());
	}
}

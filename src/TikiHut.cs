/*
 * Breaks like any obstacle, then unlocks the GOTTAGO achievement.
 */
using UnityEngine;

public class TikiHut : Obstacle
{
	protected override void Break()
	{
		base.Break();
		GameServiceManager.Instance.UnlockAchievement(AchievementType.GOTTAGO);
	}
}

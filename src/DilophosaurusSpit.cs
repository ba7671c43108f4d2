using UnityEngine;

public class DilophosaurusSpit : EnemyProjectile 
{	
	/// <summary>
	/// Killing with spit unlocks the same achievement as a killing bite.
	/// </summary>
	protected override void OnPlayerKilled()
	{
		if(GameData.curCharacter == 6 && Jungle.rainy)
		{
			GameServiceManager.Instance.UnlockAchievement(AchievementType.MAGICWORD);
		}
	}
}

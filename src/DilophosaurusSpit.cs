/*
 * A projectile whose player-kill hook grants an achievement when NED is the character and it is
 * raining.
 */
using UnityEngine;

public class DilophosaurusSpit : EnemyProjectile 
{	
	protected override void OnPlayerKilled()
	{
		if(GameData.curCharacter == (int) CharacterType.NED && Jungle.rainy)
		{
			GameServiceManager.Instance.UnlockAchievement(AchievementType.MAGICWORD);
		}
	}
}

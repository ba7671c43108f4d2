/*
 * A Hero whose primary attack spawns the primaryAttackEffect prefab. If that prefab carries a
 * Projectile, it is started from PrimaryAttackTransform with the primary damage, force and impact
 * values. The secondary attack does nothing.
 */
using UnityEngine;

/**
 * primary attack, secondary attack, and switch to
 */
public class ProjectileHero : Hero
{
	public GameObject primaryAttackEffect;
	public GameObject secondaryAttackEffect;
	public Piercing primaryAttackPiercing;
	public Piercing secondaryAttackPiercing;
	
	protected override void primaryAttack (Vector3 shotOrigin, Vector3 direction)
	{
		Debug.Log ("primary");
		//give the primary effect to the shot
		if (primaryAttackEffect != null)
		{
			// The effect is spawned at the hero's own transform, then moved by Init to the primary
			// attack transform's position.
			GameObject shot = Instantiate (primaryAttackEffect, transform.position, transform.rotation) 
				as GameObject;
			
			Projectile projectile = shot.GetComponent <Projectile> ();
			if (projectile != null)
			{
				Vector3 ppos = PrimaryAttackTransform ().position;
				projectile.Init (ppos, 
								 direction,
								 primaryAttackDamage,
								 primaryAttackForceMultiplier,
								 primaryAttackImpactStrength,
								 0);
				
				// The sound plays only when a Projectile component was found, so an effect prefab
				// without one spawns silently.
				PlayPrimaryAttackSound ();
			}
		}
	}
	
	protected override void secondaryAttack (Vector3 shotOrigin, Vector3 direction)
	{
	}
}

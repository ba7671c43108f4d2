/*
 * Fires an instant piercing beam as the primary attack. Hits along the ray are handled
 * nearest-first, damaging enemies, turrets and obstacles until one of them stops the beam. The
 * beam visual and an impact effect are then placed where the beam ended. Each distinct kill is
 * reported once to GameServiceManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeamHero : Hero 
{
	/// <summary>
	/// Bit mask that limits which physics layers the beam ray can hit.
	/// </summary>
	private const int layerMask = 402656768;

	public GameObject primaryAttackEffect;
	public GameObject secondaryAttackEffect;

	public Piercing primaryAttackPiercing;
	public Piercing secondaryAttackPiercing;

	public GameObject primaryImpactEffect;
	public GameObject secondaryImpactEffect;

	protected override void primaryAttack (Vector3 shotOrigin, Vector3 direction)
	{
	Debug.Log ("primary");

		if (primaryAttackEffect != null)
		{
			GameObject attackEffect = Instantiate (primaryAttackEffect,this.transform.position,this.transform.rotation) as GameObject;
			
			Beam beam = attackEffect.GetComponent<Beam>();
			if (beam != null)
			{

				
				Vector3 muzzle = PrimaryAttackTransform().position;
				
				// Distance from the shot origin to the muzzle along the aim direction. Hit
				// distances are measured from the origin, so this is subtracted to place points
				// from the muzzle. Example: with the muzzle 0.5 ahead and a hit at 3, the end
				// lands 2.5 past the muzzle.
				float radius = Vector3.Project(muzzle-shotOrigin,direction).magnitude;

				List<GameObject> killedObjects = new List<GameObject>();
				int numKills = 0;

				PlayPrimaryAttackSound();
				
				List<GameObject> hitObjects = new List<GameObject>();
				
				Vector3 dir = direction;
				
				// Default end point when nothing stops the beam: full range from the muzzle.
				Vector3 end = muzzle+dir*primaryAttackRange;
	
				RaycastHit[] hits;
				List<RaycastHit> hitList = new List<RaycastHit> ();
				hits = Physics.RaycastAll(shotOrigin,dir,primaryAttackRange,layerMask);
				foreach(RaycastHit i in hits)
				{
					hitList.Add(i);
				}

				bool pierceEnded = false;
				// RaycastAll returns hits in no set order, so each pass picks the nearest
				// remaining hit and removes it at the end, giving near-to-far processing.
				while(hitList.Count > 0 && !pierceEnded)
				{
					RaycastHit closestHit = hitList[0];
					foreach (RaycastHit i in hitList)
					{
						if (i.distance < closestHit.distance)
							closestHit = i;
					}

					Enemy enemy = closestHit.collider.gameObject.GetComponent<Enemy>();
					Turret turret = closestHit.collider.gameObject.GetComponentInParent<Turret>();
					if (turret == null)
						turret = closestHit.collider.GetComponent<Turret>();
					
					// hitObjects keeps an object that has several colliders on the ray from being
					// damaged twice. Enemy is checked before turret.
					if (enemy != null && !hitObjects.Contains(enemy.gameObject))
					{

						hitObjects.Add(enemy.gameObject);
						bool killed = enemy.Damage(primaryAttackDamage,closestHit.point,dir*100f*primaryAttackForceMultiplier,primaryAttackDestructionEffect,true);
						if (killed)
						{
							if (!killedObjects.Contains(enemy.gameObject))
							{
								killedObjects.Add(enemy.gameObject);
								GameServiceManager.Instance.RecordKill();
								++numKills;
							}
						}
						// Enemies stop the beam under None or Flesh piercing, while turrets stop
						// it only under None.
						if (primaryAttackPiercing == Piercing.None || primaryAttackPiercing == Piercing.Flesh)
						{
							end = muzzle+dir*(closestHit.distance-radius);
							
							pierceEnded = true;
						}
					}
					else if (turret != null && !hitObjects.Contains(turret.gameObject))
					{

						hitObjects.Add(turret.gameObject);
						bool killed = turret.Damage(primaryAttackDamage);
						if (killed)
						{
							if (!killedObjects.Contains(turret.gameObject))
							{
								killedObjects.Add(turret.gameObject);
								GameServiceManager.Instance.RecordKill();
								++numKills;
							}
						}
						if (primaryAttackPiercing == Piercing.None)
						{
							end = muzzle+dir*(closestHit.distance-radius);
							pierceEnded = true;
						}
					}
					else
					{
						Obstacle obstacle = closestHit.collider.gameObject.GetComponent<Obstacle>();
						if (obstacle != null)
						{
							obstacle.Hit(primaryAttackDamage,primaryAttackImpactStrength);

							// Obstacles take damage even when pierced; CanPierce decides whether
							// the beam carries on.
							if (!obstacle.CanPierce(primaryAttackPiercing))
							{
								end = closestHit.point;
								end = muzzle+dir*(closestHit.distance-radius);
								pierceEnded = true;
							}
						}
					}
					hitList.Remove(closestHit);
				}
				
				beam.Init(muzzle,end,0);
				
				if (primaryImpactEffect != null)
				{
					Instantiate (primaryImpactEffect,end,Quaternion.LookRotation(dir));
				}
			}
		}
	}
	protected override void secondaryAttack (Vector3 shotOrigin, Vector3 direction)
	{

	}
}

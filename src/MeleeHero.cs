using UnityEngine;
using System.Collections.Generic;


// a hero that strikes nearby enemies with a short-range but very powerful melee attack
public class MeleeHero : Hero {

	/// <summary>
	/// Radius of the swept sphere, in world units; a wider sweep catches targets slightly off the
	/// swipe line.
	/// </summary>
	private const float meleeSphereRadius = 0.25f;
    
    // collisions are only checked against layers 9, 10, 11, 27 and 28
    private const int layerMask = ((1 << 9) | (1 << 10) | (1 << 11) | (1 << 27) | (1 << 28));
    
    public GameObject[] primaryAttackEffects;
    public GameObject[] secondaryAttackEffects;

	/// <summary>
	/// Strikes at most one thing: the nearest collider swept within primaryAttackRange. If nothing
	/// is in the sweep, only the miss sound plays.
	/// </summary>
	protected override void primaryAttack(Vector3 origin, Vector3 direction ) {
        List<GameObject> enemiesKilledThisTurn = new List<GameObject>();
        int numKillsThisTurn = 0;

        // we keep track of the objects we've already affected, because a spherecast might 'hit' them multiple times
        List<GameObject> objectsHitThisTurn = new List<GameObject>();

        // spherecast handles 'prediction' into the direction we're swiping (the last thing the player touched this frame) to ensure a hit
        
        // Start by spherecasting
        RaycastHit[] hits;
        // SphereCastAll returns hits in no guaranteed order, so they are copied into a list from
        // which the nearest is picked repeatedly.
        List<RaycastHit> hitCollection = new List<RaycastHit>();
        hits = Physics.SphereCastAll(origin, meleeSphereRadius, direction, primaryAttackRange, layerMask);

        // then put it all in a list that we can sort.
        foreach ( RaycastHit hit in hits ) {
            hitCollection.Add(hit);
        }
        
        // Every branch below sets this, so the loop ends after the first hit is processed,
        // whatever kind of object it was.
        bool hitSomething = false;
        // continually go through our list of hits, ordering them from 'closest' to 'furthest' along the spherecast
        while (hitCollection.Count > 0 && !hitSomething) {
            // Linear search for the smallest distance; with n hits this is O(n) per pass, and only
            // one pass normally runs.
            RaycastHit closestHit = hitCollection[0];
            // find the closest remaining hit
            foreach ( RaycastHit hit in hitCollection ) {
                if (hit.distance < closestHit.distance) {
                    closestHit = hit;
                }
            }
            
            // at this point closestHit is the closest thing that the spherecast has swept over.
            // Get the hit object and find which components we care about
            Enemy enemy = closestHit.collider.gameObject.GetComponent<Enemy>();
            // A turret's collider may sit on a child object, so parents are searched first.
            Turret turret = closestHit.collider.gameObject.GetComponentInParent<Turret>();
            //if no Turret was found in the parents, check the collider itself
            if (turret == null) {
                turret = closestHit.collider.GetComponent<Turret>();
            }


            // An enemy wins over a turret when one collider has both; an already-hit enemy drops
            // through to the turret and obstacle checks.
            if ( ( enemy != null ) && !objectsHitThisTurn.Contains( enemy.gameObject ) ) {
                // if we hit an enemy...
                
                // mark the enemy as hit
                objectsHitThisTurn.Add(enemy.gameObject);
                
                // hit the enemy
                bool killed = enemy.Damage( primaryAttackDamage , closestHit.point , direction * 100 * primaryAttackForceMultiplier , primaryAttackDestructionEffect , true );

                // The Contains check keeps one object from being counted as a kill twice in one
                // attack.
                if ( killed && !enemiesKilledThisTurn.Contains( enemy.gameObject ) ) {
                    // track the enemies we've killed this shot (hit can go through multiple enemies)
                    enemiesKilledThisTurn.Add( enemy.gameObject );
                    GameServiceManager.Instance.RecordKill();
                    numKillsThisTurn++;
                }

                PlayPrimaryAttackSound();
                hitSomething = true;

                if ( primaryAttackEffects.Length > 0 ) {
                    Instantiate( primaryAttackEffects[ Random.Range( 0 , primaryAttackEffects.Length ) ] , closestHit.point , transform.rotation );
                }
            }
            else if (( turret != null ) && !objectsHitThisTurn.Contains(turret.gameObject)) {
                // if we hit a turret...

                // mark the turret as hit
                objectsHitThisTurn.Add(turret.gameObject);

                // hit the turret
                bool killed = turret.Damage( primaryAttackDamage );

                if ( killed && !enemiesKilledThisTurn.Contains( turret.gameObject ) ) {
                    // track the enemies we've killed this shot (hit can go through multiple enemies)
                    enemiesKilledThisTurn.Add( turret.gameObject );
                    GameServiceManager.Instance.RecordKill();
                    numKillsThisTurn++;
                }

                PlayPrimaryAttackSound();
                hitSomething = true;

                if ( primaryAttackEffects.Length > 0 ) {
                    Instantiate( primaryAttackEffects[ Random.Range( 0 , primaryAttackEffects.Length ) ] , closestHit.point , transform.rotation );
                }
            }
            else {
                // Any other collider on the mask still counts as a hit, with sound and effect,
                // even without an Obstacle component.
                Obstacle obstacle = closestHit.collider.gameObject.GetComponent<Obstacle>();
                if ( obstacle != null ) {
                    obstacle.Hit( primaryAttackDamage , primaryAttackImpactStrength );
                }

                PlayPrimaryAttackSound();
                hitSomething = true;

                if ( primaryAttackEffects.Length > 0 ) {
                    Instantiate( primaryAttackEffects[ Random.Range( 0 , primaryAttackEffects.Length ) ] , closestHit.point , transform.rotation );
                }
            }

            // we've marked this hit thing, remove it from our list
            hitCollection.Remove( closestHit );
        }

        // if we didn't hit anything, play the miss sound
        if ( !hitSomething ) {
            PlayPrimaryAttackMissSound();
        }
	}

	/// <summary>
	/// Left empty, so the secondary attack does nothing for this hero.
	/// </summary>
	protected override void secondaryAttack( Vector3 shotOrigin , Vector3 direction ) {
	}
}

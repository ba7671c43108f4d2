/*
 * Gives an Enemy two attacks and its grid movement. Attack prefers a ranged spit when the player
 * is in primary range with a clear line, then a close swipe, and otherwise squares its facing to
 * the nearest axis. Each chosen attack sets its cooldown, turnDirection and isAttacking, then
 * starts a coroutine. The coroutine plays a warning pose after a quarter of the warning period and
 * resolves the attack after the remaining three quarters, where movement cooldown and isAttacking
 * are set again. ChooseDirection picks an axis step toward the player, skipping directions already
 * in failedDirections and recording each pick there.
 */
using UnityEngine;
using System.Collections;


public class NuclearMonster : Enemy
{
	/// <summary>
	/// Used by Grab's linecast, so the swipe only reports colliders on this layer.
	/// </summary>
	private const int grabLayerMask = 256; //Player layer
	/// <summary>
	/// This is the layer mask for Attack's line-of-sight test: any hit on these layers between
	/// monster and player blocks the spit.
	/// </summary>
	private const int spitLayerMask = 1024;
	
	
	/// <summary>
	/// Spit uses only this transform's position; the projectile's direction comes from the body's
	/// forward.
	/// </summary>
	public Transform mouthTransform; //transform where the attacks come from, and head rotation resides
	
	public AudioClip spitAudio; //when a projectile spit is launched
	public AudioClip swipeHitAudio; //when this guy's swipe connects
	public AudioClip swipeMissAudio; //when this guy's swipe doesn't connect
	
	/// <summary>
	/// If this or mouthTransform is unassigned, Spit creates no projectile and plays no spit sound,
	/// but it still ends the attack.
	/// </summary>
	public GameObject spitProjectile; //prefab of the projectile
	
	
	protected override void Start ()
	{
		base.Start ();
	}
	

	#region protected override bool Attack
	/// <summary>
	/// Returns true only when an attack was started on this call. Distance is measured on the
	/// ground plane (y zeroed), and both range bounds are exclusive. For example, with a primary
	/// range of 2 to 8, a player at exactly 8 falls through to the swipe check.
	/// </summary>
	protected override bool Attack ()
	{
		if (player == null)
		{
			TurnToGrid();
			return false;
		}
		
		
		Vector3 playerTranslation = player.GroundTarget () - groundPosition;
		playerTranslation.y = 0;
		float dist = playerTranslation.magnitude;
		RaycastHit hit;
		
		//favor the spit attack first
		if (!primaryAttackCoolingDown && dist > minPrimaryAttackRange && dist < maxPrimaryAttackRange  &&
			!Physics.Linecast (groundPosition + Vector3.up * 0.5f, player.GroundTarget () + Vector3.up * 0.5f, out hit, spitLayerMask))
		{
			// The cooldown spans the whole attack plus a random gap. For example, a warning of 1,
			// a duration of 0.5 and a range of 2 to 4 allow the next spit after 3.5 to 5.5
			// seconds.
			primaryAttackCoolDownRemaining = primaryAttackWarningPeriod + primaryAttackDuration + 
									Random.Range (minPrimaryAttackPeriod, maxPrimaryAttackPeriod);
			primaryAttackCoolingDown = true;
			
			// Movement cooldown is cleared for now; Spit sets it again (0.5 s, cooling) when the
			// attack resolves.
			movementCoolDownRemaining = 0.5f;
			movementCoolingDown = false;
			
			// Only the facing is aimed at the player here. The shot later flies along
			// transform.forward, so it goes wherever the turn has brought the body by then.
			turnDirection = playerTranslation.normalized;
			isTurning = true;
			isAttacking = true;
			
			StartCoroutine (WarnAndSpit ());
			
			return true;
		}
		else if (!secondaryAttackCoolingDown && dist > minSecondaryAttackRange && dist < maxSecondaryAttackRange)
		{
			// The swipe gets no line-of-sight test here; Grab does its own linecast when it
			// resolves.
			secondaryAttackCoolDownRemaining = secondaryAttackWarningPeriod + secondaryAttackDuration +
									Random.Range (minSecondaryAttackPeriod, maxSecondaryAttackPeriod);
			secondaryAttackCoolingDown = true;
			
			// Grab sets the movement cooldown afterwards: 2 s on a hit, 0.5 s on a miss.
			movementCoolDownRemaining = 0.0f;
			movementCoolingDown = false;
		
			turnDirection = playerTranslation.normalized;
			isTurning = true;
			isAttacking = true;
			
			StartCoroutine (WarnAndGrab ());
		
			return true;
		}
		else //didn't attack
		{
			// Neither attack was possible, so the facing snaps to an axis instead of staying
			// angled toward the player.
			TurnToGrid ();
			return false;
		}
	}
	#endregion
	
	/// <summary>
	/// Rounds turnDirection to its dominant horizontal axis, and ties between |x| and |z| go to z.
	/// For example, (0.6, 0, -0.8) becomes back, (-0.9, 0, 0.1) becomes left, and a zero vector
	/// becomes forward.
	/// </summary>
	private void TurnToGrid()
	{
		if (Mathf.Abs (turnDirection.x) > Mathf.Abs (turnDirection.z))
		{
			if (turnDirection.x < 0)
			{
				turnDirection = Vector3.left;
			}
			else
			{
				turnDirection = Vector3.right;
			}
		}
		else
		{
			if (turnDirection.z < 0)
			{
				turnDirection = Vector3.back;
			}
			else 
			{
				turnDirection = Vector3.forward;
			}
		}
		
		isTurning = true;
	}
	
	
	#region attack methods
	
	
	/// <summary>
	/// The warning period is split 25/75. For example, a 2 s period shows the warning pose at 0.5 s
	/// and resolves the grab 2 s after Attack.
	/// </summary>
	private IEnumerator WarnAndGrab ()
	{
		//warn 1
		yield return new WaitForSeconds (secondaryAttackWarningPeriod*0.25f);
		WarnGrab ();
		
		//grab
		yield return new WaitForSeconds (secondaryAttackWarningPeriod*0.75f);
		
		Grab ();
	}
	
	/// <summary>
	/// Same timing as WarnAndGrab, but driven by the primary warning period.
	/// </summary>
	private IEnumerator WarnAndSpit ()
	{
		//warn 1
		yield return new WaitForSeconds (primaryAttackWarningPeriod*0.25f);
		WarnSpit ();
		
		//spit
		yield return new WaitForSeconds (primaryAttackWarningPeriod*0.75f);
		
		Spit ();
	}
	
	private void WarnGrab()
	{
		// An empty pose name only skips the animation; the attack still resolves on schedule.
		if (secondaryAttackPose != string.Empty)
		{
			//do animation for warning
			animation.Play (secondaryAttackPose);
		}
	}
	
	private void WarnSpit()
	{
		if (primaryAttackPose != string.Empty)
		{
			//do animation for warning
			animation.Play (primaryAttackPose);
		}
	}
	
	/// <summary>
	/// Resolves the swipe as a linecast straight ahead from half a unit above the ground position
	/// out to maxSecondaryAttackRange. It hits whatever is in front now, not where the player stood
	/// when Attack chose it.
	/// </summary>
	private void Grab()
	{
		isAttacking = false;
		RaycastHit hit;
		
		if (Physics.Linecast (groundPosition + Vector3.up * 0.5f, 
							   groundPosition + Vector3.up * 0.5f + transform.forward.normalized * maxSecondaryAttackRange, 
							   out hit, grabLayerMask))
		{
			//the line cast hit a part of the player
			//make them get hurt
			MainPlayer.Instance.Damage (secondaryAttackDamage, false);
			
			// Damage goes to MainPlayer.Instance, not to the collider that was hit. A hit holds
			// movement for 2 s, against 0.5 s on a miss.
			movementCoolDownRemaining = 2.0f;
			movementCoolingDown = true;
			
			//play sound
			if (swipeHitAudio != null)
			{
				audio.PlayOneShot (swipeHitAudio);
			}
		}
		else
		{
			//play sound
			movementCoolDownRemaining = 0.5f;
			movementCoolingDown = true;
			
			if (swipeMissAudio != null)
			{
				audio.PlayOneShot (swipeMissAudio);
			}
		}
		
		
		if (secondaryAttackAnimation != string.Empty)
		{
			//do animation for real
			animation.Play (secondaryAttackAnimation);
		}
	}
	
	private void Spit()
	{
		Vector3 forward = transform.forward;
		
		if (mouthTransform != null && spitProjectile != null)
		{	
			//spit at the player
			GameObject spit = Instantiate (spitProjectile) as GameObject;
			EnemyProjectile projectile = spit.GetComponent <EnemyProjectile> ();
			// Init receives the mouth position as the origin, replacing wherever Instantiate
			// placed the prefab.
			projectile.Init (mouthTransform.position, forward);
			
			//play sound
			if (spitAudio != null)
			{
				audio.PlayOneShot (spitAudio);
			}
		}
		
		// These lines run even when no projectile was spawned, so the monster always leaves the
		// attacking state.
		movementCoolDownRemaining = 0.5f;
		movementCoolingDown = true;
		isAttacking = false;
		
		if (primaryAttackAnimation != string.Empty)
		{
			//do animation for real
			animation.Play (primaryAttackAnimation);
		}
	}
	#endregion
	
	#region protected override Vector3 ChooseDirection()
	/// <summary>
	/// Returns one axis step and appends its Direction to failedDirections, so later calls after
	/// failed moves try the next option in priority order. If every option in the matched branch is
	/// already listed, it returns Vector3.zero and adds Direction.None.
	/// </summary>
	protected override Vector3 ChooseDirection()
	{
		Vector3 newDir = Vector3.zero;
		Direction newDirection = Direction.None;
		
		//get the vector to the player
		Vector3 playerTranslation = player.transform.position - groundPosition;
		
		// Standing on a floater overrides both chasing and the failure history: the result is
		// always back.
		if (curFloater != null)//on the goo, move back to center
		{
			newDir = Vector3.back; //hang out at the back wall
			newDirection = Direction.Back;
			
		}
		else if (slice.Index () == player.SliceIndex () && !player.IsDead ())
		{	
			//first, try to move left or right
			
			if (playerTranslation.x < 0 && !(failedDirections.Contains (Direction.Left)))
			{
				// In the same slice as the player, it tries sideways first (left only when the
				// player is to the left, otherwise right), then back, then forward.
				newDir = Vector3.left;
				newDirection = Direction.Left;
			}
			else if (!(failedDirections.Contains (Direction.Right)))
			{
				newDir = Vector3.right;
				newDirection = Direction.Right;
			}
			else if (!(failedDirections.Contains (Direction.Back)))
			{
				newDir = Vector3.back;
				newDirection = Direction.Back;
			}
			else if (!(failedDirections.Contains (Direction.Forward)))
			{
				newDir = Vector3.forward;
				newDirection = Direction.Forward;
			}
		}
		else if (slice.Index () < player.SliceIndex () && !player.IsDead ())
		{
			//first, try to go up
			if (!failedDirections.Contains (Direction.Forward))
			{
				// When the monster's slice index is lower than the player's, forward comes first,
				// then sideways, then back.
				newDir = Vector3.forward;
				newDirection = Direction.Forward;
			}
			else if (playerTranslation.x < 0 && !(failedDirections.Contains (Direction.Left)))
			{
				newDir = Vector3.left;
				newDirection = Direction.Left;
			}
			else if (!(failedDirections.Contains (Direction.Right)))
			{
				newDir = Vector3.right;
				newDirection = Direction.Right;
			}
			else if (!(failedDirections.Contains (Direction.Back)))
			{
				newDir = Vector3.back;
				newDirection = Direction.Back;
			}
		}
		else if (Mathf.Round (groundPosition.x) == Mathf.Round (player.transform.position.x) && !player.IsDead ())
		{
			//special down condition: aligned to the player's x position
			//first, try to go down
			if (!failedDirections.Contains (Direction.Back))
			{
				// This branch means the monster's slice is above the player's but the rounded x
				// values match, so it tries back first. For example, x 3.4 and 2.6 both round to
				// 3.
				newDir = Vector3.back;
				newDirection = Direction.Back;
			}
			else if (playerTranslation.x < 0 && !(failedDirections.Contains (Direction.Left)))
			{
				newDir = Vector3.left;
				newDirection = Direction.Left;
			}
			else if (!(failedDirections.Contains (Direction.Right)))
			{
				newDir = Vector3.right;
				newDirection = Direction.Right;
			}
			else if (!(failedDirections.Contains (Direction.Forward)))
			{
				newDir = Vector3.forward;
				newDirection = Direction.Forward;
			}
		}
		else if (Mathf.Abs (playerTranslation.x) > Mathf.Abs (playerTranslation.z))
		{
			//move left or right
			if (playerTranslation.x < 0 && !failedDirections.Contains (Direction.Left))
			{
				// Otherwise it follows the larger of |x| and |z|, and a dead player also lands
				// here. For example, an offset of (-5, 0, 2) tries left, skips right and back,
				// then tries forward.
				newDir = Vector3.left;
				newDirection = Direction.Left;
			}
			else if (playerTranslation.x > 0 && !failedDirections.Contains (Direction.Right))
			{
				newDir = Vector3.right;
				newDirection = Direction.Right;
			}
			else if (playerTranslation.z < 0 && !failedDirections.Contains (Direction.Back))
			{
				newDir = Vector3.back;
				newDirection = Direction.Back;
			}
			else if (!failedDirections.Contains (Direction.Forward))
			{
				newDir = Vector3.forward;
				newDirection = Direction.Forward;
			}
			
			
		}
		else 
		{
			//try to move back or forward
			if (playerTranslation.z < 0 && !failedDirections.Contains (Direction.Back))
			{
				// Ties between |x| and |z| land here; a zero offset skips the first three tests
				// and tries right.
				newDir = Vector3.back;
				newDirection = Direction.Back;
			}
			else if (playerTranslation.z > 0 && !failedDirections.Contains (Direction.Forward))
			{
				newDir = Vector3.forward;
				newDirection = Direction.Forward;
			}
			else if (playerTranslation.x < 0 && !failedDirections.Contains (Direction.Left))
			{
				newDir = Vector3.left;
				newDirection = Direction.Left;
			}
			else if (!failedDirections.Contains (Direction.Right))
			{
				newDir = Vector3.right;
				newDirection = Direction.Right;
			}
		}
		
		failedDirections.Add (newDirection);
		
		return newDir;
	}
	#endregion
	
}

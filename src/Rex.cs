/*
 * Large enemy limited to one at a time, with spawns spaced both by slice distance and by time
 * through static state. TryCreate checks those limits, places the Rex at a random column and sets
 * the next allowed slice; OnDestroy and ResetRexState clear the one-at-a-time flag. Its attack
 * follows a timed warning and bite, but Bite does no ray test. It pauses movement, plays the hit
 * sound and picks a short or long animation by distance. EnableBiting and DisableBiting switch the
 * damage and gib-eater colliders.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Rex : Enemy
{
	private const int biteLayerMask = 1 << 8;
	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so the gap to the next Rex is 50 to
	/// 79 slices.
	/// </summary>
	private const int minRexPhysicalSpacing = 50; // in slice lengths
	private const int maxRexPhysicalSpacing = 80; // in slice lengths
	/// <summary>
	/// At least this many seconds of Time.time must pass between spawns.
	/// </summary>
	private const float minRexTemporalSpacing = 15; // in seconds
	
	public Collider damageCollider;
	public Collider gibEaterCollider;
	
	public string shortAttackAnim = string.Empty;
	public string longAttackAnim = string.Empty;
	public AudioClip biteHitAudio;
	public AudioClip biteMissAudio;
	
	private static bool rexExists;
	
	/// <summary>
	/// No Rex may spawn below this slice index; each spawn pushes it further ahead.
	/// </summary>
	private static int nextRexIndex = 65;
	private static float lastRexTime;
	
	public void EnableBiting()
	{
		// Each collider is optional; a missing one is skipped.
		if(damageCollider != null)
		{
			damageCollider.enabled = true;
		}
		if(gibEaterCollider != null)
		{
			gibEaterCollider.enabled = true;
		}
	}
	
	public void DisableBiting()
	{
		if(damageCollider != null)
		{
			damageCollider.enabled = false;
		}
		if(gibEaterCollider != null)
		{
			gibEaterCollider.enabled = false;
		}
	}
	
	public static void ResetRexState()
	{
		// Restores all three spawn limits to their starting values.
		lastRexTime = 0;
		rexExists = false;
		nextRexIndex = 65;
	}
	
	public static Rex TryCreate(Slice slice)
	{
		if(rexExists)
			return null;
		
		// Example: after a spawn at slice 70 with a drawn gap of 60, slices below 130 are refused,
		// as is any slice within 15 seconds of that spawn.
		if(slice.Index() < nextRexIndex || Time.time - lastRexTime < minRexTemporalSpacing)
			return null;
		
		// Integer column from -5 to 14; unlike Raptor, no column is claimed.
		int x = UnityEngine.Random.Range(-5, 15);
		
		GameObject go = PrefabFactory.Instance.CreateRex();
		Rex r = go.GetComponent<Rex>();
		r.transform.position = new Vector3(x, slice.SurfaceHeight(), slice.Index());
		r.groundPosition = r.transform.position;
		r.groundTarget = r.groundPosition;
		r.slice = slice;
		r.targetSlice = slice;
		slice.AddEnemy(r);
		rexExists = true;
		nextRexIndex = slice.Index() + UnityEngine.Random.Range(minRexPhysicalSpacing, maxRexPhysicalSpacing);
		lastRexTime = Time.time;
		
		return r;
	}
	
	protected override void OnDestroy()
	{
		// Frees the single-Rex slot so TryCreate can spawn the next one.
		rexExists = false;
		base.OnDestroy();
	}
	
	protected override void Start()
	{
		base.Start();
		// Biting colliders start off; only EnableBiting turns them on.
		DisableBiting();
	}
	
	protected override bool Attack()
	{
		if(player == null)
		{
			TurnToGrid();
			return false;
		}
		Vector3 disp = player.GroundTarget() - groundPosition;
		disp.y = 0;
		float dist = disp.magnitude;
		if(!primaryAttackCoolingDown && dist > minPrimaryAttackRange && dist < maxPrimaryAttackRange)
		{
			// Cooldown is the warning period plus the attack duration plus a random rest drawn
			// between the minimum and maximum attack periods.
			primaryAttackCoolDownRemaining = primaryAttackWarningPeriod + primaryAttackDuration + UnityEngine.Random.Range(minPrimaryAttackPeriod, maxPrimaryAttackPeriod);
			primaryAttackCoolingDown = true;
			movementCoolDownRemaining = 0;
			movementCoolingDown = false;
			turnDirection = disp.normalized;
			isTurning = true;
			isAttacking = true;
			
			StartCoroutine(WarnAndBite());
			return true;
		}
		else
		{
			TurnToGrid();
			return false;
		}
	}
	
	private void TurnToGrid()
	{
		// Snaps facing to the dominant axis, with ties going to z.
		if(Mathf.Abs(turnDirection.x) > Mathf.Abs(turnDirection.z))
		{
			if(turnDirection.x < 0)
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
			if(turnDirection.z < 0)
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
	
	private IEnumerator WarnAndBite()
	{
		// The warning pose shows at a quarter of the warning period, and the bite lands at its
		// end.
		yield return new WaitForSeconds(primaryAttackWarningPeriod * .25f);
		WarnBite();
		yield return new WaitForSeconds(primaryAttackWarningPeriod * .75f);
		Bite();
	}
	
	private void WarnBite()
	{
		if(primaryAttackPose != string.Empty)
		{
			animation.Play(primaryAttackPose);
		}
	}
	
	private void Bite()
	{
		isAttacking = false;
		// Every bite freezes movement for 2 seconds and plays the hit sound.
		movementCoolDownRemaining = 2.0f;
		movementCoolingDown = true;
		
		if(biteHitAudio != null)
		{
			audio.PlayOneShot(biteHitAudio);
		}
		
		string attackAnimName = string.Empty;
		Vector3 disp = player.GroundPosition() - groundPosition;
		disp.y = 0;
		// Flat distance picks the animation: 2.0 units plays longAttackAnim, while 1.5 plays
		// shortAttackAnim.
		if(disp.magnitude > 1.6f)
		{
			attackAnimName = longAttackAnim;
		}
		else
		{
			attackAnimName = shortAttackAnim;
		}
		
		if(attackAnimName != string.Empty) { animation.Play(attackAnimName); }
	}
	
	protected override Vector3 ChooseDirection()
	{
		if(player.IsDead())
		{
			// With the player dead it walks sideways only: left when x is below 5, right
			// otherwise.
			if(groundPosition.x < 5)
				return Vector3.left;
			else
				return Vector3.right;
		}
		
		Vector3 choice = Vector3.zero;
		Direction dir = Direction.None;
		Vector3 vectorToPlayer = player.transform.position - groundPosition; 
		
		// Same ranking as Raptor: floater, then same slice, then behind the player's slice, then
		// same column, then the larger axis, each skipping directions already recorded as failed.
		if(this.curFloater != null)
		{
			choice = Vector3.back;
			dir = Direction.Back;
		}
		else if(slice.Index() == player.SliceIndex() && !player.IsDead())
		{
			if(vectorToPlayer.x < 0 && !failedDirections.Contains(Direction.Left))
			{
				choice = Vector3.left;
				dir = Direction.Left;
			}
			else if(!failedDirections.Contains(Direction.Right))
			{
				choice = Vector3.right;
				dir = Direction.Right;
			}
			else if(!failedDirections.Contains(Direction.Back))
			{
				choice = Vector3.back;
				dir = Direction.Back;
			}
			else if(!failedDirections.Contains(Direction.Forward))
			{
				choice = Vector3.forward;
				dir = Direction.Forward;
			}
		}
		else if(slice.Index() < player.SliceIndex() && !player.IsDead())
		{
			if(!failedDirections.Contains(Direction.Forward))
			{
				choice = Vector3.forward;
				dir = Direction.Forward;
			}
			else if(vectorToPlayer.x < 0 && !failedDirections.Contains(Direction.Left))
			{
				choice = Vector3.left;
				dir = Direction.Left;
			}
			else if(!failedDirections.Contains(Direction.Right))
			{
				choice = Vector3.right;
				dir = Direction.Right;
			}
			else if(!failedDirections.Contains(Direction.Back))
			{
				choice = Vector3.back;
				dir = Direction.Back;
			}
		}
		else if(Mathf.Round(groundPosition.x) == Mathf.Round(player.transform.position.x) && !player.IsDead())
		{
			if(!failedDirections.Contains(Direction.Back))
			{
				choice = Vector3.back;
				dir = Direction.Back;
			}
			else if(vectorToPlayer.x < 0 && !failedDirections.Contains(Direction.Left))
			{
				choice = Vector3.left;
				dir = Direction.Left;
			}
			else if(!failedDirections.Contains(Direction.Right))
			{
				choice = Vector3.right;
				dir = Direction.Right;
			}
			else if(!failedDirections.Contains(Direction.Forward))
			{
				choice = Vector3.forward;
				dir = Direction.Forward;
			}
		}
		else
		{
			if(Mathf.Abs(vectorToPlayer.x) > Mathf.Abs(vectorToPlayer.z))
			{
				if(vectorToPlayer.x < 0 && !failedDirections.Contains(Direction.Left))
				{
					choice = Vector3.left;
					dir = Direction.Left;
				}
				else if(vectorToPlayer.x > 0 && !failedDirections.Contains(Direction.Right))
				{
					choice = Vector3.right;
					dir = Direction.Right;
				}
				else if(vectorToPlayer.z < 0 && !failedDirections.Contains(Direction.Back))
				{
					choice = Vector3.back;
					dir = Direction.Back;
				}
				else if(!failedDirections.Contains(Direction.Forward))
				{
					choice = Vector3.forward;
					dir = Direction.Forward;
				}			
			}
			else
			{
				if(vectorToPlayer.z < 0 && !failedDirections.Contains(Direction.Back))
				{
					choice = Vector3.back;
					dir = Direction.Back;
				}
				else if(vectorToPlayer.z > 0 && !failedDirections.Contains(Direction.Forward))
				{
					choice = Vector3.forward;
					dir = Direction.Forward;
				}
				else if(vectorToPlayer.x < 0 && !failedDirections.Contains(Direction.Left))
				{
					choice = Vector3.left;
					dir = Direction.Left;
				}
				else if(!failedDirections.Contains(Direction.Right))
				{
					choice = Vector3.right;
					dir = Direction.Right;
				}
			}
		}		
		// Records the pick, so repeated calls step through the fallbacks; with every direction
		// excluded it returns zero and records None.
		failedDirections.Add(dir);
		
		return choice;
	}
}

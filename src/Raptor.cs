/*
 * Grid-moving enemy that spawns on a slice column, turns to face the player and bites after a
 * wind-up. Attack starts a bite when the player is in range and the attack is off cooldown;
 * otherwise it snaps the facing back to an axis. The WarnAndBite coroutine plays a warning pose
 * and then runs Bite, which linecasts along the facing and damages the player on a hit.
 * ChooseDirection ranks the four axis moves by where the player is, skips any already in
 * failedDirections, and records each choice there.
 */
using UnityEngine;
using System;
using System.Collections;

public class Raptor : Enemy
{
	/// <summary>
	/// Only physics layer 8 is tested by the bite linecast.
	/// </summary>
	private const int biteLayerMask = 1 << 8;
	public AudioClip biteHitAudio;
	public AudioClip biteMissAudio;

	public static Raptor Create(Slice slice, int x)
	{
		GameObject go = PrefabFactory.Instance.CreateRaptor();
		Raptor r = go.GetComponent<Raptor>();
		// Column maps to x, the slice surface to y and the slice index to z; the column is then
		// claimed on the slice and remembered in curClaim.
		r.transform.position = new Vector3(x, slice.SurfaceHeight(), slice.Index());
		r.groundPosition = r.transform.position;
		r.groundTarget = r.groundPosition;
		r.slice = slice;
		r.targetSlice = slice;
		slice.AddEnemy(r);
		slice.Claim(x);
		r.curClaim = x;

		return r;
	}
	
	protected override void Start()
	{
		base.Start();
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
		// Range is measured flat, with height removed, and is exclusive at both ends.
		if(!primaryAttackCoolingDown && dist > minPrimaryAttackRange && dist < maxPrimaryAttackRange)
		{
			// Cooldown covers warning, bite and a random rest: a warning of 1, a duration of 0.5
			// and a rest of 2 to 4 give 3.5 to 5.5 seconds.
			primaryAttackCoolDownRemaining = primaryAttackWarningPeriod + primaryAttackDuration + UnityEngine.Random.Range(minPrimaryAttackPeriod, maxPrimaryAttackPeriod);
			primaryAttackCoolingDown = true;
			// Clears any movement pause so the turn toward the player starts at once.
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
		// Snaps facing to the dominant axis; an exact tie goes to z, so (-0.7, 0, 0.7) becomes
		// forward.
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
		// The pose shows a quarter of the way into the warning period, and the bite lands at its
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
		
		RaycastHit hit;
		
		// The line starts half a unit above the ground and runs maxPrimaryAttackRange along the
		// facing. Any hit on the masked layer counts as hitting the player, and the player's
		// Damage result gates the achievement.
		if(Physics.Linecast(groundPosition + Vector3.up * .5f, groundPosition + Vector3.up * .5f + (transform.forward).normalized * (maxPrimaryAttackRange), out hit, biteLayerMask))
		{
			if(MainPlayer.Instance.Damage(primaryAttackDamage, false))
			{
				if(GameData.curCharacter == (int) CharacterType.ROB)
				{
					GameServiceManager.Instance.UnlockAchievement(AchievementType.CLEVERGIRL);
				}
			}
			// A hit holds the raptor still for 0.5 seconds, a miss for 0.25.
			movementCoolDownRemaining = .5f;
			movementCoolingDown = true;
			if(biteHitAudio != null)
			{
				audio.PlayOneShot(biteHitAudio);
			}
		}
		else
		{
			movementCoolDownRemaining = .25f;
			movementCoolingDown = true;
			if(biteMissAudio != null)
			{
				audio.PlayOneShot(biteMissAudio);
			}
		}
		
		// animation
		if(primaryAttackAnimation != string.Empty)
		{
			animation.Play(primaryAttackAnimation);
		}
	}

	protected override Vector3 ChooseDirection()
	{
		
		Vector3 choice = Vector3.zero;
		Direction dir = Direction.None;
		Vector3 vectorToPlayer = player.transform.position - groundPosition; 
		
		// Priority runs as follows. On a floater it moves back. On the player's slice it heads
		// along x toward the player. Behind the player's slice it tries forward first, and in the
		// player's column it tries back first. Otherwise it follows the larger axis of the offset.
		// Within each case, directions already in failedDirections are skipped in turn.
		if(this.curFloater != null)
		{
			choice = Vector3.back;
			dir = Direction.Back;
		}
		else if(slice.Index() == player.SliceIndex() && !player.IsDead())
		{
			// Left is tried only when the player has a lower x; otherwise, or if Left has failed,
			// the order is Right, then Back, then Forward.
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
		// Every pick is recorded, so a repeated call yields the next candidate; with all
		// directions excluded it returns zero and records None.
		failedDirections.Add(dir);
		return choice;
	}
}

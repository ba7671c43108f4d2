/*
 * An enemy that walks a slice grid and attacks the player in two ways: a ranged spit when the
 * player is in the primary range with nothing on the spit layer between them, or else a melee bite
 * in the secondary range. Attack picks one, sets the cooldowns and the turn, and starts a
 * coroutine. The coroutine shows a warning pose a quarter of the way through the warning period
 * and resolves the attack at its end. ChooseDirection picks a grid step toward the player, skips
 * steps already in failedDirections, and records each pick there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Dilophosaurus : Enemy
{
	/// <summary>
	/// Layer masks are bit fields: 256 is 1&lt;&lt;8, so the bite linecast tests only layer 8, and
	/// 1024 below is 1&lt;&lt;10 for the spit line-of-sight check.
	/// </summary>
	const int biteLayerMask = 256;
	const int spitLayerMask = 1024;

	public Transform mouthTransform;

	public AudioClip spitAudio;
	public AudioClip biteHitAudio;
	public AudioClip biteMissAudio;

	public GameObject spitProjectile;

	/// <summary>
	/// Places the enemy at column x on the slice's surface, using the slice index as z. It
	/// registers the enemy with the slice, claims that column and records it in curClaim. Its
	/// ground target starts equal to its position.
	/// </summary>
	public static Dilophosaurus Create(Slice slice, int x)
	{
		GameObject go = PrefabFactory.Instance.CreateDilophosaurus();
		Dilophosaurus result = go.GetComponent<Dilophosaurus>();
		result.transform.position = new Vector3(x, slice.SurfaceHeight(), slice.Index());
		result.groundPosition = result.transform.position;
		result.groundTarget = result.groundPosition;
		result.slice = slice;
		result.targetSlice = slice;
		slice.AddEnemy(result);
		slice.Claim(x);
		result.curClaim = x;
		return result;
	}
	
	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// Returns true only when an attack has started. Otherwise it snaps the facing to a grid axis
	/// and returns false, and a null player also ends up here.
	/// </summary>
	protected override bool Attack()
	{
		if (player == null)
		{
			TurnToGrid();
			return false;
		}
		
		// Zeroing y makes the range test horizontal; (3,2,4) becomes (3,0,4), a distance of 5.
		Vector3 toPlayer = player.GroundTarget() - groundPosition;
		toPlayer.y = 0.0f;
		float distance = toPlayer.magnitude;
		
		RaycastHit hitInfo;
		// Spit needs both range bounds (both exclusive) and a clear line half a unit above the
		// ground; any collider on the spit layer blocks it.
		if (!primaryAttackCoolingDown && distance > minPrimaryAttackRange && distance < maxPrimaryAttackRange && !Physics.Linecast(groundPosition + Vector3.up * 0.5f, player.GroundTarget() + Vector3.up * 0.5f, out hitInfo, spitLayerMask))
		{
			// The cooldown spans warning, duration and a random gap; with warning 1, duration 0.5
			// and gap 2, it is 3.5 s.
			primaryAttackCoolDownRemaining = primaryAttackWarningPeriod + primaryAttackDuration + Random.Range(minPrimaryAttackPeriod, maxPrimaryAttackPeriod);
			primaryAttackCoolingDown = true;
			movementCoolDownRemaining = 0.5f;
			movementCoolingDown = false;
			turnDirection = toPlayer.normalized;
			isTurning = true;
			isAttacking = true;
			StartCoroutine(WarnAndSpit());
			return true;
		}
		else if (!secondaryAttackCoolingDown && distance > minSecondaryAttackRange && distance < maxSecondaryAttackRange)
		{
			// The bite has no line-of-sight test and is reached when the spit is cooling down, out
			// of range or blocked.
			secondaryAttackCoolDownRemaining = secondaryAttackWarningPeriod + secondaryAttackDuration + Random.Range(minSecondaryAttackPeriod, maxSecondaryAttackPeriod);
			secondaryAttackCoolingDown = true;
			movementCoolDownRemaining = 0.0f;
			movementCoolingDown = false;
			turnDirection = toPlayer.normalized;
			isTurning = true;
			isAttacking = true;
			StartCoroutine(WarnAndBite());
			return true;
		}
		
		TurnToGrid();
		return false;
	}
	
	/// <summary>
	/// Snaps turnDirection to its dominant axis, and ties go to z; (0.6,0,-0.8) becomes back and
	/// (0.7,0,0.7) becomes forward.
	/// </summary>
	void TurnToGrid()
	{
		if (Mathf.Abs(turnDirection.x) > Mathf.Abs(turnDirection.z))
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
	
	/// <summary>
	/// Splits the warning period 25/75; with 2 s the pose plays at 0.5 s and the bite lands at 2 s.
	/// </summary>
	IEnumerator WarnAndBite()
	{
		yield return new WaitForSeconds(secondaryAttackWarningPeriod * 0.25f);
		WarnBite();
		yield return new WaitForSeconds(secondaryAttackWarningPeriod * 0.75f);
		Bite();
	}
	
	IEnumerator WarnAndSpit()
	{
		yield return new WaitForSeconds(primaryAttackWarningPeriod * 0.25f);
		WarnSpit();
		yield return new WaitForSeconds(primaryAttackWarningPeriod * 0.75f);
		Spit();
	}
	
	/// <summary>
	/// Plays the pose only when a pose name is set.
	/// </summary>
	void WarnBite()
	{
		if (secondaryAttackPose != string.Empty)
		{
			animation.Play(secondaryAttackPose);
		}
	}

	void WarnSpit()
	{
		if (primaryAttackPose != string.Empty)
		{
			animation.Play(primaryAttackPose);
		}
	}
	/// <summary>
	/// Casts along the current forward, after the turn, from half a unit up to
	/// maxSecondaryAttackRange on the bite layer. A hit damages MainPlayer.Instance and pauses
	/// movement for 2 s, and a miss pauses it for 0.5 s.
	/// </summary>
	void Bite()
	{
		isAttacking = false;
		RaycastHit hitInfo;
		if (Physics.Linecast(groundPosition + Vector3.up * 0.5f, groundPosition + Vector3.up * 0.5f + transform.forward.normalized * maxSecondaryAttackRange, out hitInfo, biteLayerMask))
		{
			// Check if the attack killed the player.
			if(MainPlayer.Instance.Damage(secondaryAttackDamage, false) && GameData.curCharacter == (int) CharacterType.NED && Jungle.rainy)
			{
				GameServiceManager.Instance.UnlockAchievement(AchievementType.MAGICWORD);
			}

			movementCoolDownRemaining = 2.0f;
			movementCoolingDown = true;
			if (biteHitAudio != null)
			{
				audio.PlayOneShot(biteHitAudio);
			}
		}
		else
		{
			movementCoolDownRemaining = 0.5f;
			movementCoolingDown = true;
			if (biteMissAudio != null)
			{
				audio.PlayOneShot(biteMissAudio);
			}
		}
		
		if (secondaryAttackAnimation != string.Empty)
		{
			animation.Play(secondaryAttackAnimation);
		}
	}
	
	/// <summary>
	/// Fires along the facing at the moment of release. A missing mouth or prefab skips only the
	/// projectile and its sound, while the cooldown and the isAttacking reset still happen.
	/// </summary>
	void Spit()
	{
		Vector3 forward = transform.forward;
		if (mouthTransform != null && spitProjectile != null)
		{
			GameObject spitObj = Instantiate(spitProjectile) as GameObject;
			EnemyProjectile spitProj = spitObj.GetComponent<EnemyProjectile>();

			spitProj.Init(mouthTransform.position, forward);
			
			if (spitAudio != null)
			{
				audio.PlayOneShot(spitAudio);
			}
		}
		movementCoolDownRemaining = 0.5f;
		movementCoolingDown = true;
		isAttacking = false;

		if (primaryAttackAnimation != string.Empty)
		{
			animation.Play(primaryAttackAnimation);
		}
	}
	
	/// <summary>
	/// Chooses one axis step toward the player in a fixed priority order that depends on where the
	/// player is. Directions already in failedDirections are skipped.
	/// </summary>
	protected override Vector3 ChooseDirection()
	{
		Vector3 result = Vector3.zero;
		Direction direction = Direction.None;
		Vector3 toPlayer = player.transform.position - groundPosition;
		// While on a floater, the enemy always steps back first.
		if (curFloater != null)
		{
			result = Vector3.back;
			direction = Direction.Back;
		}
		else if (slice.Index() == player.SliceIndex() && !player.IsDead())
		{
			// Same slice: it steps left only when the player is to the left. Otherwise it tries
			// right, then back, then forward.
			if (toPlayer.x < 0 && !failedDirections.Contains(Direction.Left))
			{
				result = Vector3.left;
				direction = Direction.Left;
			}
			else if (!failedDirections.Contains(Direction.Right))
			{
				result = Vector3.right;
				direction = Direction.Right;
			}
			else if (!failedDirections.Contains(Direction.Back))
			{
				result = Vector3.back;
				direction = Direction.Back;

			}
			else if (!failedDirections.Contains(Direction.Forward))
			{
				result = Vector3.forward;
				direction = Direction.Forward;
			}
		}
		else if ((slice.Index() < player.SliceIndex()) && !player.IsDead())
		{
			// When the player is on a higher slice index, it tries forward first, then sideways,
			// then back.
			if (!failedDirections.Contains(Direction.Forward))
			{
				result = Vector3.forward;
				direction = Direction.Forward;
			}
			else if (toPlayer.x < 0 && !failedDirections.Contains(Direction.Left))
			{
				result = Vector3.left;
				direction = Direction.Left;
			}
			else if (!failedDirections.Contains(Direction.Right))
			{
				result = Vector3.right;
				direction = Direction.Right;
			}
			else if (!failedDirections.Contains(Direction.Back))
			{
				result = Vector3.back;
				direction = Direction.Back;
			}
		}
		else if (Mathf.Round(groundPosition.x) == Mathf.Round(player.transform.position.x) && !player.IsDead())
		{
			// Reached when the player is alive on a lower slice index. If both share the rounded x
			// column, it tries back first.
			if (!failedDirections.Contains(Direction.Back))
			{
				result = Vector3.back;
				direction = Direction.Back;
			}
			else if (toPlayer.x < 0 && !failedDirections.Contains(Direction.Left))
			{
				result = Vector3.left;
				direction = Direction.Left;
			}
			else if (!failedDirections.Contains(Direction.Right))
			{
				result = Vector3.right;
				direction = Direction.Right;
			}
			else if (!failedDirections.Contains(Direction.Forward))
			{
				result = Vector3.forward;
				direction = Direction.Forward;
			}
		}
		else if (Mathf.Abs(toPlayer.x) > Mathf.Abs(toPlayer.z))
		{
			// When x dominates, it steps sideways toward the player before z. For (-3,0,1) with
			// Left failed, it falls through to forward.
			if (toPlayer.x < 0 && !failedDirections.Contains(Direction.Left))
			{
				result = Vector3.left;
				direction = Direction.Left;
			}
			else if (toPlayer.x > 0 && !failedDirections.Contains(Direction.Right))
			{
				result = Vector3.right;
				direction = Direction.Right;
			}
			else if (toPlayer.z < 0 && !failedDirections.Contains(Direction.Back))
			{
				result = Vector3.back;
				direction = Direction.Back;
			}
			else if (!failedDirections.Contains(Direction.Forward))
			{
				result = Vector3.forward;
				direction = Direction.Forward;
			}
		}
		else if (toPlayer.z < 0 && !failedDirections.Contains(Direction.Back))
		{
			// Also reached when the player is dead, because every earlier branch except the
			// floater needs a living player.
			result = Vector3.back;
			direction = Direction.Back;
		}
		else if (toPlayer.z > 0 && !failedDirections.Contains(Direction.Forward))
		{
			result = Vector3.forward;
			direction = Direction.Forward;
		}
		else if (toPlayer.x < 0 && !failedDirections.Contains(Direction.Left))
		{
			result = Vector3.left;
			direction = Direction.Left;
		}
		else if (!failedDirections.Contains(Direction.Right))
		{
			result = Vector3.right;
			direction = Direction.Right;
		}

		// The pick is recorded even when all four have failed; Direction.None is then added and a
		// zero vector is returned.
		failedDirections.Add(direction);
		return result;
	}
}

/*
 * Enemy that fires a projectile along its facing when the player is in range and visible from the
 * muzzle. Create places it on a slice surface and claims that column. Attack either snaps its
 * facing to the nearest grid axis and fails, or starts the attack cooldown and a coroutine that
 * plays a warning pose a quarter of the way into the warning period and shoots at its end.
 */
using UnityEngine;
using System.Collections;

public class Gunner : Enemy
{
    public Transform muzzleTransform;

	public GameObject bulletProjectile;

    public AudioClip shootAudio;

    int checkLayerMask = 1 << 10;
    int shootLayerMask = 1 << 9 | 1 << 10 | 1 << 11;

    public static Gunner Create(Slice slice, int x)
    {
        GameObject go = PrefabFactory.Instance.CreateGunner();
        Gunner gunner = go.GetComponent<Gunner>();

        gunner.transform.position = new Vector3(x, slice.SurfaceHeight(), slice.Index());
		gunner.groundPosition = gunner.transform.position;
        gunner.groundTarget = gunner.groundPosition;

        gunner.slice = slice;
        gunner.targetSlice = slice;

        slice.AddEnemy(gunner);
        slice.Claim(x);
        gunner.curClaim = x;
        
        return gunner;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override bool Attack()
    {
        if (player == null)
        {
            TurnToGrid();

            return false;
        }

        Vector3 direction = player.GroundTarget() - groundPosition;
        direction.y = 0;
        if (direction.magnitude < minPrimaryAttackRange || direction.magnitude > maxPrimaryAttackRange)
        {
            TurnToGrid();

            return false;
        }

		// Check your LOS before providing a warning
        RaycastHit hit;
        // Line of sight runs from the muzzle, not from the ground, against layer 10 only; any hit
        // cancels the attack before a warning is shown.
        if (Physics.Linecast(muzzleTransform.position, player.GroundTarget()  + Vector3.up * 0.5f, out hit, checkLayerMask))
        {
            TurnToGrid();

            return false;
        }

        primaryAttackCoolDownRemaining = primaryAttackWarningPeriod + primaryAttackDuration + Random.Range(minPrimaryAttackPeriod, maxPrimaryAttackPeriod);
        primaryAttackCoolingDown = true;
        // The movement cooldown is cleared rather than extended, unlike the grenadier's.
        movementCoolDownRemaining = 0;
        movementCoolingDown = false;

        turnDirection = direction.normalized;
        isTurning = true;

        isAttacking = true;

        StartCoroutine(WarnAndShoot());

        return true;
    }

    void TurnToGrid()
    {
        // Ties between the x and z sizes pick the z axis, so (0.7, 0, 0.7) becomes forward.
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

    IEnumerator WarnAndShoot()
    {
        yield return new WaitForSeconds(primaryAttackWarningPeriod * 0.25f);

        Warn();

        yield return new WaitForSeconds(primaryAttackWarningPeriod * 0.75f);

        Shoot();
    }

    void Warn()
    {
        if (primaryAttackPose != string.Empty)
        {
            animation.Play(primaryAttackPose);
        }
    }

    void Shoot()
    {
        // The shot uses the facing at the moment of firing, not a fresh aim at the player.
        Vector3 dir = transform.forward;

        // Without a muzzle or projectile prefab, no bullet or sound is produced, but the attack
        // still ends and the animation plays.
        if (muzzleTransform != null && bulletProjectile != null)
        {
            GameObject spawnedBullet = Instantiate(bulletProjectile) as GameObject;
            EnemyProjectile bullet = spawnedBullet.GetComponent<EnemyProjectile>();
            bullet.Init(muzzleTransform.position, dir);

            if (shootAudio != null)
            {
                audio.PlayOneShot(shootAudio);
            }
        }
        
        // isAttacking clears before the attack animation starts, whereas the grenadier clears it
        // only after launching.
        isAttacking = false;

        if (primaryAttackAnimation != string.Empty)
        {
            animation.Play(primaryAttackAnimation);
        }
    }
}

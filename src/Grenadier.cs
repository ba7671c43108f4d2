/*
 * Enemy that lobs a grenade at the player when the player is in range and in clear line of sight.
 * Create places it on a slice surface and claims that column. Attack either snaps its facing to
 * the nearest grid axis and reports failure, or starts cooldowns and a coroutine that plays a
 * warning pose a quarter of the way into the warning period and throws at its end.
 */
using UnityEngine;
using System.Collections;

public class Grenadier : Enemy
{
    public Transform handTransform;

    int checkLayerMask = 1 << 10;

    public static Grenadier Create(Slice slice, int x)
    {
        GameObject go = PrefabFactory.Instance.CreateGrenadier();
        Grenadier grenadier = go.GetComponent<Grenadier>();

        // x is the claimed column and z is the slice index; curClaim records the claimed column.
        grenadier.transform.position = new Vector3(x, slice.SurfaceHeight(), slice.Index());
        grenadier.groundPosition = grenadier.transform.position;
        grenadier.groundTarget = grenadier.groundPosition;

        grenadier.slice = slice;
        grenadier.targetSlice = slice;

        slice.AddEnemy(grenadier);
        slice.Claim(x);
        grenadier.curClaim = x;

        return grenadier;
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
        // Height is discarded, so range is measured on the ground plane.
        direction.y = 0;

        float distance = direction.magnitude;
        if (distance < minPrimaryAttackRange || distance > maxPrimaryAttackRange)
        {
            TurnToGrid();

            return false;
        }

        RaycastHit hit;
        // Line of sight is tested half a unit above both ground points against layer 10 only; any
        // hit cancels the attack.
        if (Physics.Linecast(groundPosition + Vector3.up * 0.5f, player.GroundTarget() + Vector3.up * 0.5f, out hit, checkLayerMask))
        {
            TurnToGrid();

            return false;
        }

        primaryAttackCoolDownRemaining = primaryAttackWarningPeriod + primaryAttackDuration + Random.Range(minPrimaryAttackPeriod, maxPrimaryAttackPeriod);
        primaryAttackCoolingDown = true;
        // Movement is held for the same warning and attack time plus its own random hop delay, so
        // it stays put while throwing.
        movementCoolDownRemaining = primaryAttackWarningPeriod + primaryAttackDuration + Random.Range(minHopPeriod, maxHopPeriod);
        movementCoolingDown = true;

        turnDirection = direction.normalized;
        isTurning = true;

        isAttacking = true;

        StartCoroutine(WarnAndThrow(distance));

        return true;
    }

    void TurnToGrid()
    {
        // Snaps facing to the dominant axis, with ties going to z: (0.6, 0, -0.8) becomes back and
        // (0.7, 0, 0.7) becomes forward.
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

    IEnumerator WarnAndThrow(float distance)
    {
        yield return new WaitForSeconds(primaryAttackWarningPeriod * 0.25f);

        Warn();

        yield return new WaitForSeconds(primaryAttackWarningPeriod * 0.75f);

        Throw(distance);
    }

    void Warn()
    {
        if (primaryAttackPose != string.Empty)
        {
            animation.Play(primaryAttackPose);
        }
    }

    void Throw(float distance)
    {
        if (primaryAttackAnimation != string.Empty)
        {
            animation.Play(primaryAttackAnimation);
            // With an attack animation the launch waits for the clip's full length; without one
            // the grenade leaves at once.
            StartCoroutine(WaitThenLaunchGrenade(animation.GetClip(primaryAttackAnimation).length, distance));
        }
        else
        {
            LaunchGrenade(distance);
        }
    }

    IEnumerator WaitThenLaunchGrenade(float waitTime, float distance)
    {
        yield return new WaitForSeconds(waitTime);

        LaunchGrenade(distance);
    }

    void LaunchGrenade(float distance)
    {
        Grenade grenade = Grenade.Create(handTransform.position, handTransform.rotation);

        // The direction is about 0.89 forward and 0.45 up, and the force scales with distance: at
        // distance 4 it is 2200.
        grenade.AddForce((transform.forward * 2.0f + transform.up).normalized * 550 * distance, ForceMode.Force);
        grenade.AddTorque(grenade.transform.right * -2000);

        isAttacking = false;
    }
}

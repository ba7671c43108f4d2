/*
 * Fires chain lightning. One straight ray damages every enemy along it, nearest first. From each
 * such hit, an arc chain reaches out to nearby enemies, whose damage and bolts are delayed by
 * arcDelay for each enemy already struck. attack draws the main bolt and returns true once ammo
 * runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LightningWeapon : Weapon
{
    public Object hitObject;
    public Color tracerStartColor;
    public Color tracerEndColor;
    public float tracerDuration;
    public float stoppingPower;
    public SoundType shootSoundType;
    
    public int maxArcs;
    public float maxArcLength;
    public float maxArcArea;
    public float arcDelay;

    protected override bool attack(Vector3 visualOrigin, Vector3 shotOrigin, Vector3 direction)
    {
        // handle projection
        Vector3 difference = Vector3.Project(visualOrigin - shotOrigin, direction);
        float heightDifference = difference.magnitude;

        int totalHitEnemies = 0;

        if (ammo > 0)
        {
            SoundsManager.PlaySound(shootSoundType, 1f);

            List<Enemy> hitEnemies = new List<Enemy>();
            Vector3 shotDirection = direction;

            // If no enemy is hit, the main bolt is drawn a fixed 3.5 units ahead instead of to
            // full range.
            Vector3 tracerEnd = visualOrigin + shotDirection * 3.5f;
            // enemies and obstacles
            List<RaycastHit> hits = new List<RaycastHit>();
            int mask = 0;
            mask |= 1 << 9;
            mask |= 1 << 10;
            mask |= 1 << 11;
            RaycastHit[] outerhits = Physics.RaycastAll(shotOrigin, shotDirection, range, mask);
            foreach (RaycastHit h in outerhits)
                hits.Add(h);

            bool rayStopped = false;
            // No branch sets rayStopped, so every hit along the ray is visited; obstacles neither
            // stop nor shorten the bolt.
            while (hits.Count > 0 && !rayStopped)
            {
                RaycastHit closest = hits[0];
                foreach (RaycastHit hit in hits)
                {
                    if (hit.distance < closest.distance)
                        closest = hit;
                }
                Enemy enemy = closest.collider.gameObject.GetComponent<Enemy>();
                // hitEnemies is shared with the chains, so an enemy an arc already reached is
                // skipped when the ray gets to it.
                if (enemy != null && !hitEnemies.Contains(enemy))
                {
                    hitEnemies.Add(enemy);
                    bool hit = enemy.Damage(damage, closest.point, shotDirection * 500f * stoppingPower, destructionEffect, true);
                    if (hit)
                        totalHitEnemies++;

                    PlayFleshImpactSound();

                    tracerEnd = closest.point;

                    // A chain starts at this hit point, and its predicted kills are added to the
                    // count.
                    totalHitEnemies += expand2(tracerEnd, hitEnemies, mask);
                }
                hits.Remove(closest);
            }
            // The main bolt ends at the last enemy hit and uses the start colour at both ends.
            LightningEffect.Create(visualOrigin, tracerEnd, Mathf.Max(tracerDuration, 0.05f), tracerStartColor, tracerStartColor);
        }
        return (--ammo) <= 0;
    }

    int expand(Vector3 origin, List<Enemy> hitEnemies, int layerMask)
    {
        int totalHitEnemies = 0;

        // enemies and obstacles
        Collider[] overlaps;
        List<Collider> ocolliders = new List<Collider>();
        overlaps = Physics.OverlapSphere(origin, maxArcLength, layerMask);
        foreach (Collider c in overlaps)
            ocolliders.Add(c);

        while (ocolliders.Count > 0 && hitEnemies.Count < maxArcs)
        {
            Collider closest = ocolliders[0];
            foreach (Collider col in ocolliders)
            {
                if ((col.transform.position - origin).sqrMagnitude < (closest.transform.position - origin).sqrMagnitude)
                    closest = col;
            }
            Enemy enemy = closest.gameObject.GetComponent<Enemy>();
            if (enemy != null && !hitEnemies.Contains(enemy))
            {
                hitEnemies.Add(enemy);
                bool hit = enemy.Damage(damage, closest.transform.position, (closest.transform.position - origin).normalized *
                    500f * stoppingPower, destructionEffect, true);
                if (hit)
                    totalHitEnemies++;

                PlayFleshImpactSound();

                LightningEffect.Create(origin, closest.transform.position, Mathf.Max(tracerDuration, 0.05f), tracerStartColor, tracerEndColor);

                return totalHitEnemies + (hitEnemies.Count < maxArcs ? expand(closest.transform.position, hitEnemies, layerMask) : 0);
            }
            ocolliders.Remove(closest);
        }
        return 0;
    }

    /// <summary>
    /// Gathers colliders within maxArcArea of the hit and links enemies into a chain. Each step
    /// picks the collider nearest the current origin, then moves the origin to that enemy; maxArcs
    /// does not limit this chain. A kill is counted now when health is at most damage, although the
    /// damage lands later. Example: with one enemy already hit, the first linked enemy waits
    /// arcDelay and the second waits twice that.
    /// </summary>
    int expand2(Vector3 origin, List<Enemy> hitEnemies, int layerMask)
    {
        int totalHitEnemies = 0;

        // enemies and obstacles
        Collider[] overlaps;
        List<Collider> ocolliders = new List<Collider>();
        overlaps = Physics.OverlapSphere(origin, maxArcArea, layerMask);
        foreach (Collider c in overlaps)
            ocolliders.Add(c);

        while (ocolliders.Count > 0)
        {
            Collider closest = ocolliders[0];
            foreach (Collider col in ocolliders)
            {
                if ((col.transform.position - origin).sqrMagnitude < (closest.transform.position - origin).sqrMagnitude)
                    closest = col;
            }
            Enemy enemy = closest.gameObject.GetComponent<Enemy>();
            if (enemy != null && !hitEnemies.Contains(enemy))
            {
                bool hit = enemy.Health() <= damage;
                if (hit)
                    totalHitEnemies++;

                // The arc aims 0.2 above the enemy's position, and the delay grows with the number
                // of enemies hit so far.
                StartCoroutine(WaitThenDamage(origin, enemy.transform.position + Vector3.up * .2f, enemy, (arcDelay * hitEnemies.Count)));
                origin = closest.transform.position;
                hitEnemies.Add(enemy);
            }
            ocolliders.Remove(closest);
        }
        return totalHitEnemies;
    }

    /// <summary>
    /// Runs as a coroutine of this weapon, so it stops if the weapon is disabled or destroyed
    /// before the wait ends.
    /// </summary>
    IEnumerator WaitThenDamage(Vector3 origin, Vector3 position, Enemy enemy, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        enemy.Damage(damage, position, (position - origin).normalized *
                    500f * stoppingPower, destructionEffect, true);
        PlayFleshImpactSound();
        LightningEffect.Create(origin, position, Mathf.Max(tracerDuration, 0.05f), tracerStartColor, tracerEndColor);
    }
}

/*
 * Fires hitscan shots. Each volley casts one or more rays across a horizontal spread, works
 * through the hits nearest first, damages enemies, and ends a ray at an enemy or obstacle its
 * piercing cannot pass. It then draws a fading tracer per ray, and attack returns true once ammo
 * runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstantWeapon : Weapon
{
    public Object hitObject;
    public Color tracerStartColor;
    public Color tracerEndColor;
    public int concurrentShots;
    public float spreadAngle;
    public float tracerDuration;
    public float stoppingPower;
    public SoundType shootSoundType;

    protected override bool attack(Vector3 visualOrigin, Vector3 shotOrigin, Vector3 direction)
    {
        // handle projection
        float heightDifference;
        // With several pellets, every ray starts from the visual origin. A single shot keeps the
        // gameplay origin and stores in heightDifference how far the visual origin lies from it
        // along the aim; hit effects use that distance to sit on the drawn line.
        if (concurrentShots > 1)
        {
            shotOrigin = visualOrigin;
            heightDifference = 0;
        }
        else
        {
            Vector3 difference = Vector3.Project(visualOrigin - shotOrigin, direction);
            heightDifference = difference.magnitude;
        }

        List<Enemy> enemiesHitThisVolley = new List<Enemy>();
        int totalHitEnemies = 0;

        if (ammo > 0)
        {
            SoundsManager.PlaySound(shootSoundType, 1f);
            for (int i = 0; i < concurrentShots; i++)
            {
                // slightly modifies the direction
                List<Enemy> enemiesHitThisShot = new List<Enemy>();
                Vector3 shotDirection;
                // A single shot gets a random yaw within half the spread either way; pellets are
                // spaced evenly, so three pellets over 30 degrees turn by -10, 0 and 10.
                if (concurrentShots == 1)
                    shotDirection = Quaternion.AngleAxis(Random.Range(0f, 1f) * spreadAngle - spreadAngle * .5f, Vector3.up) * direction;
                else
                    shotDirection = Quaternion.AngleAxis((i + .5f) / concurrentShots * spreadAngle - spreadAngle * .5f, Vector3.up) * direction;

                Vector3 tracerEnd = visualOrigin + shotDirection * range;

                // enemies and obstacles
                List<RaycastHit> hits = new List<RaycastHit>();
                int mask = 0;
                // Only colliders on layers 9, 10 and 11 are hit.
                mask |= 1 << 9;
                mask |= 1 << 10;
                mask |= 1 << 11;
                RaycastHit[] outerhits = Physics.RaycastAll(shotOrigin, shotDirection, range, mask);
                foreach (RaycastHit h in outerhits)
                    hits.Add(h);

                bool rayStopped = false;
                // Takes the nearest remaining hit and removes it, again and again, so hits are
                // handled in distance order until the ray is stopped.
                while (hits.Count > 0 && !rayStopped)
                {
                    RaycastHit closest = hits[0];
                    foreach (RaycastHit hit in hits)
                    {
                        if (hit.distance < closest.distance)
                            closest = hit;
                    }
                    Enemy enemy = closest.collider.gameObject.GetComponent<Enemy>();
                    // An enemy with several colliders is damaged once per ray, and is counted once
                    // per volley however many pellets strike it.
                    if (enemy != null && !enemiesHitThisShot.Contains(enemy))
                    {
                        enemiesHitThisShot.Add(enemy);
                        bool hit = enemy.Damage(damage, closest.point, shotDirection * 500f * stoppingPower, destructionEffect, true);
                        if (hit && !enemiesHitThisVolley.Contains(enemy))
                        {
                            enemiesHitThisVolley.Add(enemy);
                            totalHitEnemies++;
                        }

                        PlayFleshImpactSound();

                        // With no piercing, the first enemy ends the ray and the tracer is cut
                        // short at it.
                        if (piercing == 0)
                        {
                            tracerEnd = visualOrigin + shotDirection * closest.distance;
                            rayStopped = true; // break
                        }
                    }
                    else
                    {
                        Obstacle obstacle = closest.collider.gameObject.GetComponent<Obstacle>();
                        if (obstacle != null)
                        {
                            if (hitObject != null)
                                Instantiate(hitObject, visualOrigin + shotDirection * (closest.distance - heightDifference), Quaternion.LookRotation(shotDirection));

                            if (!obstacle.CanPierce(piercing))
                            {
                                tracerEnd = closest.point;
                                tracerEnd = visualOrigin + shotDirection * closest.distance;
                                rayStopped = true;
                            }
                        }
                    }
                    // Hits on colliders that are neither an enemy nor an obstacle are dropped with
                    // no effect.
                    hits.Remove(closest);
                }
                LineFader.Create(visualOrigin, tracerEnd, Mathf.Max(tracerDuration, 0.05f), tracerStartColor, tracerEndColor);
            }
        }
        // Ammo is decremented on every call, even when it was already zero and nothing fired.
        return (--ammo) <= 0;
    }
}

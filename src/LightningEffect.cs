/*
 * Draws a jagged, fading lightning bolt as a twelve-point line between two points. Create lays out
 * the points with random sideways offsets, and Update fades both colours and jitters the inner
 * points every perturbPeriod until the object is destroyed after its duration.
 */
using UnityEngine;

public class LightningEffect : MonoBehaviour
{

    const int numPositions = 12;
    /// <summary>
    /// Copy of the line points, kept because each jitter adds to the offsets already applied.
    /// </summary>
    Vector3[] positions = new Vector3[numPositions];
    float fadeSpeed;
    LineRenderer lineRenderer;
    Color startColor;
    Color endColor;

    public float perturbPeriod;
    public float perturbAmount;

    float nextPerturb;

    public static void Create(Vector3 p0, Vector3 p1, float duration, Color startColor, Color endColor)
    {
        // instantiate
        GameObject lightningEffect = PrefabFactory.Instance.CreateLightningEffect();
        LineRenderer lineRenderer = lightningEffect.GetComponent<LineRenderer>();
        LightningEffect le = lightningEffect.GetComponent<LightningEffect>();

        // position
        for (int i = 0; i < numPositions; i++)
        {
            Vector3 p;
            // The endpoints stay exact; the inner points are spaced evenly and pushed up to
            // perturbAmount along x and z, never y, using the value set on the prefab.
            if (i == 0)
                p = p0;
            else if (i == numPositions - 1)
                p = p1;
            else
                p = Vector3.Lerp(p0, p1, (float)i / (numPositions - 1)) +
                    new Vector3(
                    Random.Range(-le.perturbAmount, le.perturbAmount),
                    0, Random.Range(-le.perturbAmount, le.perturbAmount));


            lineRenderer.SetPosition(i, p);
            le.positions[i] = p;
        }

        // fade pixels
        le.fadeSpeed = Mathf.Max(startColor.a, endColor.a) / duration;

        // save necessary references
        le.lineRenderer = lineRenderer;
        le.startColor = startColor;
        le.endColor = endColor;
        lineRenderer.SetColors(le.startColor, le.endColor);
        Object.Destroy(lightningEffect, duration);
        le.nextPerturb = Time.time + le.perturbPeriod;
    }

    void Update()
    {
        if (GameData.gameState == GameState.PAUSED)
            return;

        // fade
        startColor = new Color(startColor.r, startColor.g, startColor.b, startColor.a - Time.deltaTime * fadeSpeed);
        endColor = new Color(endColor.r, endColor.g, endColor.b, endColor.a - Time.deltaTime * fadeSpeed);
        lineRenderer.SetColors(startColor, endColor);

        // jitter
        if (Time.time > nextPerturb)
        {
            for (int i = 1; i < numPositions - 1; i++)
            {
                // Offsets accumulate, so the inner points wander further from the straight line
                // the longer the bolt lives.
                positions[i] = positions[i] + new Vector3(
                    Random.Range(-perturbAmount, perturbAmount),
                    0, Random.Range(-perturbAmount, perturbAmount));
                lineRenderer.SetPosition(i, positions[i]);
            }
            nextPerturb = Time.time + perturbPeriod;
        }

    }
}

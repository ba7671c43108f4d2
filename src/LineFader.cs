/*
 * Draws a two-point tracer line that fades out and destroys itself after the given duration.
 */
using UnityEngine;

public class LineFader : MonoBehaviour
{
    float fadeSpeed;
    LineRenderer lineRenderer;
    Color startColor;
    Color endColor;

    public static void Create(Vector3 p0, Vector3 p1, float duration, Color startColor, Color endColor)
    {
        // instantiate
        GameObject lineFader = PrefabFactory.Instance.CreateLineFader();
        LineRenderer lineRenderer = lineFader.GetComponent<LineRenderer>();
        lineRenderer.SetPosition(0, p0);
        lineRenderer.SetPosition(1, p1);
        LineFader lf = lineFader.GetComponent<LineFader>();
        // The more opaque end reaches zero alpha at the duration: alpha 0.8 over 0.1 s drops by 8
        // per second, and the object is destroyed at that same moment.
        lf.fadeSpeed = Mathf.Max(startColor.a, endColor.a) / duration;
        lf.lineRenderer = lineRenderer;
        lf.startColor = startColor;
        lf.endColor = endColor;
        lineRenderer.SetColors(lf.startColor, lf.endColor);
        Object.Destroy(lineFader, duration);
    }

    void Update()
    {
        // Paused frames skip the fade.
        if (GameData.gameState == GameState.PAUSED)
            return;

        startColor = new Color(startColor.r, startColor.g, startColor.b, startColor.a - Time.deltaTime * fadeSpeed);
        endColor = new Color(endColor.r, endColor.g, endColor.b, endColor.a - Time.deltaTime * fadeSpeed);
        lineRenderer.SetColors(startColor, endColor);
    }
}

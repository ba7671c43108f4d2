/*
 * Adds a sine bob to a Character: each unpaused frame runs the base update, then places the model
 * up to hoverMagnitude above or below the local position Start recorded; death stops the bob.
 */
using UnityEngine;

public class HoveringCharacter : Character
{
    private float hoverParam;
    private Vector3 basePos;
    public float hoverSpeed = 1f;
    public float hoverMagnitude = 1f;
    private bool hovering = true;

    protected override void Start()
    {
        base.Start();
        hoverParam = 0;
        basePos = transform.localPosition;
    }

    protected override void Update()
    {
        // Returning before base.Update also skips the base Character update while paused.
        if (GameData.gameState == GameState.PAUSED)
            return;

        base.Update();

        if (hovering)
        {
            hoverParam += Time.deltaTime * hoverSpeed;
            hoverParam %= 2f * Mathf.PI;
            transform.localPosition = basePos + Vector3.up * hoverMagnitude * Mathf.Sin(hoverParam);
        }
    }
    public override void Die(DeathState deathType)
    {
        base.Die(deathType);
        hovering = false;
        hoverParam = 0;
    }
}

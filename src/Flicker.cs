/*
 * Alternates a light between off, for a random cooldown, and on, for `flickerDuration`. Both
 * timers stop while the game is paused.
 */
using UnityEngine;

public class Flicker : MonoBehaviour {
	public Light flickerLight;
	public float minCooldown;
	public float maxCooldown;
	public float flickerDuration;
	
	float remainingCooldown;
	float remainingFlicker;
	
	bool flickering;
	
	void Start () {
		flickerLight.enabled = false;
		flickering = false;
		remainingCooldown = Random.Range(minCooldown, maxCooldown);
	}
	
	void Update () {
        if (GameData.gameState == GameState.PAUSED) {
            return;
        }
		
		// Off phase: once the cooldown runs out, the light switches on for the flicker duration.
		if (!flickering) {
			remainingCooldown -= Time.deltaTime;
			if (remainingCooldown <= 0) {
				flickerLight.enabled = true;
				flickering = true;
				remainingFlicker = flickerDuration;
			}
		}
		else {
			// On phase: once the flicker time runs out, the light switches off and a new random
			// cooldown starts.
			remainingFlicker -= Time.deltaTime;
			if (remainingFlicker <= 0) {
				flickerLight.enabled = false;
				flickering = false;
				remainingCooldown = Random.Range(minCooldown, maxCooldown);
			}
		}
	}
}

/*
 * Runs an electric pole as a timed loop. It waits a random cooldown, then shocks for a random time
 * with the damage box, light, particles and sound on, then waits again. Sparks run on their own
 * random timer, separate from the shock cycle, and nothing advances while paused.
 */
using UnityEngine;

public class Pole : MonoBehaviour
{
	public AudioSource sparkAudioSource;
	public AudioSource shockAudioSource;
	public ParticleFix sparkParticles;
	public ParticleFix shockParticles;
	public ParticleFix smokeParticles;
	public BoxCollider damageBox;
	public Light shockLight;

	private bool shocking;
	private float remainingCooldown; // cooldown remaining before next shock
	private float remainingShock; // remaining time for this shock
	private float remainingSparkCooldown; // cooldown remaining before spark appears

	private float minCooldown = 3;
	private float maxCooldown = 5;
	private float minShock = 1;
	private float maxShock = 2;
	private float minSparkCooldown = 0.25f;
	private float maxSparkCooldown = 2;
	
	private void Start()
	{
		damageBox.enabled = false;
		shockLight.enabled = false;
		shocking = false;
		// The float overload of Random.Range can return any value between the bounds, so the first
		// shock comes 3 to 5 seconds after start.
		remainingCooldown = Random.Range(minCooldown, maxCooldown);
		remainingSparkCooldown = Random.Range(minSparkCooldown, maxSparkCooldown);
	}

	private void Update()
	{
		if (GameData.gameState == GameState.PAUSED) return;
		if (shocking) {
			remainingShock -= Time.deltaTime;
			if (remainingShock <= 0) {
				shocking = false;
				damageBox.enabled = false;
				shockLight.enabled = false;
				shockParticles.Stop(true);
				smokeParticles.Stop(true);
				// A fresh cooldown is rolled each time a shock ends, so the gaps between shocks
				// vary.
				remainingCooldown = Random.Range(minCooldown, maxCooldown);
				if (shockAudioSource != null) {
					shockAudioSource.Pause();
				}
			}
		} else {
			remainingCooldown -= Time.deltaTime;
			if (remainingCooldown <= 0) {
				shocking = true;
				damageBox.enabled = true;
				shockLight.enabled = true;
				shockParticles.Play(true);
				smokeParticles.Play(true);
				remainingShock = Random.Range(minShock, maxShock);
				if (shockAudioSource != null) {
					shockAudioSource.Play();
				}
			}
		}
		
		// Sparks fire every 0.25 to 2 seconds, whether or not a shock is running.
		remainingSparkCooldown -= Time.deltaTime;
		if (remainingSparkCooldown <= 0) {
			sparkParticles.Play(true);
			remainingSparkCooldown = Random.Range(minSparkCooldown, maxSparkCooldown);
			if (sparkAudioSource != null) {
				sparkAudioSource.Play();
			}
		}
	}
}

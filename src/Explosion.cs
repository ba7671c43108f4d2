/*
 * Spawned as a one-shot blast: on `Start` it plays its sound and damages every collider in `range`
 * on the chosen layers. Each collider counts as a player, enemy or obstacle, checked in that
 * order. The object then removes itself after `duration`.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {
	public float duration;
	public AudioClip explosionSound;
	public LayerMask layers;
	public float range;
	public int damage;
	public ImpactStrength impactStrength;

	// Use this for initialization
	void Start () {
		if (explosionSound != null) {
			audio.PlayOneShot(explosionSound);
		}
		// Each collider counts separately, so a target with several colliders inside the sphere is
		// hit once per collider.
		Collider[] targets = Physics.OverlapSphere(transform.position, range, layers.value);
		for (int i = 0; i < targets.Length; i++) {
			MainPlayer player = targets[i].gameObject.GetComponent<MainPlayer>();
			Enemy enemy = targets[i].gameObject.GetComponent<Enemy>();
			Obstacle obstacle = targets[i].gameObject.GetComponent<Obstacle>();
			
			if (player != null) {
				player.Damage(damage, false);
			}
			else if (enemy != null) {
				// Enemies get no push force and the None effect, so they die by plain gibbing.
				enemy.Damage(damage, transform.position, Vector3.zero, DestructionEffect.None);
			}
			else if (obstacle != null) {
				obstacle.Hit(damage, impactStrength);
			}
		}
		
		// Delayed destruction keeps the audio source alive long enough for the sound.
		Destroy (gameObject, duration);
	}
}

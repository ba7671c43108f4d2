/*
 * Moves a fired projectile along its forward axis each unpaused frame until it hits something or
 * its lifetime ends. On a trigger or collision it damages any Obstacle hit, spawns hitObject and
 * destroys itself. Init must run first: it sets the pose, damage and lifetime, and strips
 * components outside the shot's level.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
	public UnityEngine.Object hitObject;
	public float speed;
	public float timeToLive;
	public ProjectileComponent[] projectileComponents; // components

	public Vector3 rotationRate = Vector3.zero; // degrees per second
	public bool explosive;
	public ImpactStrength impactStrength;

	private float forceMultiplier;
	private int damage;

	private void OnTriggerEnter(Collider other)
	{
		Obstacle obs = other.GetComponent<Obstacle>();
		if (obs != null) {
			obs.Hit(damage, impactStrength);
		}
		if (hitObject != null) {
			Instantiate(hitObject, transform.position, transform.rotation);
		}
		Destroy(gameObject);
	}

	private void OnCollisionEnter(Collision other)
	{
		Obstacle obs = other.collider.GetComponent<Obstacle>();
		if (obs != null) {
			obs.Hit(damage, impactStrength);
		}
		if (hitObject != null) {
			Instantiate(hitObject, transform.position, transform.rotation);
		}
		// Child particles are detached and given one second before removal, so their trails finish
		// instead of vanishing with the projectile.
		foreach (ParticleFix p in GetComponentsInChildren<ParticleFix>()) {
			p.Stop(true);
			p.transform.parent = null;
			Destroy(p.gameObject, 1);
		}
		Destroy(gameObject);
	}

	public float ForceMultiplier()
	{
		return forceMultiplier;
	}

	public bool IsExplosive()
	{
		return explosive;
	}

	public int Damage()
	{
		return damage;
	}

	public void Init(Vector3 origin, Vector3 direction, int damage, float forceMultiplier, ImpactStrength impactStrength, int level = 0)
	{
		Debug.Log("init projectile");
		transform.position = origin;
		transform.forward = direction;
		this.damage = damage;
		this.forceMultiplier = forceMultiplier;
		this.impactStrength = impactStrength;

		// remove unnecessary components
		for (int i = 0; i < projectileComponents.Length; i++) {
			ProjectileComponent pc = projectileComponents[i];
			// A component is kept only when minLevel <= level <= maxLevel; e.g. a range of 1 to 3
			// keeps it at level 2 and removes it at level 0.
			if (pc.minLevel > level || pc.maxLevel < level) {
				Destroy(pc);
			}
		}

		Destroy(gameObject, timeToLive);
	}
	
	private void Update()
	{
		if (GameData.gameState == GameState.PAUSED) return;
		
		transform.position += transform.forward * speed * Time.deltaTime;
		if (rotationRate != Vector3.zero) {
			transform.Rotate(rotationRate * Time.deltaTime);
		}
	}
}

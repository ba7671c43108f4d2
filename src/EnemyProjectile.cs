/*
 * Projectile that moves forward each unpaused frame and, on its first collision, damages a
 * MainPlayer found in the hit object's parents, spawns an optional explosion, detaches its
 * particle children to fade out, and destroys itself.
 */
using UnityEngine;

public class EnemyProjectile : MonoBehaviour 
{
	public Color color;
	public float speed;
	public int damage;
	public GameObject explosionEffect;

	private bool hasDamagedPlayer = false;
	
	public void Init(Vector3 position, Vector3 direction)
	{
		transform.position = position;
		transform.rotation = Quaternion.LookRotation(direction);
		
		foreach (ParticleFix particleChild in GetComponentsInChildren<ParticleFix>())
		{
			particleChild.Play(true);
		}
	}
	//----------------------------------------------------------------
	void OnCollisionEnter(Collision other)
	{			
		if (!hasDamagedPlayer)
		{
			MainPlayer mainPlayer = other.gameObject.GetComponentInParent<MainPlayer>();
			if (mainPlayer != null)
			{
				// A true result from Damage runs the OnPlayerKilled hook, which subclasses can
				// override.
				if (mainPlayer.Damage(damage, false))
				{
					OnPlayerKilled();
				}
				hasDamagedPlayer = true;
			}
		}
		
		if (explosionEffect != null)
		{
			GameObject.Instantiate(explosionEffect, transform.position, transform.rotation);
		}
		foreach (ParticleFix particleChild in GetComponentsInChildren<ParticleFix>())
		{
			particleChild.Stop(true);
			// Unparenting keeps the particles alive after this object is destroyed; each is
			// removed once its system's duration has elapsed.
			particleChild.transform.parent = null;
			Destroy(particleChild.gameObject, particleChild.particleSystem.duration);
		}
		
		Destroy(gameObject);
	}
	//-------------------------------------------------
	protected virtual void OnPlayerKilled() {}
	//----------------------------------------------------------------
	void Start()
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			// Accessing material gives each renderer its own material instance, so the tint leaves
			// shared materials unchanged.
			r.material.color = color;
		}
	}
	//----------------------------------------------------------------
	void Update() 
	{
		if (GameData.gameState == GameState.PAUSED)
		{
			return;
		}
		
		transform.position += transform.forward * speed * Time.deltaTime;
	}
}

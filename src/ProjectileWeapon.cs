using UnityEngine;

public class ProjectileWeapon : Weapon
{
	public UnityEngine.Object projectileObject; // projectile prefab
	public int concurrentShots; // how many projectiles fired per shot
	public float spreadAngle; // maximum spread angle in degrees, divided equally among projectiles

	public SoundType shootSoundType;

	// origin is non-relative world position, direction is normalized vector
	protected override bool attack(Vector3 visualOrigin, Vector3 shotOrigin, Vector3 direction)
	{
		if (ammo > 0) {
			SoundsManager.PlaySound(shootSoundType, 1);
			for (int i = 0; i < concurrentShots; i++) {
				// Shots sit at the centres of equal spread slices; 3 shots over 30 degrees fly at
				// -10, 0 and 10.
				Vector3 rotated = Quaternion.AngleAxis((i + 0.5f) / concurrentShots * spreadAngle - spreadAngle * 0.5f, Vector3.up) * direction;
				GameObject clone = Instantiate(projectileObject, visualOrigin, Quaternion.LookRotation(rotated)) as GameObject;
				Projectile projectile = clone.GetComponent<Projectile>();
				projectile.Init(visualOrigin, rotated, damage, 1f, projectile.impactStrength);
			}
		}
		// Ammo is decremented even when empty; returns true once the weapon is spent.
		return ((ammo -= 1) <= 0);
	}
}

/*
 * Passes damage from any projectile entering the turret top's trigger to the Turret in its
 * parents. A kill is recorded once, because Damage returns true only on the killing hit.
 */
using UnityEngine;

public class TurretTop : MonoBehaviour
{
	private Turret turret;

	void Start()
	{
		turret = GetComponentInParent<Turret>();
	}

	void OnTriggerEnter(Collider other)
	{
		if(turret == null)
		{
			return;
		}
		Projectile proj = other.gameObject.GetComponent<Projectile>();
		if(proj != null)
		{
			bool killed = turret.Damage(proj.Damage());
			if(killed)
			{
				GameServiceManager.Instance.RecordKill();
			}
		}
	}
}

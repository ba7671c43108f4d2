/*
 * A weapon model whose firing particle systems are switched on and off together; Awake stops them,
 * so a new model starts without effects.
 */
using UnityEngine;

public class PlayerWeaponModel : Gibs
{
	public Transform muzzleTransform;
	public ParticleFix[] effectParticles; // particle systems that activate while weapon firing

	private bool firstPlay = true;

	protected override void Awake()
	{
		base.Awake();
		StopEffects();
	}

	public void PlayEffects()
	{
		foreach (ParticleFix p in effectParticles) {
			p.Play(true);
		}
		firstPlay = false;
	}

	public void StopEffects()
	{
		foreach (ParticleFix p in effectParticles) {
			p.Stop(true);
		}
	}
}

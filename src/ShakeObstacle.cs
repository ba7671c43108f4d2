/*
 * An obstacle that plays its animation on every hit and then applies the base hit.
 */
using UnityEngine;

public class ShakeObstacle : Obstacle
{
	public AudioClip shakeAudio = null;
	
	public ShakeObstacle ()
	{
		
	}
    
    public override void Hit(int damage, ImpactStrength impactStrength)
    {
        this.animation.Play();
		base.Hit(damage, impactStrength);
		// The shake sound plays only for x in [-1, 10.5) and only if some health remains after
		// base.Hit.
		if(transform.position.x >= -1 && transform.position.x < 10.5f && health > 0 && shakeAudio != null)
		{
			audio.PlayOneShot(shakeAudio);
		}
    }
}

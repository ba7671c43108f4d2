/*
 * Fires beams between this wall laser and its partner on a random schedule. SetSlave links the
 * partner and schedules the first zap; until it is called, Update does nothing. Each zap spawns
 * top and bottom beam effects, an optional damage collider and a sound, then schedules the next
 * zap after the zap length plus a random cooldown. During the warnTime before each zap, both
 * warning lights and cubes brighten together.
 */
using UnityEngine;

public class CampWallLaser : Obstacle
{
	public Transform topEmitter, bottomEmitter;
	public Light warningLight;
	public GameObject beamEffect;
	public float minCoolDownTime;
	public float maxCoolDownTime;
	public float minZapTime;
	public float maxZapTime;
	public float warnTime = 1;
	public AudioClip zapAudio = null;
	public GameObject lightCube = null;
	public Color lightCubeOffColor, lightCubeOnColor;
	public GameObject playerDamagingCollider;
	
	private CampWallLaser slave; //the other CampWallLaser
	
	private float nextZapStart; //next time to begin laser
	
	private float onIntensity; //the full brightness of the light
	private float warnStart; //the time that the warning light begins
	private float zapTime; //the amount of time the zap lasts
	
	public void SetSlave(CampWallLaser slave)
	{
		this.slave = slave;
		// nextZapStart and warnStart stay 0 until this runs, and Update treats 0 as unscheduled.
		nextZapStart = Time.time + Random.Range(minCoolDownTime, maxCoolDownTime);
		warnStart = nextZapStart - warnTime;
	}
	
	void Start ()
	{
		onIntensity = warningLight.intensity;
		
		warningLight.intensity = 0;
		lightCube.renderer.material.color = lightCubeOffColor;
	}

	void Update ()
	{
		if(GameData.gameState == GameState.PAUSED || slave == null)
		{
			return;
		}
		if(Time.time >= nextZapStart && nextZapStart != 0)
		{
			zapTime = Random.Range(minZapTime, maxZapTime);
			// Example: at time 10, a 0.5 s zap and a 3 s cooldown put the next start at 13.5, with
			// the warning from 12.5 when warnTime is 1.
			nextZapStart = Time.time + zapTime + Random.Range(minCoolDownTime, maxCoolDownTime);
			warnStart = nextZapStart - warnTime;
			
			//create the laser effect
			GameObject laser = Instantiate(beamEffect) as GameObject;
			Beam beam = laser.GetComponent<Beam>();
			float diff = (topEmitter.position - slave.topEmitter.position).magnitude;
			// Beam point counts are scaled by the distance between emitters, so longer beams get
			// more points; MulNumPoints keeps at least 2.
			beam.MulNumPoints(diff);
			beam.Init(topEmitter.position, slave.topEmitter.position);
			
			laser = Instantiate(beamEffect) as GameObject;
			beam = laser.GetComponent<Beam>();
			beam.MulNumPoints(diff);
			beam.Init(bottomEmitter.position, slave.bottomEmitter.position);
			
			
			
			if(playerDamagingCollider != null)
			{
				GameObject pdc = Instantiate(playerDamagingCollider) as GameObject;
				PlayerDamagingCollider damagingCollider = pdc.GetComponent<PlayerDamagingCollider>();
				// The damage box is centred on the beams, between the four emitters, and is diff
				// wide.
				damagingCollider.Init((bottomEmitter.position + topEmitter.position + slave.bottomEmitter.position + slave.topEmitter.position) / 4, new Vector3(diff, 1, 0.4f), 0.4f);
			}
			
			
			if(zapAudio != null)
			{
				audio.PlayOneShot(zapAudio);
			}
			

		}
		if(Time.time >= warnStart && warnStart != 0)
		{
			// The intensity ramps from 0 to onIntensity over warnTime. It is also used as the
			// colour blend fraction, which Color.Lerp clamps to 1.
			float intensity = Mathf.Lerp(0, onIntensity, (Time.time - warnStart) / warnTime);
			warningLight.intensity = intensity;
			slave.warningLight.intensity = intensity;
			
			lightCube.renderer.material.color = Color.Lerp(lightCubeOffColor, lightCubeOnColor, intensity);
			slave.lightCube.renderer.material.color = Color.Lerp(lightCubeOffColor, lightCubeOnColor, intensity);
		}
		else
		{
			// This branch is reached once a zap has fired and warnStart has moved into the future,
			// so lights and cubes stay off through the cooldown.
			warningLight.intensity = 0;
			slave.warningLight.intensity = 0;
			
			lightCube.renderer.material.color = lightCubeOffColor;
			slave.lightCube.renderer.material.color = lightCubeOffColor;
		}
		
	}
}

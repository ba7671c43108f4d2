/*
 * Drives one playable character's presentation: hop, movement and death audio, a ping-pong hop
 * animation, and speed and shield trail effects. It also hides or chars its renderers and throws
 * gibs on death. LoadCharacter creates one of the listed prefabs by index and returns its
 * Character component. Start switches both trail effects off. Update, skipped while paused, spins
 * and bobs the shield trails through AdvancePowerupEffects.
 */
using UnityEngine;

public class Character : MonoBehaviour 
{
	/// <summary>
	/// LoadCharacter indexes this array; an index past its end falls back to the first entry.
	/// </summary>
	private static string[] characterPaths = new string[]
	{
		"Prefabs/Characters/Joe",
		"Prefabs/Characters/Jane",
		"Prefabs/Characters/Business",
		"Prefabs/Characters/Construction",
		"Prefabs/Characters/BBall",
		"Prefabs/Characters/Biker",
		"Prefabs/Characters/Cop",
		"Prefabs/Characters/Convict",
		"Prefabs/Characters/Cowboy",
		"Prefabs/Characters/Bishop",
		"Prefabs/Characters/Drummer",
		"Prefabs/Characters/Football",
		"Prefabs/Characters/Maid",
		"Prefabs/Characters/Fez",
		"Prefabs/Characters/Sailor",
		"Prefabs/Characters/HorseHead",
		"Prefabs/Characters/Hugs",
		"Prefabs/Characters/Nun",
		"Prefabs/Characters/Plumber",
		"Prefabs/Characters/PunkGirl",
		"Prefabs/Characters/Rasta",
		"Prefabs/Characters/SchoolGirl",
		"Prefabs/Characters/Clown",
		"Prefabs/Characters/Gardener",
		"Prefabs/Characters/Lumberjack",
		"Prefabs/Characters/Scientist",
		"Prefabs/Characters/Surgeon",
		"Prefabs/Characters/Soldier",
		"Prefabs/Characters/Undies",
		"Prefabs/Characters/Granny",
		"Prefabs/Characters/Fireman",
		"Prefabs/Characters/Hazmat",
		"Prefabs/Characters/Indy",
		"Prefabs/Characters/Mountie",
		"Prefabs/Characters/Wizard",
		"Prefabs/Characters/MoneyBags",
		"Prefabs/Characters/Rambo",
		"Prefabs/Characters/Jason",
		"Prefabs/Characters/Trucker",
		"Prefabs/Characters/Kryton",
		"Prefabs/Characters/Tesla",
		"Prefabs/Characters/RollerGirl",
		"Prefabs/Characters/DogWalker",
		"Prefabs/Characters/Pizza"
	};

	public Animation hopAnimation;
	public string hopAnimationName;

	public AudioClip[] hopAudios;
	public AudioClip[] fastHopAudios;
	public AudioClip deathSound;
	public AudioClip[] additionalMovementSounds;

	public float additionalMovementSoundProbability = 1;

	public float hopMultiplier = 1;

	public Transform handPosition;

	public TrailRenderer[] speedTrails;
	public TrailRenderer[] shieldTrails;

	public Object[] startPickups;


	public GameObject body;
	public GameObject[] extraBodyParts;
	private float shieldOscParam = 0;

	public GameObject[] gibs;
	public float gibForceMultiplier = 1;
	public int numEachGib;
	public bool parentGibsToCharacter;
	public bool randomlyRotateGibs = true;
	public Transform gibOrigin;

	private float shieldRotSpeed = 500f;
	private float shieldOscSpeed = 5f;

	public bool cycleHopAudio;
	private int hopAudioIndex = 0;
	private int fastHopAudioIndex = 0;

	private bool animationDirection = true;
	
	public AudioClip AdditionalMovementSound()
	{
		// Returns a random clip with chance additionalMovementSoundProbability, else null. With
		// 0.3, about three calls in ten yield a clip, and an empty array always gives null.
		if (additionalMovementSounds.Length > 0
		    && Random.Range(0f,1f) < additionalMovementSoundProbability)
			
		{
			return additionalMovementSounds[Random.Range (0,additionalMovementSounds.Length)];
		}
		else
			return null;
	}
	
	public AudioClip HopAudio(bool fast)
	{
		// A fast request with no fast clips returns null rather than a normal hop clip. The cycle
		// index advances before use, even when a random clip is picked, so with three clips and
		// cycling on, calls return clips 1, 2, 0, 1.
		if (fast && fastHopAudios.Length > 0)
		{
			fastHopAudioIndex = (fastHopAudioIndex+1) % fastHopAudios.Length;
			return fastHopAudios[cycleHopAudio?fastHopAudioIndex:Random.Range(0,fastHopAudios.Length)];
		}
		else if (!fast && hopAudios.Length > 0)
		{
			hopAudioIndex = (hopAudioIndex+1) % hopAudios.Length;
			return hopAudios[cycleHopAudio?hopAudioIndex:Random.Range(0,hopAudios.Length)];
		}
		else
			return null;
	}
	
	public AudioClip DeathAudio()
	{
		return deathSound;
	}
	
	public virtual float HopMultiplier()
	{
		return hopMultiplier;
	}
	
	public virtual void PlayHopAnimation()
	{
		if (hopAnimation != null)
		{
			AnimationState n = hopAnimation[hopAnimationName];
			if (n != null)
			{
				// Alternates direction each hop: it plays backward from the end first, then
				// forward from the start, so consecutive hops mirror each other.
				if (animationDirection)
				{
					n.speed = -1;			
					n.time = n.length;
				}
				else
				{
					n.speed = 1;

					n.time = 0f;
				}
				
				animationDirection = !animationDirection;
				
				hopAnimation.Play();
			}
		}
	}
	
	public Transform HandTransform()
	{
		if (handPosition != null)
			return handPosition;
		else
			return this.transform;
	}

	/// <summary>
	/// Hide also hides every extra body part, while Toggle flips only the main body.
	/// </summary>
	public void Hide()
	{
		if (body != null)
			body.renderer.enabled = false;

		for (int i = 0; i < extraBodyParts.Length; ++i)
		{
			extraBodyParts[i].renderer.enabled = false;
		}
	}

	public void Toggle()
	{
		if (body != null)
			body.renderer.enabled = !body.renderer.enabled;
	}


	public void Char()
	{
		foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>())
		{
			// Reading material gives each renderer its own material instance, so only this
			// character turns black.
			r.material.color = Color.black;
		}
	}

	public virtual void SpeedEffect(bool on)
	{
		if (on)
		{
			foreach (TrailRenderer t in speedTrails)
			{
				t.enabled = true;
			}
		}
		else
		{
			foreach (TrailRenderer t in speedTrails)
			{
				t.enabled = false;
			}
		}
	}
	
	public virtual void ShieldEffect(bool on)
	{
		if (on)
		{
			foreach (TrailRenderer t in shieldTrails)
			{
				t.enabled = true;
			}

		}
		else
		{
			foreach (TrailRenderer t in shieldTrails)
			{
				t.enabled = false;
			}
		}
	}
	
	public virtual void Die(DeathState deathType)
	{
		// Spawns numEachGib copies of every gib prefab, only when a gib origin is set. Example: 3
		// prefabs with 2 each gives 6 gibs.
		if (gibs.Length > 0 && gibOrigin != null)
		{
			for (int i = 0; i < gibs.Length; ++i)
			{
				for (int j = 0; j < numEachGib; ++j)
				{
					GameObject newGib = Instantiate(gibs[i],gibOrigin.position, (randomlyRotateGibs)?Random.rotation:gibOrigin.rotation) as GameObject;
					if (parentGibsToCharacter)
					{
						newGib.transform.parent = this.transform;
					}

					Gibs gibscript = newGib.GetComponent<Gibs>();

					if (gibscript != null)
					{
						// Each gib gets a random sideways push of up to 50 on x and z and an
						// upward 100, all scaled by gibForceMultiplier.
						gibscript.AddForce(new Vector3(Random.Range (-50f,50f),100,Random.Range (-50f,50f))*gibForceMultiplier,ForceMode.Force);
					}
				}
			}
		}

		// Child audio sources are disabled after death whether or not gibs spawned.
		AudioSource[] audios = GetComponentsInChildren<AudioSource> ();

		foreach (AudioSource a in audios)
		{
			a.enabled = false;
		}
	}
	
	
	protected virtual void Start () 
	{
		SpeedEffect(false);
		ShieldEffect(false);
	}
	
	protected virtual void Update () 
	{
		if (GameData.gameState == GameState.PAUSED)
			return;

		AdvancePowerupEffects(Time.deltaTime);
	}

	protected void AdvancePowerupEffects(float t)
	{
		// The bob phase advances 5 radians per second and wraps at 2π, giving a bob period of
		// about 1.26 seconds.
		shieldOscParam += t*shieldOscSpeed;
		
		if (shieldOscParam > 2 * Mathf.PI)
			shieldOscParam -= 2 * Mathf.PI;

		foreach (TrailRenderer trail in shieldTrails)
		{
			// Trails orbit the character's vertical axis at 500 degrees per second, and their
			// height swings 0.5 above and below the character.
			trail.transform.RotateAround(transform.position,Vector3.up,t * shieldRotSpeed);
			trail.transform.position = new Vector3(trail.transform.position.x,
			                                       Mathf.Sin(shieldOscParam)*0.5f + transform.position.y,
			                                       trail.transform.position.z);
		}
	}
	
	public static Character LoadCharacter(int ind, Vector3 position, Quaternion rotation)
	{
		if (ind >= characterPaths.Length)
			ind = 0;

		GameObject player = Instantiate(Resources.Load(characterPaths[ind]),position,rotation) as GameObject;
		return player.GetComponent<Character>();
	}
}

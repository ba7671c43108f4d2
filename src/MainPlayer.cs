/*
 * Drives the player avatar of a lane-based hopping game. It turns touch, swipe and controller
 * input into squats, one-unit hops and directional attacks, and each frame moves groundPosition
 * toward hopDest, drawing an arc above it. Hops look up map slices by index (previous, current,
 * next) and either land on a walkable tile, which is claimed, or on a moving floater, which the
 * player binds to. Collisions, deadly tiles and leaving the lane start one of several death
 * states. Each death plays effects, releases tile claims and starts a timed coroutine that ends
 * the run, while Update animates the chosen death. Pickups kept in a list provide speed, shield
 * and magnet effects and are advanced each frame during play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainPlayer : MonoBehaviour 
{
	/// <summary>
	/// Written into GameData.playerHealth the first time Instance has to look the player up.
	/// </summary>
	private const int DefaultHealth = 4;
	/// <summary>
	/// Units per second the body sinks while a car drags it.
	/// </summary>
	private const float dragSlideSpeed = 0.05f;
	/// <summary>
	/// Rate per second at which the squashed scale moves from squashScaleStart toward
	/// squashScaleEnd.
	/// </summary>
	private const float squashScaleSpeed = 0.7f;
	/// <summary>
	/// Seconds each death waits in WaitThenDie before the run ends; a burn also hides the hero at
	/// half of burnTime, 1.5 s.
	/// </summary>
	private const float squashTime = 2f;
	private const float dragTime = 3f;
	private const float burnTime = 3f;
	private const float shockTime = 2f;
	/// <summary>
	/// While shocked, hero and skeleton visibility flip every 0.1 s until 1.2 s have passed.
	/// </summary>
	private const float shockFlickerTime = 0.1f;
	private const float drownTime = 3f;
	private const float drownSpeed = 8f;
	private const float sweepTime = 3f;
	/// <summary>
	/// A stick or d-pad vector counts as no input only when both components are below this in
	/// absolute value.
	/// </summary>
	private const float inputThreshold = 0.1f;

	public DeathCamera deathCamera;
	public AudioClip killShieldSound;
	public AudioClip skeletonSound;
	public AudioClip weaponDiscardSound;
	public AudioClip deathJingle;
	public AudioClip washDeathSound;
	public AudioClip burnDeathSound;
	public AudioClip electrocutionSound;
	public AudioClip carImpactSound;
	public AudioClip splashSound;
	public AudioClip hopSound;
	public AudioClip fastHopSound;

	public AudioSource shieldAudioSource;

	public GameObject gameplayUI;
	public SlideInGUIItem attackControlsContainer;
	public GameObject shootControlsLeft;
	public GameObject meleeControlsLeft;

	public Magnet magnet;
	public ParticleFix fireParticles;
	public ParticleFix smokeParticles;
	public ParticleFix shockParticles;
	public ParticleFix ashParticles;
	public ParticleFix splashParticles;
	public ParticleFix toxicSplashParticles;
	public Gibs skeleton;
	/// <summary>
	/// Layers that block a hop; hop sweeps the capsule one unit toward the destination against
	/// them.
	/// </summary>
	public LayerMask capsuleCastMask;
	
	private CapsuleCollider capsuleCollider;
	private Hero hero;
	private Direction directionOfTravel;
	/// <summary>
	/// These start as multipliers; Start multiplies them by the initial localScale, so from then on
	/// they are absolute target scales.
	/// </summary>
	private Vector3 squatScale = new Vector3(1.1f, 0.8f, 1.1f);
	private Vector3 restScale = new Vector3(1f, 1f, 1f);
	
	/// <summary>
	/// Ground point that moves toward hopDest; while the two are equal the player is standing, and
	/// the drawn position adds the hop arc to it.
	/// </summary>
	private Vector3 groundPosition;
	private Vector3 hopDest;
	/// <summary>
	/// Hop asked for in mid-air, replayed on landing.
	/// </summary>
	private Direction nextHopDir;
	
	private Slice[] slices;
	/// <summary>
	/// Start sets prev and next one below and one above cur, and every later change adds the same
	/// amount to all three, so that spacing holds.
	/// </summary>
	private int nextSliceInd;
	private int curSliceInd;
	private int prevSliceInd;
	
	/// <summary>
	/// Rates per second; hopSpeed is also scaled by the hero's multiplier, and a speed pickup
	/// multiplies all four each frame.
	/// </summary>
	private float squatSpeed = 2f;
	private float unsquatSpeed = 4f;
	private float turnSpeed = 15f;
	private float hopSpeed = 6f;

	private bool isSquatting;
	private bool isTurning;
	private Vector3 turnDirection;
	/// <summary>
	/// True while a squat is held by input; a held squat stays at squatScale until a hop clears it.
	/// </summary>
	private bool isHolding;
	
	private Vector3 squashScaleStart = new Vector3(1.2f, 0.2f, 1.2f);
	private Vector3 squashScaleEnd = new Vector3(1.5f, 0.1f, 1.5f);
	private Vector3 dragScale = new Vector3(1.5f, 0.8f, 0.2f);
	
	/// <summary>
	/// Floater the player rides, and the seat index on it used by PositionAt and WalkableAt.
	/// </summary>
	private Floater floater;
	private int floaterIndex;

	/// <summary>
	/// None while alive; every death method returns unless it is None, so the first death wins, and
	/// WaitThenDie later sets Dead.
	/// </summary>
	private DeathState deathState;
	private Car dragger;
	/// <summary>
	/// Seconds since a burn or shock began; shockParam is reset after every flicker.
	/// </summary>
	private float deathParam;
	private float shockParam;
	private bool hasStartedPlaying = false;

	private static MainPlayer _instance;
	/// <summary>
	/// Looks up the scene's player on first use and resets health at that moment.
	/// </summary>
	public static MainPlayer Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<MainPlayer>();
				GameData.playerHealth = DefaultHealth;
			}
			return _instance;
		}
	}

	/// <summary>
	/// All three positions move by the same delta, so a hop in progress keeps its remaining
	/// distance and arc height.
	/// </summary>
	public void Shift(Vector3 delta)
	{
		groundPosition += delta;
		hopDest += delta;
		transform.position += delta;
	}

	/// <summary>
	/// Returns true only when this hit brings health to zero or below. Once health is at or under
	/// zero, further calls do nothing and return false. Example: health 1, damage 2 gives -1, calls
	/// Shock or Crumble depending on shock, and returns true; the hurt sound plays for lethal and
	/// non-lethal hits alike.
	/// </summary>
	public bool Damage(int damage, bool shock = false)
	{
		bool died = false;

		if( GameData.playerHealth <= 0 )
		{
			return died;
		}

		GameData.playerHealth -= damage;

		if( GameData.playerHealth <= 0 )
		{
			if( shock )
			{
				Shock();
			}
			else
			{
				Crumble();
			}

			died = true;
		}
		else
		{
			GameCamera.DoDamageEffect();
		}

		SoundsManager.PlaySound(SoundType.HURT, 1f);

		return died;
	}
	
	/// <summary>
	/// Checks in order: explosion, damaging collider, then hazards. A shield absorbs any hazard and
	/// disables the collider that hit, so it cannot fire again.
	/// </summary>
	private void OnTriggerEnter(Collider other) 
	{
		Shocker shocker = other.gameObject.GetComponent<Shocker>();
		Enemy enemy = other.gameObject.GetComponent<Enemy>();
		Flame flame = other.gameObject.GetComponent<Flame>();
		RollingBarrel barrel = other.gameObject.GetComponent<RollingBarrel>();
		Car car = other.gameObject.GetComponent<Car>();

		PlayerHarmingExplosion pHarmingExplosion = other.gameObject.GetComponent<PlayerHarmingExplosion>();
		PlayerDamagingCollider pDamageCollider = other.gameObject.GetComponent<PlayerDamagingCollider>();

		if (pHarmingExplosion != null)
		{
			Damage(pHarmingExplosion.Damage(transform.position));
			Destroy(pHarmingExplosion.gameObject);
		}
		else if (pDamageCollider != null)
		{
			Damage(pDamageCollider.damage);
			Destroy(pDamageCollider.gameObject);	
		}
		else if( car != null || barrel != null || shocker != null || enemy != null || flame != null )
		{
			if( HasShield() )
			{
				other.enabled = false;

				if( enemy != null )
				{
					enemy.Damage(1000, transform.position, Vector3.zero, DestructionEffect.Laser);
				}
				else if( flame != null )
				{
					flame.StopParticles();
				}

				KillShield();
			}
			else if( barrel != null || car != null )
			{
				// Car and barrel contacts are ignored during the first half of a burn.
				if( deathState == DeathState.Burn && deathParam < burnTime/2 ) {}
				else
				{
					if( barrel != null )
						Burn();
					else
					{
						Vector3 boundsExtents = other.bounds.extents;
						
						// The slab sits just inside the car's -z end at half the car's width and
						// its full height. For z extent 2 it is centered 1.75 behind the center
						// and 0.25 deep. Touching it drags the player facing +z; touching the
						// mirrored +z slab drags facing -z, and touching neither squashes.
						Bounds frontColliderBounds = new Bounds(	other.bounds.center + Vector3.back * boundsExtents.z * 7/8,
						                                        	new Vector3(boundsExtents.x, 2 * boundsExtents.y, boundsExtents.z/8));
						if( collider.bounds.Intersects(frontColliderBounds) )
						{
							Drag(car, transform.position, Vector3.forward);
						}
						else
						{
							Bounds backColliderBounds = new Bounds(	other.bounds.center + Vector3.forward * boundsExtents.z * 7/8,
							                                       	new Vector3(boundsExtents.x, 2 * boundsExtents.y, boundsExtents.z/8));
							if( collider.bounds.Intersects(backColliderBounds) )
							{
								Drag(car, transform.position, Vector3.back);
							}	
							else
							{
								Squash();
							}

						}
					}
				}
			}
			else if( enemy != null )
			{
				// Touching an enemy without a shield destroys the enemy with 1000 damage and does
				// not hurt the player here.
				enemy.Damage(1000, transform.position, Vector3.zero, DestructionEffect.None);
			}
			else if( flame != null )
			{
				Burn();
			}
			else if( shocker != null )
			{
				Shock();
			}
		}
	}
	
	/// <summary>
	/// Flips each skeleton renderer; Start calls it once, and the shock flicker alternates it with
	/// hero.Toggle.
	/// </summary>
	private void ToggleSkeleton()
	{
		if( skeleton == null )
		{
			return;
		}
		
		foreach(Renderer renderer in skeleton.gameObject.GetComponentsInChildren<Renderer>())
		{
			renderer.enabled = !renderer.enabled;
		}
	}

	/// <summary>
	/// Shows the skeleton, starts its gibbing and plays its sound, then disables every collider on
	/// the player; skeletonDropped stops it from running twice.
	/// </summary>
	private void DropSkeleton()
	{
		if( skeleton == null | skeletonDropped )
		{
			return;
		}

		collider.enabled = false;
		
		foreach(Renderer renderer in skeleton.gameObject.GetComponentsInChildren<Renderer>())
		{
			renderer.enabled = true;
		}
		
		skeleton.StartGibbing();
		if (skeletonSound != null)
		{
			AudioSource.PlayClipAtPoint(skeletonSound, transform.position+(Vector3.up*0.5f));
		}


		skeletonDropped = true;

		foreach (Collider childCollider in GetComponentsInChildren<Collider>())
		{
			childCollider.enabled = false;
		}
	}

	/// <summary>
	/// Every death method follows the same order: jingle, death sound, hide the UI, camera effect,
	/// set the state, start WaitThenDie with it, tell the hero, hero death audio, release claims.
	/// Update gives a sweep no motion of its own.
	/// </summary>
	private void Sweep()
	{
		if( deathState != DeathState.None )
		{
			return;
		}
		
		PlayDeathJingle();
		if (washDeathSound != null)
		{
			AudioSource.PlayClipAtPoint(washDeathSound, transform.position+(Vector3.up*0.5f));
		}
		
		DismissGameplayGUI();
		GameCamera.DoDeathEffect(true);
		deathState = DeathState.Sweep;
		// deathState must already hold Sweep here, because WaitThenDie compares against the value
		// passed now.
		StartCoroutine(WaitThenDie(sweepTime, deathState));

		if( hero != null )
		{
			hero.Die(deathState);

			AudioClip deathClip = hero.DeathAudio();
			if( deathClip != null )
			{
				audio.PlayOneShot(deathClip);
			}
		}

		ClearClaims();
	}
	
	/// <summary>
	/// toxic picks the toxic splash particles; Update passes true when the current slice is
	/// PowerPlantPlatforms.
	/// </summary>
	private void Drown(bool toxic = false)
	{
		if( deathState != DeathState.None )
		{
			return;
		}
		
		PlayDeathJingle();
		if (splashSound != null)
		{
			AudioSource.PlayClipAtPoint(splashSound, transform.position+(Vector3.up*0.5f));
		}
		
		DismissGameplayGUI();
		GameCamera.DoDeathEffect(true);
		deathState = DeathState.Drown;
		
		if( toxic )
		{
			if( toxicSplashParticles != null )
				toxicSplashParticles.Play();	
		}
		else
		{
			if( splashParticles != null )
				splashParticles.Play();	
		}
		
		StartCoroutine(WaitThenDie(drownTime, deathState));

		if( hero != null )
		{
			hero.Die(deathState);
			
			AudioClip deathClip = hero.DeathAudio();
			if( deathClip != null )
			{
				audio.PlayOneShot(deathClip);
			}
		}

		ClearClaims();
	}

	/// <summary>
	/// Set by DropSkeleton once the skeleton is shown.
	/// </summary>
	private bool skeletonDropped;

	/// <summary>
	/// Makes PlayDeathJingle play at most once for this player.
	/// </summary>
	private bool hasPlayedDeathJingle;

	/// <summary>
	/// Chars the hero and starts shock, smoke and ash particles; Update then flickers the body and,
	/// after 1.2 s, drops the skeleton.
	/// </summary>
	private void Shock()
	{
		if( deathState != DeathState.None )
		{
			return;
		}
		
		PlayDeathJingle();
		if (electrocutionSound != null)
		{
			AudioSource.PlayClipAtPoint(electrocutionSound, transform.position+(Vector3.up*0.5f));
		}
		
		DismissGameplayGUI();
		GameCamera.DoDeathEffect(true);
		deathState = DeathState.Shock;
		deathParam = 0;
		shockParam = 0;
		
		if( hero != null )
		{
			hero.Char();
		}
		
		if( shockParticles != null )
			shockParticles.Play();
		
		if( smokeParticles != null )
			smokeParticles.Play();

		if( ashParticles != null )
			ashParticles.Play();
		
		// Turns the player toward the main camera.
		transform.LookAt(Camera.main.transform.position);

		StartCoroutine(WaitThenDie(shockTime, deathState));

		if( hero != null )
		{
			hero.Die(deathState);

			AudioClip deathClip = hero.DeathAudio();
			if( deathClip != null )
			{
				audio.PlayOneShot(deathClip);
			}
		}

		ClearClaims();
	}
	
	/// <summary>
	/// Reached from Damage when a non-shock hit is lethal; it disables all child colliders at once
	/// and uses a fixed 3 s wait.
	/// </summary>
	private void Crumble()
	{
		if( deathState != DeathState.None )
		{
			return;
		}

		PlayDeathJingle();

		DismissGameplayGUI();
		GameCamera.DoDeathEffect(true);
		deathState = DeathState.Crumble;
		deathParam = 0;
		StartCoroutine(WaitThenDie(3f, deathState));
		
		if( hero != null )
		{
			hero.Die(deathState);

			AudioClip deathClip = hero.DeathAudio();
			if( deathClip != null )
			{
				audio.PlayOneShot(deathClip);
			}
		}
		
		foreach( var col in GetComponentsInChildren<Collider>() )
		{
			col.enabled = false;
		}

		ClearClaims();
	}

	/// <summary>
	/// Releases both the tile under the player and any tile claimed by the hop in progress.
	/// </summary>
	private void ClearClaims()
	{
		if( curClaimSlice != null )
		{
			curClaimSlice.Unclaim(curClaim);
		}

		if( nextClaimSlice != null )
		{
			nextClaimSlice.Unclaim(nextClaim);
		}
	}

	/// <summary>
	/// Tile claimed under the player; on landing the hop's claim (nextClaim) takes its place and
	/// the old one is released.
	/// </summary>
	private Slice curClaimSlice;
	private int curClaim;

	private Slice nextClaimSlice;
	private int nextClaim;

	/// <summary>
	/// Chars the hero and starts fire, ash and smoke; Update hides the hero at half of burnTime and
	/// lets the current hop finish.
	/// </summary>
	private void Burn()
	{
		if (deathState != DeathState.None)
		{
			return;
		}

		PlayDeathJingle();
		if (burnDeathSound != null)
		{
			AudioSource.PlayClipAtPoint(burnDeathSound, transform.position+(Vector3.up*0.5f));
		}

		DismissGameplayGUI();
		GameCamera.DoDeathEffect(true);
		deathState = DeathState.Burn;
		deathParam = 0;
		
		if( hero != null )
		{
			hero.Char();
		}
		
		if( fireParticles != null )
			fireParticles.Play();

		if (ashParticles != null)
			ashParticles.Play();
		
		if( smokeParticles != null )
			smokeParticles.Play();

		StartCoroutine(WaitThenDie(burnTime, deathState));
		if( hero != null )
		{
			hero.Die(deathState);

			AudioClip deathClip = hero.DeathAudio();
			if( deathClip != null )
			{
				audio.PlayOneShot(deathClip);
			}
		}

		ClearClaims();
	}

	/// <summary>
	/// Flattens the player at the slice surface; Update then spreads the scale further toward
	/// squashScaleEnd.
	/// </summary>
	public void Squash()
	{
		if( deathState != DeathState.None )
		{
			return;
		}

		PlayDeathJingle();
		if (carImpactSound != null)
		{
			AudioSource.PlayClipAtPoint(carImpactSound, transform.position+(Vector3.up*0.5f));
		}

		DismissGameplayGUI();
		GameCamera.DoDeathEffect(true);
		deathState = DeathState.Squash;
		transform.localScale = squashScaleStart;
		
		// Puts the flattened body on the current slice's surface; curSlice must resolve here.
		transform.position = new Vector3(transform.position.x, curSlice().SurfaceHeight(), transform.position.z);
		
		StartCoroutine(WaitThenDie(squashTime, deathState));

		if( hero != null )
		{
			hero.Die(deathState);

			AudioClip deathClip = hero.DeathAudio();
			if( deathClip != null )
			{
				audio.PlayOneShot(deathClip);
			}
		}

		ClearClaims();
	}

	/// <summary>
	/// Pins the player to the car's -z or +z end at surface height plus 0.5, facing direction and
	/// rolled by a random angle in ±45°.
	/// </summary>
	private void Drag(Car dragger, Vector3 position, Vector3 direction)
	{
		if( deathState != DeathState.None )
		{
			return;
		}

		PlayDeathJingle();
		if (carImpactSound != null)
		{
			AudioSource.PlayClipAtPoint(carImpactSound, transform.position+(Vector3.up*0.5f));
		}

		DismissGameplayGUI();
		GameCamera.DoDeathEffect(true);
		deathState = DeathState.Drag;
		// Kept so Update can move the body along x at the car's speed; if the car is gone, only
		// the sinking goes on.
		this.dragger = dragger;
		transform.localScale = dragScale;
		
		transform.position = new Vector3(position.x, curSlice().SurfaceHeight() + 0.5f, position.z);
		transform.forward = direction;
		transform.Rotate(0, 0, Random.Range(-45f, 45f));
		
		StartCoroutine(WaitThenDie(dragTime, deathState));

		if( hero != null )
		{
			hero.Die(deathState);

			AudioClip deathClip = hero.DeathAudio();
			if( deathClip != null )
			{
				audio.PlayOneShot(deathClip);
			}
		}

		ClearClaims();
	}

	private void DismissGameplayGUI()
	{
		if( gameplayUI != null )
		{
			gameplayUI.SetActive(false);
		}
	}

	/// <summary>
	/// Plays at the player's position, at most once because of hasPlayedDeathJingle.
	/// </summary>
	private void PlayDeathJingle()
	{
		if( hasPlayedDeathJingle )
		{
			return;
		}

		if( deathJingle != null )
		{
			AudioSource.PlayClipAtPoint(deathJingle, transform.position);
		}

		hasPlayedDeathJingle = true;
	}

	/// <summary>
	/// Disables the collider at once and schedules a screenshot for 0.1 s later. After waitTime the
	/// run ends only if deathState still equals the state that started this call: recording stops
	/// with the score, then the GameController is told, or the "Play" scene is loaded when there is
	/// none.
	/// </summary>
	private IEnumerator WaitThenDie(float waitTime, DeathState triggerDeathState)
	{
		collider.enabled = false;
		StartCoroutine(WaitThenTakeScreenshot(0.1f));
		yield return new WaitForSeconds(waitTime);
		if( triggerDeathState == deathState )
		{
			deathState = DeathState.Dead;
			RecordingManager.Instance.StopRecording(GameData.GetScore(), triggerDeathState);
			GameController gc = GameController.GetGameController();
			if( gc != null )
			{
				gc.PlayerHasDied();
			}
			else
			{
				Application.LoadLevel("Play");
			}
		}
	}

	/// <summary>
	/// Waits for end of frame so the frame is rendered before the capture; nothing happens without
	/// a deathCamera.
	/// </summary>
	private IEnumerator WaitThenTakeScreenshot(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		if( deathCamera != null )
		{
			yield return new WaitForEndOfFrame();
			RecordingManager.Instance.TakeScreenshot(deathCamera);			
		}
	}

	private void Hide()
	{
		foreach(Renderer r in gameObject.GetComponentsInChildren<Renderer>())
		{
			r.enabled = false;
		}
		
		foreach(Collider c in gameObject.GetComponentsInChildren<Collider>())
		{
			c.enabled = false;
		}
	}

	/// <summary>
	/// Releases the floater, if any, and forgets it.
	/// </summary>
	private void unbind()
	{		
		if( floater != null )
		{
			floater.UnbindPlayer();
		}

		floater = null;
	}

	/// <summary>
	/// AddActivePickup keeps at most one entry per pickupType.
	/// </summary>
	private List<Pickup> activePickups;
	private bool swipeSet;
	private bool isMovePressed = false;

	private Direction hopSwipeDirection = Direction.None;
	private int hopSwipeId = -1;
	private Vector2 hopSwipeStart;

	private int shootId = -1;
	private Vector2 shootStart;

	private float minSwipe;
	private float minShootSqr;

	/// <summary>
	/// Order matters: scales become absolute first, the map is started before curSlice is read for
	/// groundPosition, and the hero is loaded before LoadStartPickups reads hero.startPickups.
	/// </summary>
	private void Start() 
	{
		activePickups = new List<Pickup>();

		isSquatting = false;
		// Example: initial scale (2,2,2) turns the squat multiplier (1.1,0.8,1.1) into
		// (2.2,1.6,2.2).
		squatScale = Vector3.Scale(transform.localScale, squatScale);
		restScale = Vector3.Scale(transform.localScale, restScale);
		
		squashScaleStart = Vector3.Scale(transform.localScale, squashScaleStart);
		squashScaleEnd = Vector3.Scale(transform.localScale, squashScaleEnd);
		dragScale = Vector3.Scale(transform.localScale, dragScale);

		nextHopDir = Direction.None;
		
		isTurning = false;
		turnDirection = transform.forward;
		isHolding = false;
		
		transform.position = new Vector3(5, transform.position.y, transform.position.z);
		
		// StartMap returns the index of the starting slice; the neighbours are set relative to it.
		curSliceInd = MapGenerator.Instance.StartMap();
		prevSliceInd = curSliceInd - 1;
		nextSliceInd = curSliceInd + 1;
		
		GameData.SetScore(0);
		
		groundPosition = new Vector3(transform.position.x, 
		                             curSlice().SurfaceHeight() + 0.5f,
		                             transform.position.z);
		hopDest = groundPosition;

#region Handle Touch
		// Thresholds scale with screen dpi relative to 318. At 159 dpi the scale is 0.5, so
		// minSwipe is 6 and minShootSqr 36, which is raised to 64. An unknown dpi of 0 gives scale
		// 1, 12 and 144.
		float dpiScale =  Screen.dpi != 0 ? Screen.dpi / 318f : 1;
		minSwipe = 12 * dpiScale;
		minShootSqr = minSwipe * minSwipe;
		
		if( minSwipe < 5 ) minSwipe = 5;
		if( minShootSqr < 64 ) minShootSqr = 64;
#endregion


		// Returns without effect here because play has not started; StartPlaying calls it again.
		updateControlGUI();

		ToggleSkeleton();

		LoadSelectedhero();
		LoadStartPickups();

		// The gameplay UI stays hidden until StartPlaying turns it on.
		DismissGameplayGUI();
	}

	private void LoadSelectedhero()
	{
		// hopSpeed is multiplied once per load, and the hero becomes a child so it moves with the
		// player.
		hero = Hero.LoadHero(GameData.curCharacter, transform.position, transform.rotation);
		hopSpeed *= hero.hopSpeedMultipler;
		hero.transform.parent = transform;
	}

	/// <summary>
	/// Each start pickup prefab is instantiated and given to the player; instances without a Pickup
	/// are destroyed.
	/// </summary>
	private void LoadStartPickups()
	{
		for (int i = 0; i < hero.startPickups.Length; i++) {
			GameObject startPickupGO = Instantiate(hero.startPickups[i]) as GameObject;
			Pickup startPickup = startPickupGO.GetComponent<Pickup> ();
			if (startPickup != null)
			{
				startPickup.GiveToPlayer(this);
			}
			else
			{
				Destroy(startPickupGO);
			}
		}
	}
	
	/// <summary>
	/// A pickup of a type already active replaces the old one: the old object is destroyed and, for
	/// a magnet, the magnet is disabled and then enabled again for the new one. The loop stops at
	/// the first match because there is at most one per type.
	/// </summary>
	public void AddActivePickup(Pickup p) {
		// Removal is collected first, because removing from a list while enumerating it throws.
		List<Pickup> removeAfter = new List<Pickup>();
		foreach (Pickup active in activePickups) {
			if (active.pickupType == p.pickupType) {

				removeAfter.Add(active);
				Destroy(active.gameObject);
				break;
			}
		}

		
		foreach (Pickup r in removeAfter) {
			switch (r.pickupType) {
			case PickupType.Magnet:
				magnet.Disable();
				break;
			}
			
			activePickups.Remove(r);
		}
		
		switch(p.pickupType)
		{
		case PickupType.Magnet:
			magnet.Enable();
			break;
		}
		
		activePickups.Add(p);
	}
	
	/// <summary>
	/// Advance returning true means the pickup is used up: its GUI slot is set to 0 and it is
	/// removed, then the remaining timers are pushed to the GUI.
	/// </summary>
	private void AdvancePickups(float t) {
		List<Pickup> removeAfter = new List<Pickup>();
		foreach (Pickup active in activePickups) {
			if (active.Advance(t)) {
				PowerupsGUI.UpdateGUI(active.pickupType, 0);
				removeAfter.Add(active);
				Destroy(active.gameObject);
			}
		}
		
		foreach (Pickup r in removeAfter) {
			switch (r.pickupType) {
			case PickupType.Magnet:
				magnet.Disable();
				break;
			}
			
			activePickups.Remove(r);
		}

		RefreshPickupGUI();
	}

	private void RefreshPickupGUI()
	{
		foreach (Pickup active in activePickups) 
		{
			PowerupsGUI.UpdateGUI(active.pickupType, active.timer);
		}
	}
	
	/// <summary>
	/// Returns the first speed pickup's multiplier, or 1 when there is none.
	/// </summary>
	private float SpeedMultiplier() {
		foreach (Pickup active in activePickups) {
			if (active.pickupType == PickupType.Speed) {
				return active.multiplier;
			}
		}
		return 1;
	}
	
	private bool HasShield() {
		foreach (Pickup active in activePickups) {
			if (active.pickupType == PickupType.Shield) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Empties every shield pickup and swaps the looping shield audio for the break sound.
	/// </summary>
	private void KillShield() {
		foreach (Pickup active in activePickups) {
			if (active.pickupType == PickupType.Shield) {
				active.Empty();
			}
		}
		
		StopShieldAudio();
		if (killShieldSound != null)
		{
			AudioSource.PlayClipAtPoint(killShieldSound, transform.position+(Vector3.up*0.5f));
		}
	}
	
	/// <summary>
	/// Runs only once play has started and no controller is attached: it slides in the attack
	/// controls and shows shoot rather than melee on the left.
	/// </summary>
	private void updateControlGUI()
	{
		if( InControl.InputManager.ActiveDevice.IsAttached || !hasStartedPlaying )
			return;

		if( attackControlsContainer != null )
		{
			attackControlsContainer.SlideIn();
		}
		
		meleeControlsLeft.SetActive(false);
		shootControlsLeft.SetActive(true);
	}
#region TouchResponders
	/// <summary>
	/// Forward is the default so a plain tap hops forward; the squat starts in place.
	/// </summary>
	public void OnTouchStart()
	{
		if( deathState != DeathState.None )
		{
			return;
		}

		swipeDirection = Direction.Forward;
		swipeSet = false;

		squat(Direction.None);
	}

	/// <summary>
	/// Hops in the swipe direction, or forward if there was no swipe.
	/// </summary>
	public void OnTouchUp()
	{
		if( deathState != DeathState.None )
		{
			return;
		}

		hop(swipeDirection);	
	}

	/// <summary>
	/// Only the first swipe of a touch counts. Up and down diagonals map to forward and back, pure
	/// left and right to the sides, and the squat turns toward the chosen way.
	/// </summary>
	public void OnSwipe(Gesture g)
	{
		if( deathState != DeathState.None )
		{
			return;
		}

		if( swipeSet )
		{
			return;
		}

		switch(g.swipe)
		{
		case EasyTouch.SwipeDirection.Up:
		case EasyTouch.SwipeDirection.UpLeft:
		case EasyTouch.SwipeDirection.UpRight:
			swipeDirection = Direction.Forward;
			break;
		case EasyTouch.SwipeDirection.Right:
			swipeDirection = Direction.Right;
			break;
		case EasyTouch.SwipeDirection.Down:
		case EasyTouch.SwipeDirection.DownLeft:
		case EasyTouch.SwipeDirection.DownRight:
			swipeDirection = Direction.Back;
			break;
		case EasyTouch.SwipeDirection.Left:
			swipeDirection = Direction.Left;
			break;
		}

		swipeSet = true;

		squat(swipeDirection);
	}

	/// <summary>
	/// Projects a screen vector onto the camera's ground axes and normalizes it.
	/// </summary>
	private Vector3 touchVecToWorldVec(Vector2 touch){
		return (touch.x * CameraFollow.xBasis + touch.y * CameraFollow.zBasis).normalized;
	}

	/// <summary>
	/// Fires once when the game state becomes PLAYING: first hop forward, show the UI and controls,
	/// reset challenge states and start recording.
	/// </summary>
	private void StartPlaying()
	{
		hop(Direction.Forward);

		if( gameplayUI != null )
		{
			gameplayUI.SetActive(true);
		}

		hasStartedPlaying = true;

		updateControlGUI ();

		GameServiceManager.Instance.ClearChallengeStates();
		RecordingManager.Instance.StartRecording();
	}
#endregion TouchResponders

#region Controls
	private Direction swipeDirection = Direction.None;
	private Direction controllerHopDir = Direction.None;
	
	/// <summary>
	/// Eight compass directions; None means no attack and Melee attacks along the current facing.
	/// </summary>
	private enum ShootDirection {
		N, NE, E, SE, S, SW, W, NW, None, Melee
	}
	
	private ShootDirection lastShootDirection = ShootDirection.None;
#endregion

	/// <summary>
	/// A paused game freezes everything. Otherwise the start of play is detected, then either the
	/// current death is animated or, while alive, input, squat, hop, turn, lane bounds, attacks and
	/// pickups are handled in that order.
	/// </summary>
	private void Update()
	{
		if( GameData.gameState == GameState.PAUSED )
		{
			return;
		}

		if( !hasStartedPlaying && GameData.gameState == GameState.PLAYING )
		{
			StartPlaying();		
		}

		switch( deathState )
		{
			case DeathState.Squash:
				transform.localScale = Vector3.MoveTowards(transform.localScale, squashScaleEnd, squashScaleSpeed * Time.deltaTime);
				break;	

			case DeathState.Burn:
				deathParam += Time.deltaTime;
				// The IsPlaying check makes this run once: after 1.5 s the hero is hidden and the
				// burn particles stop.
				if( deathParam > burnTime/2 && fireParticles != null && fireParticles.IsPlaying() )
				{
					if( hero != null )
					{
						hero.Hide();
					}
					
					fireParticles.Stop();

					if (ashParticles != null)
						ashParticles.Stop();

					if (smokeParticles)
					    smokeParticles.Stop();
				}
				
				// The burning body keeps moving to the end of its hop and keeps its arc.
				groundPosition = Vector3.MoveTowards(groundPosition, hopDest, Time.deltaTime * hopSpeed);
				transform.position = new Vector3(	groundPosition.x, 
				                                 	groundPosition.y + getHopHeight() - (restScale.y - transform.localScale.y) * 0.5f,
				                                 	groundPosition.z);
				break;

			case DeathState.Shock:
				deathParam += Time.deltaTime;
				shockParam += Time.deltaTime;

				// After 1.2 s the hero is hidden and the skeleton drops, once; before that the
				// hero and skeleton flicker.
				if( deathParam > 1.2f )
				{
					if( shockParticles != null && shockParticles.IsPlaying() )
					{
						if( hero != null )
						{
							hero.Hide();
						}
						
						shockParticles.Stop();

						if (ashParticles != null)
							ashParticles.Stop();

						if (smokeParticles)
							smokeParticles.Stop();

						DropSkeleton();
					}
				}
				else if( shockParam > shockFlickerTime )
				{
					shockParam = 0;
					
					if( hero != null )
					{
						hero.Toggle();
					}
					
					ToggleSkeleton();
				}
				break;

			case DeathState.Drown:
				// Sinks at 8 units per second and drifts along x with the slice's water speed, if
				// it has water.
				transform.position += Vector3.down * drownSpeed * Time.deltaTime;

				Water water = curSlice().GetComponent<Water>();
				if( water != null )
				{
					transform.position += Vector3.right * water.Speed() * Time.deltaTime;	
				}
				break;

			case DeathState.Sweep:
				break;

			case DeathState.Dead:
				break;

			case DeathState.Drag:
				if( dragger != null )
				{
					transform.position += Vector3.right * dragger.Speed() * Time.deltaTime;
				}

				transform.position += Vector3.down * dragSlideSpeed * Time.deltaTime;
				break;

			// Alive: normal movement and input.
			default:
				ProcessControllerInput();

				float mult = SpeedMultiplier();
				
				if (isSquatting) {
					transform.localScale = Vector3.MoveTowards(transform.localScale, squatScale, Time.deltaTime * squatSpeed * mult);
					// A squat ends by itself only once it reaches squatScale and input is no
					// longer held.
					if (transform.localScale == squatScale && !isHolding) {
						isSquatting = false;
					}
				} else {
					// The exact equality works because MoveTowards returns the target itself once
					// it is within one step.
					if (groundPosition != hopDest) {
						groundPosition = Vector3.MoveTowards(groundPosition, hopDest, Time.deltaTime * hopSpeed*mult);
						
						if (groundPosition == hopDest) {
							
							if (floater != null)
							{
								floater.Bump();
							}
							
							// On landing, all three slice indices shift by one in the direction of
							// travel.
							if( directionOfTravel == Direction.Forward )
							{
								curSliceInd++;
								nextSliceInd++;
								prevSliceInd++;
							}
							else if( directionOfTravel == Direction.Back )
							{
								curSliceInd--;
								nextSliceInd--;
								prevSliceInd--;
							}

							// Claim handover: the old tile is released and the hop's destination
							// claim becomes the tile under the player.
							if( curClaimSlice != null )
							{
								curClaimSlice.Unclaim(curClaim);
							}

							curClaimSlice = nextClaimSlice;
							curClaim = nextClaim;
							nextClaimSlice = null;
							nextClaim = 0;
							
							// Landing on a deadly tile without a floater drowns the player, toxic
							// on PowerPlantPlatforms slices; return stops the rest of this frame.
							if( floater == null && curSlice().DeathAt((int)groundPosition.x))
							{
								Drown(curSlice() is PowerPlantPlatforms);
								return;
							}

							transform.localScale = squatScale;

							directionOfTravel = Direction.None;
							// A hop queued during the air time starts right after landing.
							if( nextHopDir != Direction.None )
							{
								hop( nextHopDir );
							}
							nextHopDir = Direction.None;
						}
					}
					transform.localScale = Vector3.MoveTowards(transform.localScale, restScale, Time.deltaTime * unsquatSpeed*mult);
				}

				if (isTurning) {
					// RotateTowards turns by at most turnSpeed radians per second, 15 times the
					// speed multiplier.
					Vector3 newForward = Vector3.RotateTowards(transform.forward, turnDirection, turnSpeed*Time.deltaTime*mult, 0.0f);
					transform.rotation = Quaternion.LookRotation(newForward);
					
					if (transform.forward == turnDirection) {
						isTurning = false;	
					}
				}
				
				// Drawn height is ground plus the hop arc minus half the height lost to squashing,
				// so the feet stay down. Example: rest height 1, current 0.8, so the body is
				// lowered by 0.1.
				transform.position = new Vector3(	groundPosition.x, 
				                                 	groundPosition.y + getHopHeight() - (restScale.y - transform.localScale.y) * 0.5f,
				                                 	groundPosition.z);


				// Outside x in [-1, laneWidth) the player dies: drowned when mid-hop or on foot,
				// swept when standing on a floater.
				if( transform.position.x < -1 || transform.position.x >= PlayerController.laneWidth )
				{
					if( groundPosition != hopDest || floater == null  )
					{
						Drown();
					}
					else
					{
						Sweep();
					}
				
					return;
				}
				
				//shooting
				switch (lastShootDirection) {
				case ShootDirection.N:
					shoot(Vector3.forward);
					TutorialController.HideGUI(TutorialTriggerType.ShootUp);
					break;
				case ShootDirection.NE:
					shoot((Vector3.forward + Vector3.right).normalized);
					break;
				case ShootDirection.E:
					shoot(Vector3.right);
					break;
				case ShootDirection.SE:
					shoot((Vector3.back + Vector3.right).normalized);
					break;
				case ShootDirection.S:
					shoot(Vector3.back);
					break;
				case ShootDirection.SW:
					shoot((Vector3.back + Vector3.left).normalized);
					break;
				case ShootDirection.W:
					shoot(Vector3.left);
					TutorialController.HideGUI(TutorialTriggerType.ShootLeft);
					break;
				case ShootDirection.NW:
					shoot((Vector3.forward + Vector3.left).normalized);
					break;
				case ShootDirection.Melee:
					shoot(transform.forward.normalized);
					break;
				default:
					break;
				}

				// Pickup timers only run while the game state is PLAYING.
				if (GameData.gameState == GameState.PLAYING) {
					AdvancePickups(Time.deltaTime);
				}
				break;
		}
	}
	
	/// <summary>
	/// Does nothing without a controller. Before play, any press dismisses the overlay and marks
	/// movement as pressed, so that press does not also hop.
	/// </summary>
	private void ProcessControllerInput() {
		var inputDevice = InControl.InputManager.ActiveDevice;
		
		if (!inputDevice.IsAttached) {
			return;
		}

		if (GameData.gameState != GameState.PLAYING)
		{
			if (inputDevice.AnyButton.WasPressed ||
			    inputDevice.LeftStick.WasPressed ||
			    inputDevice.RightStick.WasPressed ||
			    inputDevice.DPad.WasPressed)
			{
				StartMenuController.DismissOverlay();
				isMovePressed = true;
				return;
			}
		}

		if (inputDevice.Action4.WasPressed) {
			hop(Direction.Forward);
		}
		
		// Stick and d-pad are summed, so either one steers.
		Vector2 inputVec = inputDevice.LeftStick.Vector + inputDevice.DPad.Vector;
		
		if( Mathf.Abs(inputVec.x) < inputThreshold && 
		    Mathf.Abs(inputVec.y) < inputThreshold )
		{
			isMovePressed = false;
			controllerHopDir = Direction.None;
		}
		else if( inputDevice.LeftStick.WasReleased ||
		         inputDevice.DPad.WasReleased )
		{
			isMovePressed = false;
			controllerHopDir = Direction.None;
		}
		else if( !isMovePressed )
		{
			controllerHopDir = MoveDirectionFromInputVector(inputVec);
			transform.localScale = squatScale;
			hop(MoveDirectionFromInputVector(inputVec));
			isMovePressed = true;
		}
		
		// Includes IsPressed, so a held melee button returns every frame and skips Action1 and
		// right-stick aiming.
		if (inputDevice.Action3.WasPressed ||
		    inputDevice.RightTrigger.WasPressed ||
		    inputDevice.RightBumper.WasPressed ||
		    inputDevice.Action3.IsPressed ||
		    inputDevice.RightTrigger.IsPressed ||
		    inputDevice.RightBumper.IsPressed)
		{
			TriggerDown();
			lastShootDirection = ShootDirection.Melee;
			return;
		}
		else if (inputDevice.Action3.WasReleased ||
		         inputDevice.RightTrigger.WasReleased ||
		         inputDevice.RightBumper.WasReleased) {
			TriggerUp();
			lastShootDirection = ShootDirection.None;
		}
		
		
		
		// Auto-aim is chosen once on press; while held, the direction found then is kept.
		if( inputDevice.Action1.WasPressed )
		{
			TriggerDown();
			
			lastShootDirection = GetAutoAimDirection();
			return;
		}
		else if( inputDevice.Action1.IsPressed )
		{
			TriggerDown();
			return;
		}
		else if( inputDevice.Action1.WasReleased)
		{
			TriggerUp();
			lastShootDirection = ShootDirection.None;
		}
		
		// Right-stick aiming; a centered stick calls TriggerUp every frame.
		Vector2 shootVec = inputDevice.RightStick.Vector;
		
		//shooting
		if( Mathf.Abs(shootVec.x) < inputThreshold && 
		    Mathf.Abs(shootVec.y) < inputThreshold ) 
		{
			TriggerUp();
			lastShootDirection = ShootDirection.None;
		}
		else
		{
			TriggerDown();
			lastShootDirection = ShootDirectionFromInputVector(shootVec);
		}
	}
	
	/// <summary>
	/// Looks for enemies within radius 8 on the layer of bit 9 and keeps the nearest one for which
	/// no Obstacle hit on the layer of bit 10 lies closer than the enemy. No such enemy gives
	/// Melee. Otherwise the ground vector picks a 45° sector centered on a compass direction;
	/// example: offset (3,0,3) has angle 45, x &gt; 0, so NE.
	/// </summary>
	private ShootDirection GetAutoAimDirection()
	{
		Collider[] colliders = Physics.OverlapSphere(transform.position, 8f, 1 << 9);
		
		Enemy minEnemy = null;
		// minEnemy == null lets the first enemy with a clear line of sight be taken whatever its
		// distance.
		float minDist = 100;
		
		for (int i = 0; i < colliders.Length; i++) {
			Enemy e = colliders[i].GetComponent<Enemy>();
			
			float dist = e != null ? Vector3.Distance(transform.position, e.transform.position) : 0;
			
			if (e != null && (minEnemy == null 
			    || dist < minDist)) {
				// Raycast to test for a clear line of sight.
				
				var hitsToTest = Physics.RaycastAll(transform.position, e.transform.position + (Vector3.up*0.5f) - transform.position, 8f, 1 << 10);
				
				bool targetedObstacle = false;
				for(int j = 0; j < hitsToTest.Length; j++) 
				{
					Obstacle possibleObstacle = hitsToTest[j].collider.GetComponent<Obstacle>();
					if (possibleObstacle != null && hitsToTest[j].distance < dist)
					{
						targetedObstacle = true;
						break;
					}       
				}

				if (targetedObstacle) 
				{
					continue;
				}
				
				minDist = dist;
				minEnemy = e;
			}
		}
		
		if (minEnemy == null) {
			return ShootDirection.Melee;
		}
		
		// Find accurate shoot direction.
		
		Vector3 diff = minEnemy.transform.position - transform.position;
		Vector2 vec = new Vector2(diff.x, diff.z);
		
		// Vector2.Angle is unsigned (0 to 180), so the sign of x chooses the east or west side.
		float angle = Vector2.Angle(vec, Vector2.up);
		if (angle < 22.5f) {
			return ShootDirection.N;
		} else if (angle >= 22.5f && angle < 67.5f) {
			if (vec.x > 0) {
				return ShootDirection.NE;
			} else {
				return ShootDirection.NW;
			}
		} else if (angle >= 67.5f && angle < 112.5f) {
			if (vec.x > 0) {
				return ShootDirection.E;
			} else {
				return ShootDirection.W;
			}
		} else if (angle >= 112.5f && angle < 157.5f) {
			if (vec.x > 0) {
				return ShootDirection.SE;
			} else {
				return ShootDirection.SW;
			}
		} else if (angle >= 157.5f) {
			return ShootDirection.S;
		}
		
		return ShootDirection.Melee;
	}
	
	/// <summary>
	/// Picks the dominant axis, and a tie goes vertical: (0.5, 0.5) gives Forward, (-0.6, 0.5)
	/// gives Left.
	/// </summary>
	private Direction MoveDirectionFromInputVector(Vector2 vec) {
		if (Mathf.Abs(vec.x) > Mathf.Abs(vec.y)) {
			if (vec.x < 0) {
				return Direction.Left;
			} else {
				return Direction.Right;
			}
		} else {
			if (vec.y < 0) {
				return Direction.Back;
			} else {
				return Direction.Forward;
			}
		}
	}
	
	/// <summary>
	/// Stick sectors are 50° for N, E, S and W and 40° for diagonals; example (1, 1) gives 45°, so
	/// NE.
	/// </summary>
	private ShootDirection ShootDirectionFromInputVector(Vector2 vec) 
	{
		float angle = Vector2.Angle(vec, Vector2.up);
		if (angle < 25) {
			return ShootDirection.N;
		} else if (angle >= 25 && angle < 65) {
			if (vec.x > 0) {
				return ShootDirection.NE;
			} else {
				return ShootDirection.NW;
			}
		} else if (angle >= 65 && angle < 115) {
			if (vec.x > 0) {
				return ShootDirection.E;
			} else {
				return ShootDirection.W;
			}
		} else if (angle >= 115 && angle < 155) {
			if (vec.x > 0) {
				return ShootDirection.SE;
			} else {
				return ShootDirection.SW;
			}
		} else if (angle >= 155) {
			return ShootDirection.S;
		}
		
		return ShootDirection.Melee;
	}

	/// <summary>
	/// d is the horizontal distance left to hopDest; height is sin(dπ), clamped to [0,1] and
	/// halved, so a one-unit hop peaks at 0.5 halfway. Example: d 0.25 gives about 0.354, d 1 gives
	/// 0. The hero's hop multiplier scales it.
	/// </summary>
	private float getHopHeight()
	{
		
		Vector3 hvec = new Vector3(groundPosition.x - hopDest.x, 0, groundPosition.z - hopDest.z);
		float heightFactor = Mathf.Sin(hvec.magnitude * Mathf.PI);
		heightFactor = Mathf.Min(1.0f, Mathf.Max(0.0f, heightFactor)) * 0.5f;

		if (hero != null)
		{
			heightFactor *= hero.HopMultiplier();
		}

		return heightFactor;
	}
	
	/// <summary>
	/// Ignored in mid-air. Direction.None squats in place; a direction also starts turning toward
	/// it.
	/// </summary>
	private void squat(Direction d)
	{
		if( groundPosition != hopDest )
		{
			return;
		}
		
		Vector3 sq;
		switch (d) {
		case Direction.Forward:
			sq = Vector3.forward;
			break;
		case Direction.Back:
			sq = Vector3.back;
			break;
		case Direction.Left:
			sq =  Vector3.left;
			break;
		case Direction.Right:
			sq =  Vector3.right;
			break;
		default:
			isHolding = true;
			isSquatting = true;
			return;
		}
		
		
		isHolding = true;
		isSquatting = true;
		isTurning = true;
		turnDirection = sq;
	}
	
	/// <summary>
	/// In mid-air the request is queued. Otherwise the capsule cast can block the hop. Forward and
	/// back target the next or previous slice and sideways targets the current one: a floater found
	/// now or by hop time is bound, or else a walkable tile is claimed. With no target, hopDest
	/// stays put.
	/// </summary>
	private void hop(Direction d)
	{
		if( groundPosition != hopDest )
		{
			nextHopDir = d;
			return;
		}
		
		Vector3 dest = groundPosition;
		Vector3 destInput = Vector3.zero;
		
		switch(d)
		{
		case Direction.Forward:
			destInput = Vector3.forward;
			dest += Vector3.forward;
			break;
		case Direction.Back:
			destInput = Vector3.back;
			dest += Vector3.back;
			break;
		case Direction.Left:
			destInput = Vector3.left;
			dest += Vector3.left;
			break;
		case Direction.Right:
			destInput = Vector3.right;
			dest += Vector3.right;
			break;
		default:
			return;
		}

		if (capsuleCollider == null)
		{
			capsuleCollider = GetComponent<CapsuleCollider>();
		}

		RaycastHit raycastHit;
		// Sweeps the collider's capsule from its bottom to its top point one unit in the hop
		// direction.
		if (Physics.CapsuleCast(transform.position + capsuleCollider.center + Vector3.down * capsuleCollider.height*0.5f,
		                        transform.position + capsuleCollider.center + Vector3.up * capsuleCollider.height*0.5f,
		                        capsuleCollider.radius, 
		                        destInput, 
		                        out raycastHit, 
		                        1f, capsuleCastMask))
		{
			// A blocked hop cancels the squat and does nothing else.
			isHolding = false;
			isSquatting = false;
			return;
		}
		
		// The unrounded x is kept to find floaters by exact position.
		float actualX = dest.x;
		// The tile destination snaps to the integer grid; x 4.6 becomes 5.
		dest = new Vector3((int)Mathf.Round(dest.x), dest.y, (int)Mathf.Round(dest.z));
		
		Floater nFloater;
		// Seconds a one-unit hop takes, for example 1/6 at hopSpeed 6; the second floater lookup
		// passes it.
		float hopTime = 1 / hopSpeed;
		switch(d)
		{
		case Direction.Forward:
			nFloater = nextSlice().FloaterAt(actualX, 0f);
			
			if( nFloater == null )
			{
				nFloater = nextSlice().FloaterAt(actualX, hopTime);
			}
			
			if( nFloater != null )
			{
				if( floater != null )
				{
					floater.UnbindPlayer();
				}
				
				floater = nFloater;
				
				directionOfTravel = d;
				
				floater.BindPlayer(this);
				floaterIndex = nFloater.IndexAt(actualX);
				hopDest = floater.PositionAt(floaterIndex) + Vector3.up * 0.5f;
				
				// UpdateProgress returns an index offset that is added to all three slice indices,
				// keeping their spacing.
				int offset = MapGenerator.Instance.UpdateProgress((int)dest.z);
				prevSliceInd += offset;
				curSliceInd += offset;
				nextSliceInd += offset;
			}
			else if( nextSlice().WalkableAt((int)dest.x) && nextSlice().Claim((int)dest.x) )
			{
				if( floater != null )
				{
					floater.UnbindPlayer();
				}

				nextClaimSlice = nextSlice();
				nextClaim = (int)dest.x;
				floater = null;
				
				directionOfTravel = d;
				hopDest = new Vector3(dest.x, nextSlice().SurfaceHeight() + 0.5f, dest.z);
				
				int offset = MapGenerator.Instance.UpdateProgress((int)dest.z);
				prevSliceInd += offset;
				curSliceInd += offset;
				nextSliceInd += offset;
			}
			
			break;
		case Direction.Back:
			
			// Without a previous slice, a back hop does nothing at all.
			if( prevSlice() == null )
			{
				return;
			}
			
			nFloater = prevSlice().FloaterAt(actualX, 0f);
			
			if( nFloater == null )
			{
				nFloater = prevSlice().FloaterAt(actualX, hopTime);
			}
			
			if( nFloater != null )
			{
				if( floater != null )
				{
					floater.UnbindPlayer();
				}
				
				floater = nFloater;
				
				directionOfTravel = d;
				
				floater.BindPlayer(this);
				floaterIndex = nFloater.IndexAt(actualX);
				hopDest = floater.PositionAt(floaterIndex) + Vector3.up * 0.5f;
				
				int offset = MapGenerator.Instance.UpdateProgress((int)dest.z);
				prevSliceInd += offset;
				curSliceInd += offset;
				nextSliceInd += offset;
			}
			else if( prevSlice().WalkableAt((int)dest.x) && prevSlice().Claim((int)dest.x) )
			{
				if( floater != null )
				{
					floater.UnbindPlayer();
				}

				nextClaimSlice = prevSlice();
				nextClaim = (int)dest.x;
				floater = null;
				
				directionOfTravel = d;
				hopDest = new Vector3(dest.x, prevSlice().SurfaceHeight() + 0.5f, dest.z);

				int offset = MapGenerator.Instance.UpdateProgress((int)dest.z);

				prevSliceInd += offset;
				curSliceInd += offset;
				nextSliceInd += offset;
			}
			
			break;
		default:
			// On a floater, a sideways hop first tries the neighbouring seat; if it is walkable,
			// only floaterIndex and hopDest change.
			Floater prevFloater = floater;
			if(floater != null)
			{
				int mOffset;
				if(d == Direction.Left)
				{
					mOffset = -1;
				}
				else
				{
					mOffset = 1;
				}
				
				if( floater.WalkableAt(floaterIndex + mOffset) )
				{
					floaterIndex += mOffset;
					hopDest = floater.PositionAt(floaterIndex) + Vector3.up * 0.5f;
					break;
				}
			}
			
			nFloater = curSlice().FloaterAt(actualX, 0f);
			
			if( nFloater == null )
			{
				nFloater = curSlice().FloaterAt(actualX, hopTime);
			}
			
			// A sideways hop can move onto another floater in the same slice, but not rebind to
			// the one just ridden.
			if( nFloater != null && nFloater != prevFloater )
			{
				if( floater != null )
				{
					floater.UnbindPlayer();
				}	
				
				floater = nFloater;
				
				directionOfTravel = d;
				
				floater.BindPlayer(this);
				floaterIndex = nFloater.IndexAt(actualX);
				hopDest = floater.PositionAt(floaterIndex) + Vector3.up * 0.5f;
			}
			else if( curSlice().WalkableAt((int)dest.x) && curSlice().Claim((int)dest.x) )
			{
				if( floater != null )
				{
					floater.UnbindPlayer();
				}

				nextClaimSlice = curSlice();
				nextClaim = (int)dest.x;
				floater = null;
				
				directionOfTravel = d;
				hopDest = new Vector3(dest.x, curSlice().SurfaceHeight() + 0.5f, dest.z);
			}
			
			break;
		}
		
		// Every path that reaches here ends any squat.
		isHolding = false;
		isSquatting = false;
		
		// Facing and tutorial prompts follow the requested direction; sound and animation play
		// only when a travel direction was set or the player rides a floater.
		if (dest != groundPosition) {
			isTurning = true;
			
			switch (d) {
			case Direction.Forward:
				turnDirection = Vector3.forward;
				TutorialController.HideGUI(TutorialTriggerType.Hop);
				break;
			case Direction.Back:
				turnDirection = Vector3.back;
				break;
			case Direction.Left:
				turnDirection = Vector3.left;
				TutorialController.HideGUI(TutorialTriggerType.TurnLeft);
				break;
			case Direction.Right:
				turnDirection = Vector3.right;
				TutorialController.HideGUI(TutorialTriggerType.TurnRight);
				break;
			default:
				break;
			}

			transform.Rotate(0f, 1f, 0f); // Hack to induce an event on the hero in the event he hops in place.
			
			if (directionOfTravel != Direction.None || floater != null)
			{
				PlayHopAudio(SpeedMultiplier() > 1);
				PlayHopAnimation();
			}
		}
		
		// Score is the furthest z an accepted hop goes to; it only rises, and each achievement fires
		// only when the score hits exactly 100 or 300.
		int score = (int)dest.z;
		if (hopDest != groundPosition && score > GameData.GetScore()) {
			GameData.SetScore(score);
			if (score == 100) {
				GameServiceManager.Instance.UnlockAchievement(AchievementType.SURVIVOR);
			} else if (score == 300) {
				GameServiceManager.Instance.UnlockAchievement(AchievementType.HERO);
			}
		}
	}
	
	private void PlayShieldAudio()
	{
		if (shieldAudioSource != null) {
			shieldAudioSource.Play ();
		}
	}
	
	private void StopShieldAudio()
	{
		if (shieldAudioSource != null) {
			shieldAudioSource.Stop();
		}
	}
	
	/// <summary>
	/// The hero's extra movement clip always plays when present; the hero's hop clip, if any,
	/// replaces the default hop or fast-hop sound.
	/// </summary>
	private void PlayHopAudio(bool fast)
	{
		if( audio == null )
		{
			return;
		}

		if( hero != null )
		{
			AudioClip movementClip = hero.AdditionalMovementSound();
			if( movementClip != null )
			{
				audio.PlayOneShot(movementClip);	
			}

			AudioClip hopClip = hero.HopAudio(fast);

			if( hopClip != null )
			{
				audio.PlayOneShot(hopClip);
				return;
			}
		}

		if( !fast && hopSound != null )
		{
			audio.PlayOneShot(hopSound);
		}
		else if( fast && fastHopSound != null )
		{
			audio.PlayOneShot(fastHopSound);
		}
	}

	private void PlayHopAnimation()
	{
		if( hero != null )
		{
			// Hopping will exit one pose but not enter a 
			// new pose.
			hero.PlayIdlePose();
		}
	}

	/// <summary>
	/// Needs the hero loaded by Start.
	/// </summary>
	public void TriggerDown()
	{
		hero.TriggerDown();
	}

	/// <summary>
	/// Sets isTurning so Update turns back to turnDirection after attacks faced elsewhere.
	/// </summary>
	public void TriggerUp()
	{
		hero.TriggerUp();
		isTurning = true;
	}
	
	/// <summary>
	/// Faces d at once and attacks from d·0.25 along d. Diagonals move turnDirection to a nearby
	/// cardinal side: for NW, right becomes forward and back becomes left, so after release the
	/// player turns toward the shot.
	/// </summary>
	private void shoot(Vector3 d)
	{
		if( deathState != DeathState.None )
		{
			return;
		}

		transform.forward = d.normalized;
		
		switch (lastShootDirection) {
		case ShootDirection.NW:
			if (turnDirection == Vector3.right) {
				turnDirection = Vector3.forward;
			} else if (turnDirection == Vector3.back) {
				turnDirection = Vector3.left;
			}
			break;
		case ShootDirection.NE:
			if (turnDirection == Vector3.left) {
				turnDirection = Vector3.forward;
			} else if (turnDirection == Vector3.back) {
				turnDirection = Vector3.right;
			}
			break;
		case ShootDirection.SW:
			if (turnDirection == Vector3.right) {
				turnDirection = Vector3.back;
			} else if (turnDirection == Vector3.forward) {
				turnDirection = Vector3.left;
			}
			break;
		case ShootDirection.SE:
			if (turnDirection == Vector3.left) {
				turnDirection = Vector3.back;
			} else if (turnDirection == Vector3.forward) {
				turnDirection = Vector3.right;
			}
			break;
		case ShootDirection.N:
			turnDirection = Vector3.forward;
			break;
		case ShootDirection.E:
			turnDirection = Vector3.right;
			break;
		case ShootDirection.S:
			turnDirection = Vector3.back;
			break;
		case ShootDirection.W:
			turnDirection = Vector3.left;
			break;
		}

		hero.PrimaryAttack(d * 0.25f, d);
	}
	
	/// <summary>
	/// Each Down sets its direction and presses the trigger. Each Up acts only if its own direction
	/// is still the active one, so letting go of an older button does not stop a newer attack.
	/// </summary>
	public void NDown() {
		lastShootDirection = ShootDirection.N;
		TriggerDown ();
	}
	public void NUp() {
		if (lastShootDirection == ShootDirection.N) {
			lastShootDirection = ShootDirection.None;
			TriggerUp ();
		}
	}
	public void NEDown() {
		lastShootDirection = ShootDirection.NE;
		TriggerDown ();
	}
	public void NEUp() {
		if (lastShootDirection == ShootDirection.NE) {
			lastShootDirection = ShootDirection.None;
			TriggerUp ();
		}
	}
	public void EDown() {
		lastShootDirection = ShootDirection.E;
		TriggerDown ();
	}
	public void EUp() {
		if (lastShootDirection == ShootDirection.E) {
			lastShootDirection = ShootDirection.None;
			TriggerUp ();
		}
	}
	public void SEDown() {
		lastShootDirection = ShootDirection.SE;
		TriggerDown ();
	}
	public void SEUp() {
		if (lastShootDirection == ShootDirection.SE) {
			lastShootDirection = ShootDirection.None;
			TriggerUp ();
		}
	}
	public void SDown() {
		lastShootDirection = ShootDirection.S;
		TriggerDown ();
	}
	public void SUp() {
		if (lastShootDirection == ShootDirection.S) {
			lastShootDirection = ShootDirection.None;
			TriggerUp ();
		}
	}
	public void SWDown() {
		lastShootDirection = ShootDirection.SW;
		TriggerDown ();
	}
	public void SWUp() {
		if (lastShootDirection == ShootDirection.SW) {
			lastShootDirection = ShootDirection.None;
			TriggerUp ();
		}
	}
	public void WDown() {
		lastShootDirection = ShootDirection.W;
		TriggerDown ();
	}
	public void WUp() {
		if (lastShootDirection == ShootDirection.W) {
			lastShootDirection = ShootDirection.None;
			TriggerUp ();
		}
	}
	public void NWDown() {
		lastShootDirection = ShootDirection.NW;
		TriggerDown ();
	}
	public void NWUp() {
		if (lastShootDirection == ShootDirection.NW) {
			lastShootDirection = ShootDirection.None;
			TriggerUp ();
		}
	}
	public void MeleeDown() {
		lastShootDirection = ShootDirection.Melee;
		TriggerDown ();
	}
	public void MeleeUp() {
		if (lastShootDirection == ShootDirection.Melee) {
			lastShootDirection = ShootDirection.None;
			TriggerUp ();
		}
	}

	#region Convenience Accessors
	/// <summary>
	/// Indices are looked up through MapGenerator on every call.
	/// </summary>
	public Slice curSlice()
	{
		return MapGenerator.Instance.SliceAtIndex(curSliceInd);
	}
	
	private Slice nextSlice()
	{
		return MapGenerator.Instance.SliceAtIndex(nextSliceInd);
	}
	
	private Slice prevSlice()
	{
		return MapGenerator.Instance.SliceAtIndex(prevSliceInd);
	}
	
	public int SliceIndex()
	{
		return curSlice().Index();
	}
	
	public Vector3 GroundPosition()
	{
		return groundPosition;
	}
	
	public Vector3 GroundTarget()
	{
		return hopDest;
	}
	
	public Floater Floater()
	{
		return floater;
	}

	public bool HasStartedPlaying()
	{
		return hasStartedPlaying;
	}

	/// <summary>
	/// True for every death state, including the animation before the run ends.
	/// </summary>
	public bool IsDead()
	{
		return deathState != DeathState.None;
	}
	
	/// <summary>
	/// Same test as on landing: no floater and a deadly tile at the truncated ground x.
	/// </summary>
	public bool ShouldDrown()
	{
		if( floater == null && curSlice().DeathAt((int)groundPosition.x) )
		{
			return true;
		}
		
		return false;
	}
	#endregion
}

/*
 * Drives a hero model: it lets attacks through only while a trigger is held and a cooldown has run
 * out, picks attack animations, sounds and firing transforms either in rotation or at random, bobs
 * the model on a sine wave, and hides, chars or breaks apart its renderer parts. A caller presses
 * TriggerDown, then calls PrimaryAttack or SecondaryAttack. Attack checks the trigger and the
 * timer that Update refills, plays an animation, then hands off to the overridable primaryAttack
 * or secondaryAttack. Choosing the animation also sets the index the transform getters read, so
 * those getters follow the latest attack. LoadHero instantiates a hero prefab by index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Hero : MonoBehaviour
{
    /// <summary>
    /// Resources paths of the hero prefabs; a prefab's position in this array of eleven entries is
    /// the index LoadHero takes.
    /// </summary>
    static string[] heroPaths = { "Prefabs/Heroes/Grant",
                                    "Prefabs/Heroes/Ellie",
                                    "Prefabs/Heroes/Chaotician",

                                    "Prefabs/Heroes/Hammond",
                                    "Prefabs/Heroes/Sam",
                                    "Prefabs/Heroes/Lawyer",
                                    "Prefabs/Heroes/Nedry",
                                    "Prefabs/Heroes/Pratt",
                                    "Prefabs/Heroes/Merc",

                                    "Prefabs/Heroes/Muldoon",
                                    "Prefabs/Heroes/Geneticist"};

	/// <summary>
	/// Animation played to return to rest after an attack; while this is empty, no idle pose ever
	/// plays.
	/// </summary>
	public string idlePose = string.Empty;

    
    #region audio
    /// <summary>
    /// Each attack clip array pairs with an index and a cycle flag, which the matching Play...Sound
    /// method reads.
    /// </summary>
    public AudioClip[] primaryAttackAudios;
    private int primaryAttackAudioIndex = 0;
    public bool cyclePrimaryAttackAudio = true;

    public AudioClip[] secondaryAttackAudios;
    private int secondaryAttackAudioIndex = 0;
    public bool cycleSecondaryAttackAudio = true;

    public AudioClip[] primaryAttackMissAudios;
    private int primaryAttackMissAudioIndex = 0;
    public bool cyclePrimaryAttackMissAudio = true;

    public AudioClip[] secondaryAttackMissAudios;
    private int secondaryAttackMissAudioIndex = 0;
    public bool cycleSecondaryAttackMissAudio = true;

    public AudioClip[] hopAudios;
    public AudioClip[] fastHopAudios;

    public AudioClip deathSound;

    public AudioClip[] additionalMovementSounds;
	/// <summary>
	/// Chance per call that AdditionalMovementSound returns a clip.
	/// </summary>
	public float additionalMovementSoundProbability = 1;
    
    #endregion
    #region animation
	/// <summary>
	/// Animation names; the index of the chosen animation also selects the attack transform with
	/// that index.
	/// </summary>
	public string[] primaryAttackAnimations;
    private int primaryAttackAnimationIndex;
    public bool cyclePrimaryAttackAnimations;

	public string[] secondaryAttackAnimations;
    private int secondaryAttackAnimationIndex;
    public bool cycleSecondaryAttackAnimations;
    #endregion
    #region transforms
    //Transforms the attacks are performed at
    //If empty, the hero's own transform is used
    public Transform[] primaryAttackTransforms;
    public Transform[] secondaryAttackTransforms;
    #endregion
    //Start pickups
    public Object[] startPickups;
    public GameObject[] parts;
    //Hovering
    public float hoverSpeed;
    public float hoverMagnitude;
    private float hoverParam;
    /// <summary>
    /// Centre of the hover wave, set in Start to one hoverMagnitude above the starting local
    /// position.
    /// </summary>
    private Vector3 basePos;
    private bool hovering;
    //Primary attack
    public float primaryAttackRange;
    public int primaryAttackDamage;
    public ImpactStrength primaryAttackImpactStrength;
    public float primaryAttackPeriod;
    public DestructionEffect primaryAttackDestructionEffect;
    public float primaryAttackForceMultiplier;
    public float hopSpeedMultipler = 1f;
    public float hopHeightMultiplier = 1f;
    //timing
    private float timeSinceAttack;

    /// <summary>
    /// Set by TriggerDown and cleared by TriggerUp; Attack does nothing while it is false, so a
    /// caller must press before attacking.
    /// </summary>
    private bool triggerDown;
    public bool cycleHopAudio;
    private int hopAudioIndex;
    private int fastHopAudioIndex;
    /// <summary>
    /// Set by the attack animation methods; it can run past the end of the transform array, and
    /// then the getters fall back to the first transform.
    /// </summary>
    private int primaryAttackTransformIndex;
    private int secondaryAttackTransformIndex;
    #region attack
    public bool IsAttacking()
    {
        return triggerDown;
    }
    public virtual void TriggerDown()
    {
        triggerDown = true;
        
    }
    public virtual void TriggerUp()
    {
        triggerDown = false;
        
    }
    /// <summary>
    /// Fires only while the trigger is held and the cooldown has run out; otherwise the call is
    /// dropped, not queued. The origin is the main player's position plus offset, not this hero's
    /// transform. Example: with a period of 0.5 and the trigger held, calls made every frame give
    /// one attack per 0.5 s of unpaused time, because Update refills the timer and a shot resets it
    /// to 0.
    /// </summary>
    private void Attack(Vector3 offset, Vector3 direction, bool primary)
    {
		//Check whether trigger is still down
		if(!triggerDown)
		{
			return;
		}	
		//start shot at end of the arm
		Vector3 shotOrigin = MainPlayer.Instance.transform.position + offset;
		//Attack
		if(timeSinceAttack >= primaryAttackPeriod)
		{
			if(primary)
            {
                // The animation is chosen before the attack runs, so inside primaryAttack
                // PrimaryAttackTransform already returns the transform paired with this swing.
                PlayPrimaryAttackAnimation();
                primaryAttack(shotOrigin, direction);
            }
			else
            {
                PlaySecondaryAttackAnimation();
                secondaryAttack(shotOrigin, direction);
            }
			//Reset bullet timer
			timeSinceAttack = 0;
		}
	}

    protected void PlayPrimaryAttackSound()
    {
        // Nothing plays for an empty array. In cycle mode the clips play in order and wrap, so
        // three clips give 0, 1, 2, 0; otherwise a clip is picked uniformly at random and the
        // index stays where it is.
        if (primaryAttackAudios.Length > 0)
        {
            if (cyclePrimaryAttackAudio)
            {
                audio.PlayOneShot(primaryAttackAudios[primaryAttackAudioIndex]);
                primaryAttackAudioIndex = (primaryAttackAudioIndex + 1) % primaryAttackAudios.Length;
            }
            else
            {
                audio.PlayOneShot(primaryAttackAudios[Random.Range(0, primaryAttackAudios.Length)]);
            }
        }
    }

    protected void PlaySecondaryAttackSound()
    {
        // Same selection as PlayPrimaryAttackSound, with its own index over the secondary clips.
        if (secondaryAttackAudios.Length > 0)
        {
            if (cycleSecondaryAttackAudio)
            {
                audio.PlayOneShot(secondaryAttackAudios[secondaryAttackAudioIndex]);
                secondaryAttackAudioIndex = (secondaryAttackAudioIndex + 1) % secondaryAttackAudios.Length;
            }
            else
            {
                audio.PlayOneShot(secondaryAttackAudios[Random.Range(0, secondaryAttackAudios.Length)]);
            }
        }
    }

    protected void PlayPrimaryAttackMissSound()
    {
        // Same selection as PlayPrimaryAttackSound, over the primary miss clips.
        if (primaryAttackMissAudios.Length > 0)
        {
            if (cyclePrimaryAttackMissAudio)
            {
                audio.PlayOneShot(primaryAttackMissAudios[primaryAttackMissAudioIndex]);
                primaryAttackMissAudioIndex = (primaryAttackMissAudioIndex + 1) % primaryAttackMissAudios.Length;
            }
            else
            {
                audio.PlayOneShot(primaryAttackMissAudios[Random.Range(0, primaryAttackMissAudios.Length)]);
            }
        }
    }

    protected void PlaySecondaryAttackMissSound()
    {
        // Same selection as PlayPrimaryAttackSound, over the secondary miss clips.
        if (secondaryAttackMissAudios.Length > 0)
        {
            if (cycleSecondaryAttackMissAudio)
            {
                audio.PlayOneShot(secondaryAttackMissAudios[secondaryAttackMissAudioIndex]);
                secondaryAttackMissAudioIndex = (secondaryAttackMissAudioIndex + 1) % secondaryAttackMissAudios.Length;
            }
            else
            {
                audio.PlayOneShot(secondaryAttackMissAudios[Random.Range(0, secondaryAttackMissAudios.Length)]);
            }
        }
    }

	public void PrimaryAttack(Vector3 offset, Vector3 direction)
	{
		Attack(offset, direction, true);
	}
	public void SecondaryAttack(Vector3 offset, Vector3 direction)
	{
		Attack(offset, direction, false);
	}

    /// <summary>
    /// Override point for the actual attack; this base version only logs.
    /// </summary>
    protected virtual void primaryAttack(Vector3 shotOrigin, Vector3 direction)
    {
        Debug.Log("Base primary attack");
    }

    protected virtual void secondaryAttack(Vector3 shotOrigin, Vector3 direction)
    {
        Debug.Log("Base secondary attack");
    }
    
    public AudioClip AdditionalMovementSound()
    {
        // Random.Range over floats never returns less than 0, so a probability of 0 always gives
        // null; when a clip is returned, it is picked uniformly.
        if (additionalMovementSounds.Length > 0 && Random.Range(0f, 1f) < additionalMovementSoundProbability)
        {
            return additionalMovementSounds[Random.Range(0, additionalMovementSounds.Length)];
        }

        return null;
    }

    /// <summary>
    /// Returns null when the requested set is empty; a fast request never falls back to the normal
    /// clips. The index advances before it is read, so in cycle mode three clips come out as 1, 2,
    /// 0, 1. In random mode the index still advances but goes unused.
    /// </summary>
    public AudioClip HopAudio(bool fast)
    {
        if (fast && fastHopAudios.Length > 0)
        {
            fastHopAudioIndex = (fastHopAudioIndex + 1) % fastHopAudios.Length;
            return fastHopAudios[cycleHopAudio ? fastHopAudioIndex : Random.Range(0, fastHopAudios.Length)];
        }
        else if (!fast && hopAudios.Length > 0)
        {
            hopAudioIndex = (hopAudioIndex + 1) % hopAudios.Length;
            return hopAudios[cycleHopAudio ? hopAudioIndex : Random.Range(0, hopAudios.Length)];
        }
        return null;
    }

    public AudioClip DeathAudio()
    {
        return deathSound;
    }

    /// <summary>
    /// Virtual so subclasses can supply their own hop height factor; the base returns
    /// hopHeightMultiplier.
    /// </summary>
    public virtual float HopMultiplier()
    {
        return hopHeightMultiplier;
    }
	#endregion

    /// <summary>
    /// Returns this hero's own transform when no attack transforms are set, the transform at the
    /// index the last primary animation chose when that index is in range, and the first transform
    /// otherwise. Example: with three animations and two transforms, animation 2 sets the index to
    /// 2, which is past the array, so transforms[0] is returned.
    /// </summary>
    public Transform PrimaryAttackTransform()
    {
        if (primaryAttackTransforms.Length > 0)
        {
            if (primaryAttackTransformIndex < primaryAttackTransforms.Length)
            {
                return primaryAttackTransforms[primaryAttackTransformIndex];
            }
            else
            {
                return primaryAttackTransforms[0];
            }
        }
        else
        {
            return transform;
        }
    }

    /// <summary>
    /// Same fallback rules as PrimaryAttackTransform, driven by the secondary animation index.
    /// </summary>
    public Transform SecondaryAttackTransform()
    {
        if (secondaryAttackTransforms.Length > 0)
        {
            if (secondaryAttackTransformIndex < secondaryAttackTransforms.Length)
            {
                return secondaryAttackTransforms[secondaryAttackTransformIndex];
            }
            else
            {
                return secondaryAttackTransforms[0];
            }
        }
        else
        {
            return transform;
        }
    }

	/// <summary>
	/// Coroutine that waits the given number of seconds, then plays the idle pose; it is started
	/// after an attack animation with that clip's length.
	/// </summary>
	public IEnumerator WaitThenPlayIdlePose(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		PlayIdlePose();
	}

	public void PlayIdlePose()
	{
		if(idlePose != string.Empty)
		{
			animation.Play(idlePose);
		}
	}

    public void PlayPrimaryAttackAnimation()
    {
        if (primaryAttackAnimations.Length > 0)
        {
			string primaryAttackAnimation;
			// Cycle mode takes the current index, records it as the transform index, then advances
			// and wraps it; random mode draws one index and uses it for both the animation and the
			// transform.
			if(cyclePrimaryAttackAnimations)
			{
				primaryAttackAnimation = primaryAttackAnimations[primaryAttackAnimationIndex];
				primaryAttackTransformIndex = primaryAttackAnimationIndex;
				primaryAttackAnimationIndex = (primaryAttackAnimationIndex + 1) % primaryAttackAnimations.Length;
			}
			else
			{
				primaryAttackTransformIndex = Random.Range(0, primaryAttackAnimations.Length);
				primaryAttackAnimation = primaryAttackAnimations[primaryAttackTransformIndex];
			}

          	animation.Play(primaryAttackAnimation);
			if(idlePose != string.Empty)
			{
				// GetClip must find the named clip on the Animation component; the clip's length
				// decides when the idle pose resumes.
				StartCoroutine(WaitThenPlayIdlePose(animation.GetClip(primaryAttackAnimation).length));
			}
        }
    }

    public void PlaySecondaryAttackAnimation()
    {
        if (secondaryAttackAnimations.Length > 0)
        {
			string secondaryAttackAnimation;
			if(cycleSecondaryAttackAnimations)
			{
				secondaryAttackAnimation = secondaryAttackAnimations[secondaryAttackAnimationIndex];
				secondaryAttackTransformIndex = secondaryAttackAnimationIndex;
				secondaryAttackAnimationIndex = (secondaryAttackAnimationIndex + 1) % secondaryAttackAnimations.Length;
			}
			else
			{
				secondaryAttackTransformIndex = Random.Range(0, secondaryAttackAnimations.Length);
				secondaryAttackAnimation = secondaryAttackAnimations[secondaryAttackTransformIndex];
			}

          	animation.Play(secondaryAttackAnimation);
			// This coroutine starts even when idlePose is empty; PlayIdlePose then does nothing.
			StartCoroutine(WaitThenPlayIdlePose(animation.GetClip(secondaryAttackAnimation).length));
        }
    }

    // invisibility
    public void Hide()
    {
        for (int i = 0; i < parts.Length; i++)
            parts[i].renderer.enabled = false;
    }

    public void Toggle()
    {
        // Flips each part separately, so parts whose states already differ keep differing.
        for (int i = 0; i < parts.Length; i++)
            parts[i].renderer.enabled = !parts[i].renderer.enabled;
    }

    public virtual void Char()
    {
        // Sets the material colour of every part to black; virtual so subclasses can char
        // differently.
        for (int i = 0; i < parts.Length; i++)
            parts[i].renderer.material.color = Color.black;
    }

    /// <summary>
    /// A Crumble death pushes each part that has a Gibs component upward and gives it a random
    /// spin; parts without one stay in place. Every death kind then disables all AudioSources on
    /// this object and its children, and stops the hover wherever the model currently is.
    /// </summary>
    public virtual void Die(DeathState deathType)
    {
        if (deathType == DeathState.Crumble)
        {
            for (int i = 0; i < parts.Length; i++)
            {
                Gibs gibs = parts[i].GetComponent<Gibs>();
                if (gibs != null)
                {
                    gibs.StartGibbing();
                    gibs.AddForce(Vector3.up * 100f, ForceMode.Force);
                    gibs.AddTorque(new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * 50f);
                }
            }
        }
        AudioSource[] sounds = GetComponentsInChildren<AudioSource>();
        foreach (AudioSource sound in sounds)
            sound.enabled = false;
        hovering = false;
        hoverParam = 0;
    }

    protected virtual void Start()
    {
        hoverParam = 0;
        // Raising the centre by the magnitude puts the low point of the sine at the starting
        // position: with a magnitude of 0.5 the model moves between its start and 1.0 above it. A
        // magnitude of 0 leaves hovering off.
        basePos = transform.localPosition + Vector3.up * hoverMagnitude;
        if (hoverMagnitude != 0)
            hovering = true;
    }

    protected virtual void Update()
    {
        // While paused, neither the hover nor the attack timer advances.
        if (GameData.gameState == GameState.PAUSED)
            return;

        if (hovering)
        {
            hoverParam += Time.deltaTime * hoverSpeed;
            // hoverParam wraps at 2π, so the sine runs on smoothly.
            hoverParam %= 2f * Mathf.PI;
            transform.localPosition = basePos + Vector3.up * hoverMagnitude * Mathf.Sin(hoverParam);
        }
        // MoveTowards adds the frame time but stops exactly at the period: with a period of 0.5
        // and a 0.3 s frame, the timer goes from 0.4 to 0.5, not 0.7.
        if (timeSinceAttack != primaryAttackPeriod)
            timeSinceAttack = Mathf.MoveTowards(timeSinceAttack, primaryAttackPeriod, Time.deltaTime);
    }

    public static Hero LoadHero(int ind, Vector3 position, Quaternion rotation)
    {
        // Indices at or past the end fall back to the first prefab, so 11 loads index 0.
        if (ind >= heroPaths.Length)
            ind = 0;

        // The loaded prefab must carry a Hero component; the Hero returned belongs to the new
        // instance.
        GameObject character = Instantiate(Resources.Load(heroPaths[ind]), position, rotation) as GameObject;
        return character.GetComponent<Hero>();
    }
}

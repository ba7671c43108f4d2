/*
 * Keeps one ambient loop playing and crossfades to another on request. Awake stores the instance
 * in a static field, so ChangeSoundscape can be called from anywhere; calls made before any
 * instance wakes are ignored. The first request plays its source at full volume, and later
 * requests start the new source silent and leave Update to fade it in.
 */
using UnityEngine;

public class AmbientSoundManager : MonoBehaviour
{
	public AudioSource graveyardSource = null;
	public AudioSource woodsSource = null;
	public AudioSource prisonSource = null;
	public AudioSource townSource = null;
	
	private AudioSource currentSource = null;
	private AudioSource nextSource = null;
	
	private const float crossfadeSpeed = 0.5f;
	
	private static AmbientSoundManager asm = null;
	
	public static void ChangeSoundscape(SoundscapeType sst)
	{
		if(asm == null)
		{
			return;
		}
		
		// This local shadows the nextSource field; only the asm.nextSource assignment below
		// changes the field.
		AudioSource nextSource = null;
		switch(sst)
		{
		case SoundscapeType.Graveyard:
			nextSource = asm.graveyardSource;
			break;
		case SoundscapeType.Prison:
			nextSource = asm.prisonSource;
			break;
		case SoundscapeType.Town:
			nextSource = asm.townSource;
			break;
		case SoundscapeType.Woods:
			nextSource = asm.woodsSource;
			break;
		default:
			return;
		}
		
		if(asm.currentSource == null)
		{
			asm.currentSource = nextSource;
			asm.currentSource.volume = 1.0f;
			asm.currentSource.Play();
		}
		else if(nextSource != asm.currentSource)
		{
			// A new request during a fade pauses the pending source and fades in the new one
			// instead, while currentSource keeps fading out from its present volume.
			if(asm.nextSource != null)
			{
				asm.nextSource.Pause();
			}
			asm.nextSource = nextSource;
			asm.nextSource.volume = 0.0f;
			asm.nextSource.Play();
		}
	}
	
	
	void Awake()
	{
		asm = this;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(nextSource != null)
		{
			// At 0.5 per second a full swap takes two seconds. MoveTowards clamps to its target,
			// so the exact equality test below is reached.
			currentSource.volume = Mathf.MoveTowards(currentSource.volume, 0, Time.deltaTime * crossfadeSpeed);
			nextSource.volume = Mathf.MoveTowards(nextSource.volume, 1, Time.deltaTime * crossfadeSpeed);
			if(currentSource.volume == 0 && nextSource.volume == 1)
			{
				currentSource.Pause();
				currentSource = nextSource;
				nextSource = null;
			}
		}
	}
}

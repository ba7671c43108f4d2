/*
 * Exposes three parameterless methods that each play a preset SoundType at its own volume through
 * SoundsManager.
 */
using UnityEngine;

public class PlaySoundTypes : MonoBehaviour 
{
	public SoundType sound1;
	public SoundType sound2;
	public SoundType sound3;
	public float vol1 = 1.0f;
	public float vol2 = 1.0f;
	public float vol3 = 1.0f;
	public bool ignoreListenerVolume;
	public AudioSource aud; //needed to override the listener volume with the sounds manager
	

    public void PlaySound1()
	{
		// The AudioSource bypasses listener volume only when that is requested and
		// GameData.soundOff is 0; a nonzero soundOff keeps the source under listener volume.
		// DontIgnoreListener resets the flag.
		aud.ignoreListenerVolume = ignoreListenerVolume && GameData.soundOff == 0;
        SoundsManager.PlaySound(sound1, vol1);
	}
	
    public void PlaySound2()
	{
		aud.ignoreListenerVolume = ignoreListenerVolume && GameData.soundOff == 0;
        SoundsManager.PlaySound(sound2, vol2);
	}
	
    public void PlaySound3()
	{
		aud.ignoreListenerVolume = ignoreListenerVolume && GameData.soundOff == 0;
        SoundsManager.PlaySound(sound3, vol3);
	}
	
	public void DontIgnoreListener()
	{
		aud.ignoreListenerVolume = false;
	}
}

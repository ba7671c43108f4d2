/*
 * Raises AudioListener.volume from 0 to 1 over fadeTime seconds after FadeVolume is called. Start
 * mutes the listener first. Nothing happens while GameData.soundOff is 1.
 */
using UnityEngine;

public class FadeVolumeIn : MonoBehaviour {

	public float fadeTime = 1.5f;
	bool fadeIn = true;
	
	float startTime = -1;
	
	// Use this for initialization
	void Start () 
	{
		AudioListener.volume = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (GameData.soundOff == 1)
			return;
	
		if (startTime > 0)
		{
			if (fadeIn)
			{
				AudioListener.volume = (Time.time-startTime)/fadeTime;
			}
			else
			{
				AudioListener.volume = 1-(Time.time-startTime)/fadeTime;
			}
			
		}
		
		if (Time.time - startTime > fadeTime)
		{
			startTime = -1;
		}
	}
	
	public void FadeVolume()
	{
		if (GameData.soundOff == 1)
			return;
		startTime = Time.time;
	}
}

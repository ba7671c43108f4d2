/*
 * Lowers AudioListener.volume from 1 toward 0 over fadeTime seconds after FadeVolume is called,
 * since fadeIn stays false. Start mutes the listener first, and a GameData.soundOff of 1 skips all
 * of it.
 */
using UnityEngine;

public class FadeVolumeOut : MonoBehaviour {

	bool fadeIn = false;
	public float fadeTime = 1.5f;
	
	float startTime = -1;
	
	// Use this for initialization
	void Start () 
	{
		AudioListener.volume =0;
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

/*
 * Wraps the attached particle system so that every call does nothing when none is attached. Play
 * can be skipped in low quality mode. On the first play, or every play when clearOnEveryPlay is
 * set, it restarts the system with a tiny simulation step so old particles are cleared before
 * playing.
 */
using UnityEngine;

public class ParticleFix : MonoBehaviour 
{
	private const float smallInterval = 0.005f;
	
	public bool playOnAwake;
	public bool clearOnEveryPlay;
	public bool disableOnLowQuality = false;
	
	// Use this for initialization
	void Awake () 
	{
		if (particleSystem != null && playOnAwake)
			Play (true);
	}
	
    private bool firstPlay = true;

	public void Play(bool withChildren = true)
	{
		if (disableOnLowQuality && GameData.lowQualityMode == 1)
			return;

		if (particleSystem != null)
		{
			// Simulate with restart set resets the system and advances it by 0.005 seconds.
			if (firstPlay || clearOnEveryPlay)
				particleSystem.Simulate(smallInterval, true, true);
			
			particleSystem.Play(withChildren);
      firstPlay = false;
		}
	}
	
	public void Stop(bool withChildren = true)
	{
        if (particleSystem != null)
        {
            particleSystem.Stop();
        }
    }
	
	public void Emit(int n)
	{
		if (particleSystem != null)
		{
			particleSystem.Emit(n);
		}
	}

    public void SetEmission(int emission)
    {
        if (particleSystem != null)
        {
            particleSystem.emissionRate = emission;
        }
    }

    public bool IsPlaying()
    {
        if (particleSystem != null)
        {
            return particleSystem.isPlaying;
        }
        return false;
    }
}

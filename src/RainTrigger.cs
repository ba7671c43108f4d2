/*
 * One-shot trigger: when the main player enters it, it starts or stops rain, sets the sun's target
 * state to match, and then destroys its own object.
 */
using UnityEngine;

public class RainTrigger : MonoBehaviour
{
	public bool startRain;
	
	void OnTriggerEnter(Collider other)
	{
		MainPlayer mp = other.GetComponent<MainPlayer>();
		if(mp != null)
		{
			if(startRain)
			{
				RainEffect.StartRaining();
				Sun.SetTargetState(SunStateType.Rainy);
			}
			else
			{
				RainEffect.StopRaining();
				Sun.SetTargetState(SunStateType.Sunny);
			}
			Destroy(this.gameObject);
		}
	}
}

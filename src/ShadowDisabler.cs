/*
 * At start, turns off shadows on this object's light when low-quality mode equals 1.
 */
using UnityEngine;

public class ShadowDisabler : MonoBehaviour
{
	public ShadowDisabler()
	{
		
	}	
	
	// Use this for initialization
	void Start () 
	{
		if(GameData.lowQualityMode == 1 && light != null)
		{
			light.shadows = LightShadows.None;
		}
	}
}

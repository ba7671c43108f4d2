/*
 * Fades the attached light between sunny, rainy and night presets. The static SetTargetState works
 * on the instance registered in Start and resets the blend. Update then lerps intensity and colour
 * toward the target over about 1 / 0.7 ≈ 1.43 seconds, after which the target becomes current.
 */
using UnityEngine;

[System.Serializable]
public class SunState
{
	public Color color;
	public float intensity;
}

public class Sun : MonoBehaviour
{
	private static Sun instance;
	
	public SunState sunnyState, rainyState, nightState;
	private float transitionParam;
	private SunState curState, targetState;
	
	private const float transitionRate = 0.7f;
	
	/// <summary>
	/// Start must have run first because instance is dereferenced. A null preset keeps the previous
	/// target but still resets the blend to 0.
	/// </summary>
	public static void SetTargetState(SunStateType state)
	{
		switch(state)
		{
		case SunStateType.Sunny:
			if(instance.sunnyState != null)
			{
				instance.targetState = instance.sunnyState;
			}
			break;
		case SunStateType.Rainy:
			if(instance.rainyState != null)
			{
				instance.targetState = instance.rainyState;
			}
			break;
		case SunStateType.Night:
			if(instance.nightState != null)
			{
				instance.targetState = instance.nightState;
			}
			break;
		default:
			break;
		}
		instance.transitionParam = 0f;
	}

	void Start()
	{
		instance = this;
		curState = sunnyState;
		targetState = curState;
		transitionParam = 0f;
		light.intensity = curState.intensity;
		light.color = curState.color;
	}
	
	void Update()
	{
		// The blend always starts from curState, not from the light's present values, so
		// retargeting mid-fade restarts from the last preset fully reached.
		if(curState != targetState && curState != null && targetState != null)
		{
			transitionParam += transitionRate * Time.deltaTime;
			light.intensity = Mathf.Lerp(curState.intensity, targetState.intensity, transitionParam);
			light.color = Color.Lerp(curState.color, targetState.color, transitionParam);
			if(transitionParam >= 1.0f)
			{
				curState = targetState;
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// Switches all child renderers and lights off and on, staying visible for onPeriod seconds and
/// hidden for offPeriod seconds, starting visible. Children are collected again at each transition.
/// </summary>
public class Blinker : MonoBehaviour
{
	public float onPeriod;
	public float offPeriod;
	
	private bool isOn;
	private float nextTransition;
	
	void Start ()
	{
		isOn = true;
		nextTransition = Time.time + onPeriod;
	}

	void Update ()
	{
		if(Time.time >= nextTransition)
		{
			if(isOn)
			{
				foreach(Renderer r in GetComponentsInChildren<Renderer>())
				{
					r.enabled = false;
				}
				foreach(Light l in GetComponentsInChildren<Light>())
				{
					l.enabled = false;
				}
				isOn = false;
				nextTransition = Time.time + offPeriod;
			}
			else
			{
				foreach(Renderer r in GetComponentsInChildren<Renderer>())
				{
					r.enabled = true;
				}
				foreach(Light l in GetComponentsInChildren<Light>())
				{
					l.enabled = true;
				}
				isOn = true;
				nextTransition = Time.time + onPeriod;
			}
		}
	}
}

/*
 * At start, parents itself to the player if one exists and colours each child trail yellow or red
 * with even odds.
 */
using UnityEngine;

public class Streamer : Gibs
{
	void Start()
	{
		MainPlayer mp = MainPlayer.Instance;
		if(mp != null)
		{
			transform.parent = mp.transform;
		}

		TrailRenderer[] trails = GetComponentsInChildren<TrailRenderer>();
		foreach(TrailRenderer t in trails)
		{
			t.material.color = Random.Range(0, 2) == 0 ? Color.yellow : Color.red;
		}
	}
}

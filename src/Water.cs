/*
 * Builds a water slice, unless the index has top scores, in which case it returns a blank Jungle
 * slice instead. Static state carried between calls (last direction, last speed and a
 * same-direction count) steers each new slice. The direction is forced by where the open lanes
 * lie, flipped after a run of repeats, or otherwise random. When the direction repeats, the speed
 * is pushed away from the last one. Traversability is then shifted one lane toward the flow, and
 * floaters are built as logs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Water : Liquid
{
	private const float minSpeedDiff = 0.45f;
	private const float minSpeed = 1.0f;
	private const float maxSpeed = 2.0f;
	
	/// <summary>
	/// Once numSameDir reaches 2, a direction that the lanes do not force is flipped and the count
	/// resets.
	/// </summary>
	private const int maxSameDir = 2;
	
	private static bool lastDir;		
	public static int numSameDir;
	
	public Water()
	{	
	}
	
	private static float lastSpeed = 0;
	
	public static Slice Create(int index, bool[] previousTraversability)
	{		
		// Any top score at this index swaps the water for a blank Jungle slice and leaves all
		// static state untouched.
		List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
		if(topScores.Count > 0)
		{
			return Jungle.CreateBlank(index, previousTraversability);
		}
		GameObject go = PrefabFactory.Instance.CreateSlice("water");
		Water w = go.GetComponent<Water>();
		w.CopyTraversability(previousTraversability);
		w.index = index;
		w.speed = UnityEngine.Random.Range(minSpeed, maxSpeed);
		
		w.direction = lastDir;
		
		// The bounds start inverted so any open lane narrows them. With no open lane, min stays at
		// Length - 1 and max at 0.
		int minWayIndex = w.traversability.Length - 1;
		int maxWayIndex = 0;
		for(int i = 0; i < w.traversability.Length; ++i)
		{
			if(w.traversability[i])
			{
				minWayIndex = Mathf.Min(minWayIndex, i);
				maxWayIndex = Mathf.Max(maxWayIndex, i);				
			}
		}
		
		// If all open lanes are in the upper half, the direction is forced to false; if all are in
		// the lower half, it is forced to true. For example, with 10 lanes and lanes 6 to 8 open,
		// min 6 >= 5 gives false. With no open lane, this branch also gives false.
		if(minWayIndex >= w.traversability.Length / 2)
		{
			w.direction = false;
		}
		else if(maxWayIndex < w.traversability.Length / 2)
		{
			w.direction = true;
		}
		else if(numSameDir >= maxSameDir)
		{
			w.direction = !lastDir;
			numSameDir = 0;
		}
		else
		{
			w.direction = UnityEngine.Random.Range(0, 2) == 0 ? true : false;
		}
		
		// If the new speed is within 0.45 of the last one, it moves up by 0.45 when that stays
		// below 2, otherwise down when that stays at least 1. For example, after 1.8, 2.25 is too
		// high, so the speed becomes 1.35. If neither fits, the random speed stays.
		if(w.direction == lastDir)
		{
			float diff = Mathf.Abs(w.speed - lastSpeed);
			
			if(diff < minSpeedDiff)
			{
				if(lastSpeed + minSpeedDiff < maxSpeed)
				{
					w.speed = lastSpeed + minSpeedDiff;
				}
				else if(lastSpeed - minSpeedDiff >= minSpeed)
				{
					w.speed = lastSpeed - minSpeedDiff;
				}
			}
		}
	
		
		
		w.transform.position += Vector3.forward * index;
		

		// For direction true, the lowest open lane closes and every lane above it opens; for
		// example, with 10 lanes, open {2,3} becomes {3..9}. The else branch does the same from
		// the top down.
		if(w.direction)
		{
			bool found = false;
			for(int i = 0; i < w.traversability.Length; ++i)
			{
				if(w.traversability[i] && !found)
				{
					found = true;
					w.traversability[i] = false;
				}
				else if(found)
				{
					w.traversability[i] = true;
				}
			}
		}
		else
		{
			bool found = false;
			for(int i = w.traversability.Length - 1; i >= 0; --i)
			{
				if(w.traversability[i] && !found)
				{
					found = true;
					w.traversability[i] = false;
				}
				else if(found)
				{
					w.traversability[i] = true;
				}
			}
		}

		lastSpeed = w.speed;
		// This compares against the previous lastDir. A change of direction does not reset the
		// count here; only the forced flip above does.
		if(lastDir == w.direction)
		{
			numSameDir++;
		}
		
		lastDir = w.direction;
		return w;
	}
	
	protected override Floater MakeNewFloater(float speed, int length, Floater lastFloater)
	{
		return Log.Create(this, speed, length, lastFloater);
	}
}

/*
 * Builds a clearing slice at depth index and sets Ride.inField to false. Index 0 opens only the
 * middle cell. Negative indices open cells from 3 up to walkability's length minus 4. Positive
 * indices copy the previous traversability and recompute it after the exterior is built.
 */
using UnityEngine;

public class Clearing : Slice 
{
	public static Slice CreateClearing(int index, bool[] previousTraversability)
	{
		Ride.inField = false;
		
		GameObject obj = PrefabFactory.Instance.CreateSlice("clearing");
		
		Clearing clearing = obj.GetComponent<Clearing>();
		clearing.index = index;
		clearing.transform.position += Vector3.forward*index;
		
		clearing.Color();
		if (index == 0)
		{
			clearing.traversability[clearing.traversability.Length/2] = true;
		}
		else
		{
			if (index < 0)
			{
				for (int i = 3 ; i < clearing.walkability.Length-3; ++i)
					clearing.traversability[i] = true;
			}
			else
			{
				clearing.SetTraversability(previousTraversability);
			}
			// Adds one or two interior pieces, since the integer range excludes its upper bound.
			clearing.makeInterior(Random.Range(1,3),false,false);
		}
		
		clearing.makeExterior(false,true,true,true);
		
		if (index > 0)
		{
			clearing.ComputeTraversability();
		}

		return clearing;

	}
}

/*
 * Builds the fixed tutorial slices from the "tutorial" prefab. Each factory follows the same
 * steps: set index and z position, colour the slice, place fences, special obstacles or zombies
 * around a few lane columns, and mark the lanes meant to stay open. Some factories also
 * instantiate a trigger prefab from the triggers array and parent it to the slice. Most then fill
 * the interior with exactly ten obstacles, and every factory finishes with makeExterior using the
 * same arguments. The Blank, Sparse and SparseZombies variants start from the previous slice's
 * traversability and call ComputeTraversability after their changes.
 */
using System;
using UnityEngine;

public class Tutorial : Slice
{
	/// <summary>
	/// These are the lane columns the tutorial layouts build around, here 7, 5 and 4. The factories
	/// offset from them, so secondPathX - 1 is column 3 and centerPathX + 2 is column 7.
	/// </summary>
	private const int firstPathX = 7;
	private const int centerPathX = 5;
	private const int secondPathX = 4;
		
	/// <summary>
	/// Both bounds are equal, so every Random.Range(minObstacles, maxObstacles + 1) call returns
	/// exactly 10.
	/// </summary>
	private const int minObstacles = 10;
	private const int maxObstacles = 10;		

	/// <summary>
	/// This is the prefab key passed to PrefabFactory for every slice built here.
	/// </summary>
	private const string tutID = "tutorial";

	/// <summary>
	/// Trigger prefabs are looked up by position. The factories use indices 1 to 5 and cast each
	/// instance to GameObject, so those slots must hold GameObjects.
	/// </summary>
	public UnityEngine.Object[] triggers;
	
	public Tutorial()
	{
		
	}
	
	/// <summary>
	/// Copies the previous slice's traversability, then forces columns 3, 4 and 5 open before
	/// recomputing. The opening happens after SetTraversability so these lanes are set on top of
	/// the copied values. No interior obstacles are placed.
	/// </summary>
	public static Slice CreateBlank( int index, bool[] previousTraversability )
	{
		GameObject go = PrefabFactory.Instance.CreateSlice(tutID);
		Tutorial tut = go.GetComponent<Tutorial>();
		tut.index = index;
		// The slice moves forward along z by its index from the prefab's position; for example,
		// index 3 adds 3 units.
		tut.transform.position += Vector3.forward * index;
		
		tut.Color();
		
		tut.SetTraversability(previousTraversability);
		// punch
		tut.traversability[secondPathX] = true;
		tut.traversability[centerPathX] = true;
		tut.traversability[secondPathX - 1] = true;
		
		tut.ComputeTraversability();
		tut.makeExterior(false, true, true, true);
		return tut;
	}
	
	/// <summary>
	/// The layout depends on index. Above 0, columns 4 and 6 get fences. At -1 or -2, those columns
	/// are marked traversable instead. At exactly 0, a special obstacle goes at column 4. Below -2,
	/// no lane work is done and the centre lane is not marked. At -2 and above, column 5 is marked
	/// traversable.
	/// </summary>
	public static Slice CreateCenterPath( int index )
	{
		GameObject go = PrefabFactory.Instance.CreateSlice(tutID);
		Tutorial tut = go.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		
		tut.Color();		
		
		if ( index >= -2 )
		{
			if(index > 0)
			{
				tut.createFenceObstacle(secondPathX, 0, 1);
				tut.createFenceObstacle(secondPathX + 2, 0, 1);				
			}
			else if(index == -1 || index == -2)
			{
				tut.traversability[secondPathX] = true;
				tut.traversability[secondPathX + 2] = true;
			}
			else
			{
				tut.createSpecialObstacle(secondPathX, 0, 0);
			}
			
			tut.traversability[centerPathX] = true;
		}
		
		// With int bounds Random.Range excludes the upper one, hence the + 1.
		tut.makeInterior(UnityEngine.Random.Range(minObstacles, maxObstacles + 1), false, false);
		tut.makeExterior(false, true, true, true);
		return tut;
	}
	
	/// <summary>
	/// Fences every column except 4, marks only column 4 traversable, and places trigger 5 at
	/// column 4. Unlike most factories here, it does not call makeInterior.
	/// </summary>
	public static Slice CreateSecondPathExit( int index )
	{
		GameObject go = PrefabFactory.Instance.CreateSlice(tutID);
		Tutorial tut = go.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		
		tut.Color();		
		
		// i runs from 0 to 2, stopping before secondPathX - 1; column 3 gets its own call next.
		for(int i = 0; i < secondPathX - 1; ++i)
		{
			tut.createFenceObstacle(i, 0, 0);
		}
		
		tut.createFenceObstacle(secondPathX - 1, 1, 0);
		tut.createFenceObstacle(centerPathX, 4, 0);
		
		tut.traversability[secondPathX] = true;
		
		// The bound comes from walkability, so this covers every column from 5 to the slice's
		// last, whatever the slice width.
		for(int i = centerPathX; i < tut.walkability.Length; ++i)
		{
			tut.createFenceObstacle(i, 0, 0);
		}
		
		// The trigger sits at the slice's surface height and is parented so it moves and is
		// destroyed with the slice.
		GameObject backTrigger = (GameObject)Instantiate(tut.triggers[5]);
		backTrigger.transform.position = new Vector3(secondPathX, tut.SurfaceHeight(), index);
		backTrigger.transform.parent = tut.transform;
		tut.makeExterior(false, true, true, true);
		return tut;
	}
	/// <summary>
	/// Fences columns 3 and 5 and marks column 4 traversable, leaving a one-lane corridor.
	/// </summary>
	public static Slice CreateSecondPath( int index )
	{
		GameObject go = PrefabFactory.Instance.CreateSlice(tutID);
		Tutorial tut = go.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		
		tut.Color();		
		tut.createFenceObstacle(secondPathX - 1, 0, 1);
		tut.createFenceObstacle(centerPathX, 0, 1);
		tut.traversability[secondPathX] = true;

		tut.makeInterior(UnityEngine.Random.Range(minObstacles, maxObstacles + 1), false, false);
		tut.makeExterior(false, true, true, true);
		return tut;
	}
	
	/// <summary>
	/// Fences columns 6 and 7 (column 6 twice, with different arguments), then fences 3 and 5.
	/// Column 4 is left as the marked lane.
	/// </summary>
	public static Slice CreateSecondPathBlockage( int index )
	{
		GameObject go = PrefabFactory.Instance.CreateSlice(tutID);
		Tutorial tut = go.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		
		tut.Color();
		
		tut.createFenceObstacle(centerPathX + 1, 4, 0);
		// Counts down, so i takes 7 and then 6.
		for(int i = centerPathX + 2; i > centerPathX; --i)
		{
			tut.createFenceObstacle(i, 0, 0);
		}

		tut.createFenceObstacle(secondPathX - 1, 2, 0);
		tut.createFenceObstacle(centerPathX, 0, 1);
		tut.traversability[secondPathX] = true;
		
		
		tut.makeInterior(UnityEngine.Random.Range(minObstacles, maxObstacles + 1), false, false);
		tut.makeExterior(false, true, true, true);
		return tut;
	}
	
	/// <summary>
	/// A zombie at column 7, marked traversable, is flanked by special obstacles at columns 6 and
	/// 8. Column 4 is also marked open between fences at 3 and 5. AddZombie may return null, and in
	/// that case the tutorial-enemy setup is skipped.
	/// </summary>
	public static Slice CreateSecondPathZombie( int index )
	{
		GameObject go = PrefabFactory.Instance.CreateSlice(tutID);
		Tutorial tut = go.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		
		tut.Color();
		
		tut.createSpecialObstacle(centerPathX + 1, firstPathX - 4, 0);
		Enemy e = tut.AddZombie(centerPathX + 2);
		if(e != null)
		{
			e.MakeTutorialEnemy();
		}
		tut.createSpecialObstacle(centerPathX + 3, firstPathX - 4, 0);

		tut.createFenceObstacle(secondPathX - 1, 0, 1);
		tut.createFenceObstacle(centerPathX, 0, 1);
		tut.traversability[centerPathX + 2] = true;
		tut.traversability[secondPathX] = true;
		
		tut.makeInterior(UnityEngine.Random.Range(minObstacles, maxObstacles + 1), false, false);
		tut.makeExterior(false, true, true, true);
		return tut;
	}
	
	/// <summary>
	/// Fences columns 6, 7 and 8, and 4, while column 5 is marked traversable. Column 6 gets a
	/// second fence call with different arguments.
	/// </summary>
	public static Slice CreateFirstKinkPre( int index )
	{
		GameObject go = PrefabFactory.Instance.CreateSlice(tutID);
		Tutorial tut = go.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		
		tut.Color();
		
		for(int i = centerPathX + 1; i <= centerPathX + 2; ++i)
		{
			tut.createFenceObstacle(i, 0, 0);
		}
		
		
		tut.createFenceObstacle(centerPathX + 3, firstPathX - 4, 0);
		tut.createFenceObstacle(centerPathX + 1, 1, 0);
		tut.createFenceObstacle(secondPathX, 0, 1);
		tut.traversability[centerPathX] = true;
		
		tut.makeInterior(UnityEngine.Random.Range(minObstacles, maxObstacles + 1), false, false);
		tut.makeExterior(false, true, true, true);
		return tut;
	}
	
	/// <summary>
	/// Fences columns 4 and 8, marks columns 5, 6 and 7 traversable, and places trigger 1 at column
	/// 5.
	/// </summary>
	public static Slice CreateFirstKink( int index )
	{
		GameObject go = PrefabFactory.Instance.CreateSlice(tutID);
		Tutorial tut = go.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		
		tut.Color();
		
		tut.createFenceObstacle(secondPathX, 0, 1);
		tut.createFenceObstacle(firstPathX + 1, 0, 1);
		
		for(int i = centerPathX; i <= centerPathX + 2; ++i)
		{
			tut.traversability[i] = true;
		}
		
		GameObject kinkTrigger = (GameObject)Instantiate(tut.triggers[1]);
		kinkTrigger.transform.position = new Vector3(centerPathX, tut.SurfaceHeight(), index);
		kinkTrigger.transform.parent = tut.transform;
		
		tut.makeInterior(UnityEngine.Random.Range(minObstacles, maxObstacles + 1), false, false);
		tut.makeExterior(false, true, true, true);
		return tut;
	}
	
	/// <summary>
	/// Keeps column 7 open beside a fence at 8, and fences columns 5 and 6 (6 twice). It marks
	/// column 5 traversable and places trigger 2 at column 7.
	/// </summary>
	public static Slice CreateFirstKinkPost( int index )
	{
		GameObject go = PrefabFactory.Instance.CreateSlice(tutID);
		Tutorial tut = go.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		
		tut.Color();
		
		tut.createFenceObstacle(firstPathX + 1, 0, 1);
		tut.traversability[firstPathX] = true;
		
		tut.createFenceObstacle(centerPathX + 1, 2, 0);
		// The loop body runs once, for i = 5.
		for(int i = centerPathX; i < centerPathX + 1; ++i)
		{
			tut.createFenceObstacle(i, 0, 0);
		}
				
		tut.createFenceObstacle(firstPathX - 1, 1, 0);
		
		tut.traversability[centerPathX] = true;
		
		GameObject kinkPostTrigger = (GameObject)Instantiate(tut.triggers[2]);
		kinkPostTrigger.transform.position = new Vector3(firstPathX, tut.SurfaceHeight(), index);
		kinkPostTrigger.transform.parent = tut.transform;
				
		tut.makeInterior(UnityEngine.Random.Range(minObstacles, maxObstacles + 1), false, false);
		tut.makeExterior(false, true, true, true);
		return tut;
	}
	
	/// <summary>
	/// Column 7 is marked open beside a fence at 8, and columns 4 to 6 are fenced. Column 3 is
	/// fenced, column 4 is also marked traversable, column 2 gets a special obstacle, and columns 2
	/// to 0 get plain obstacles. Trigger 2 is placed at column 7.
	/// </summary>
	public static Slice CreateSecondKinkPre( int index )
	{
		GameObject go = PrefabFactory.Instance.CreateSlice(tutID);
		Tutorial tut = go.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		
		tut.Color();		
		
		tut.createFenceObstacle(firstPathX + 1, 0, 1);
		tut.traversability[firstPathX] = true;
		
		tut.createFenceObstacle(centerPathX + 1, 4, 0);
		for(int i = secondPathX; i < secondPathX + 3; ++i)
		{
			tut.createFenceObstacle(i, 0, 0);
		}
		
		tut.createFenceObstacle(secondPathX - 1, secondPathX - 2, 0);
		tut.traversability[secondPathX] = true;
		tut.createSpecialObstacle(secondPathX - 2, secondPathX - 2, 0);
		
		// Counts down from 2 to 0, placing three plain obstacles.
		for(int i = secondPathX - 2; i >= 0; --i)
		{
			tut.createObstacle(i, 0, 0);
		}
		
		GameObject kinkPostTrigger = (GameObject)Instantiate(tut.triggers[2]);
		kinkPostTrigger.transform.position = new Vector3(firstPathX, tut.SurfaceHeight(), index);
		kinkPostTrigger.transform.parent = tut.transform;
		
		tut.makeInterior(UnityEngine.Random.Range(minObstacles, maxObstacles + 1), false, false);
		tut.makeExterior(false, true, true, true);
		return tut;
	}
	
	/// <summary>
	/// Opens columns 4 to 7 behind a fence at 8 and places trigger 4 at column 5. It puts a special
	/// obstacle at column 3 and a zombie at column 2, which is marked traversable, adds a plain
	/// obstacle at column 1, and places trigger 3 at column 7.
	/// </summary>
	public static Slice CreateSecondKink( int index )
	{
		GameObject go = PrefabFactory.Instance.CreateSlice(tutID);
		Tutorial tut = go.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		
		tut.Color();
		
		tut.createFenceObstacle(firstPathX + 1, 0, 1);
		
		// The bound is inclusive, so columns 4, 5, 6 and 7 are marked.
		for(int i = secondPathX; i <= secondPathX + 3; ++i)
		{
			tut.traversability[i] = true;
		}		
		
		GameObject kinkTrigger = (GameObject)Instantiate(tut.triggers[4]);
		kinkTrigger.transform.position = new Vector3(centerPathX, tut.SurfaceHeight(), index); 
		kinkTrigger.transform.parent = tut.transform;
		
		tut.createSpecialObstacle(secondPathX - 1, secondPathX - 2, 0);
		Enemy e = tut.AddZombie(secondPathX - 2);
		if(e != null)
		{
			e.MakeTutorialEnemy();
		}
		tut.traversability[secondPathX - 2] = true;
		tut.createObstacle(secondPathX - 3, 0, 0);
		
		GameObject stayTrigger = (GameObject)Instantiate(tut.triggers[3]);
		stayTrigger.transform.position = new Vector3(firstPathX, tut.SurfaceHeight(), index); 
		stayTrigger.transform.parent = tut.transform;
		
		tut.makeInterior(UnityEngine.Random.Range(minObstacles, maxObstacles + 1), false, false);
		tut.makeExterior(false, true, true, true);
		return tut;
	}
	
	/// <summary>
	/// Fences columns 8, 6, 5 and 3, puts special obstacles at columns 7 and 2, and leaves column 4
	/// as the marked lane. No trigger is added.
	/// </summary>
	public static Slice CreateSecondKinkPost( int index )
	{
		GameObject go = PrefabFactory.Instance.CreateSlice(tutID);
		Tutorial tut = go.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		
		tut.Color();
		
	
		tut.createFenceObstacle(firstPathX + 1, 4, 0); 
		// Runs once, for i = 6.
		for(int i = firstPathX - 1; i < firstPathX; ++i)
		{
			tut.createFenceObstacle(i, 0, 0);
		}
		
		tut.createSpecialObstacle(secondPathX + 3, 2, 0);
		
		tut.createFenceObstacle(centerPathX, 2, 0);
		tut.createFenceObstacle(secondPathX - 1, 0, 1);
		tut.traversability[secondPathX] = true;
		
		tut.createSpecialObstacle(secondPathX - 2, secondPathX - 1, 0);
		
		tut.makeInterior(UnityEngine.Random.Range(minObstacles, maxObstacles + 1), false, false);
		tut.makeExterior(false, true, true, true);
		return tut;
	}
	
	/// <summary>
	/// Fences columns 6 and 8 and marks column 7 traversable between them.
	/// </summary>
	public static Slice CreateFirstPath( int index )
	{
		GameObject go = PrefabFactory.Instance.CreateSlice(tutID);
		Tutorial tut = go.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		
		tut.Color();		
		tut.createFenceObstacle(firstPathX - 1, 0, 1);
		tut.createFenceObstacle(firstPathX + 1, 0, 1);
		tut.traversability[firstPathX] = true;
		
		tut.makeInterior(UnityEngine.Random.Range(minObstacles, maxObstacles + 1), false, false);
		tut.makeExterior(false, true, true, true);
		return tut;
	}
	
	/// <summary>
	/// Same layout as CreateFirstPath, plus trigger 2 at column 7.
	/// </summary>
	public static Slice CreateFirstPathPistol( int index )
	{
		GameObject go = PrefabFactory.Instance.CreateSlice(tutID);
		Tutorial tut = go.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		
		tut.Color();		
		tut.createFenceObstacle(firstPathX - 1, 0, 1);
		tut.createFenceObstacle(firstPathX + 1, 0, 1);
		
		GameObject gunTrigger = (GameObject)Instantiate(tut.triggers[2]);
		gunTrigger.transform.position = new Vector3(firstPathX, tut.SurfaceHeight(), index); 
		gunTrigger.transform.parent = tut.transform;
		tut.traversability[firstPathX] = true;
		
		tut.makeInterior(UnityEngine.Random.Range(minObstacles, maxObstacles + 1), false, false);
		tut.makeExterior(false, true, true, true);
		return tut;
	}	
	
	/// <summary>
	/// Copies the previous traversability and adds a light interior before recomputing.
	/// </summary>
	public static Slice CreateSparse(int index, bool[] previousTraversability)
	{
		GameObject go = PrefabFactory.Instance.CreateSlice(tutID);
		Tutorial tut = go.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		
		tut.Color();		
		
		tut.SetTraversability(previousTraversability);
		// A fixed count of 2, against the 10 used by the other factories that fill the interior.
		tut.makeInterior(2, false, false);
		
		tut.ComputeTraversability();
		tut.makeExterior(false, true, true, true);
		return tut;
	}
	
	/// <summary>
	/// Copies the previous traversability and adds one zombie; there is no interior fill.
	/// </summary>
	public static Slice CreateSparseZombies(int index, bool[] previousTraversability)
	{
		GameObject go = PrefabFactory.Instance.CreateSlice(tutID);
		Tutorial tut = go.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		
		tut.Color();		
		
		tut.SetTraversability(previousTraversability);
		// The int Range excludes Length, so the column is any valid index from 0 to Length - 1.
		tut.AddZombie(UnityEngine.Random.Range(0, tut.walkability.Length));
		
		tut.ComputeTraversability();
		tut.makeExterior(false, true, true, true);
		return tut;
	}
}

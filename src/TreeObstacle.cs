/*
 * Builds a cluster of numTrees trees at start, all parented to the obstacle. The first comes from
 * mainTreePool at the obstacle's own position. The others come from extraTreePool, each offset up
 * to 0.4 on x and z. Both selectors sum the weights, draw an integer below the total, and walk the
 * running sum until it passes the draw.
 */
using UnityEngine;

public class TreeObstacle : Obstacle
{
	public int numTrees = 1;
	public ProbabilisticPrefab[] mainTreePool, extraTreePool;
	
	void Start()
	{
		if(mainTreePool.Length == 0 && extraTreePool.Length == 0)
		{
			return;
		}
		for(int i = 0; i < numTrees; i++)
		{
			// When mainTreePool is empty, the first slot falls through to the extra pool instead
			// of staying empty.
			if(i == 0 && mainTreePool.Length > 0)
			{
				Object obj = SelectMainTree();
				if(obj != null)
				{
					GameObject tree = Instantiate(obj, transform.position, transform.rotation) as GameObject;
					tree.transform.parent = transform;
				}
			}
			else if(extraTreePool.Length > 0)
			{
				Object obj = SelectExtraTree();
				if(obj != null)
				{
					GameObject tree = Instantiate(obj, transform.position, transform.rotation) as GameObject;
					tree.transform.position += new Vector3(Random.Range(-0.4f, 0.4f), 0f, Random.Range(-0.4f, 0.4f));
					tree.transform.parent = transform;
				}
			}
		}
	}
	
	private Object SelectMainTree()
	{
		if(mainTreePool.Length == 0)
		{
			return null;
		}
		
		int weightTotal = 0;
		for(int i = 0; i < mainTreePool.Length; i++)
		{
			weightTotal += mainTreePool[i].weight;
		}
		
		// A zero weight total yields 0 here, so the loop finds nothing and the last prefab is
		// returned.
		int choice = Random.Range(0, weightTotal);
		weightTotal = 0;
		for(int i = 0; i < mainTreePool.Length; i++)
		{
			weightTotal += mainTreePool[i].weight;
			if(choice < weightTotal)
			{
				return mainTreePool[i].prefab;
			}
		}
		
		return mainTreePool[mainTreePool.Length - 1].prefab;
	}
	
	private Object SelectExtraTree()
	{
		if(extraTreePool.Length == 0)
		{
			return null;
		}
		
		int weightTotal = 0;
		for(int i = 0; i < extraTreePool.Length; i++)
		{
			weightTotal += extraTreePool[i].weight;
		}
		
		// Example: weights 1, 1 and 2 give a total of 4, so draw 0 picks the first, 1 the second,
		// and 2–3 the third.
		int choice = Random.Range(0, weightTotal);
		weightTotal = 0;
		for(int i = 0; i < extraTreePool.Length; i++)
		{
			weightTotal += extraTreePool[i].weight;
			if(choice < weightTotal)
			{
				return extraTreePool[i].prefab;
			}
		}
		
		return extraTreePool[extraTreePool.Length - 1].prefab;
	}
}

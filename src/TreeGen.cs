/*
 * Randomises a tree at start. It spins the tree to a random yaw and picks one leaf prefab by
 * weighted chance. A copy goes on every attachment point with up to five degrees of extra yaw,
 * parented to the tree.
 */
using UnityEngine;

public class TreeGen : MonoBehaviour
{
	public Transform[] attachmentPoints;
	public ProbabilisticPrefab[] leafPool;
	
	void Start()
	{
		// The integer Random.Range gives whole degrees from 0 to 359.
		transform.Rotate(new Vector3(0f, Random.Range(0, 360), 0f));
		if(attachmentPoints.Length == 0 || leafPool.Length == 0)
		{
			return;
		}
		Object obj = SelectLeaf();
		if(obj != null)
		{
			for(int i = 0; i < attachmentPoints.Length; i++)
			{
				attachmentPoints[i].Rotate(new Vector3(0f, Random.Range(-5f, 5f), 0f));
				GameObject leaf = Instantiate(obj, attachmentPoints[i].position, attachmentPoints[i].rotation) as GameObject;
				leaf.transform.parent = transform;
			}
		}
	}
	
	private Object SelectLeaf()
	{
		if(leafPool.Length == 0)
		{
			return null;
		}
		
		int weightTotal = 0;
		for(int i = 0; i < leafPool.Length; i++)
		{
			weightTotal += leafPool[i].weight;
		}
		
		// Example: weights 3 and 1 give a total of 4, so choices 0–2 pick the first prefab and 3
		// picks the second. If all weights are zero, the choice is 0, no entry matches, and the
		// last prefab is returned.
		int choice = Random.Range(0, weightTotal);
		weightTotal = 0;
		for(int i = 0; i < leafPool.Length; i++)
		{
			weightTotal += leafPool[i].weight;
			if(choice < weightTotal)
			{
				return leafPool[i].prefab;
			}
		}
		
		return leafPool[leafPool.Length - 1].prefab;
	}
}

/*
 * Removes its game object at start when the low-quality flag is 1.
 */
using UnityEngine;

public class DeleteInLowQualityMode : MonoBehaviour
{
	void Start ()
	{
		if(GameData.lowQualityMode == 1)
		{
			Destroy(gameObject);
		}
	}
}

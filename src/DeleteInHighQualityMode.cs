/*
 * Removes its game object at start when the low-quality flag is 0.
 */
using UnityEngine;

public class DeleteInHighQualityMode : MonoBehaviour
{
	void Start ()
	{
		if(GameData.lowQualityMode == 0)
		{
			Destroy(gameObject);
		}
	}
}

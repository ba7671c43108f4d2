/*
 * Applies one material to every renderer under each listed part, including nested children.
 */
using UnityEngine;

public class Colorable : MonoBehaviour
{
	public GameObject[] colorableParts;

	public void Color(Material mat)
	{
		for(int i = 0; i < colorableParts.Length; i++)
		{
			foreach(Renderer r in colorableParts[i].GetComponentsInChildren<Renderer>())
			{
				r.material = mat;
			}
		}
	}
}

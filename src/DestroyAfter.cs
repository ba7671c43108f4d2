/*
 * Destroys its game object time seconds after Start, five by default.
 */
using UnityEngine;

public class DestroyAfter : MonoBehaviour 
{
	public float time = 5;

	void Start () 
	{
		Destroy(gameObject,time);
	}
}

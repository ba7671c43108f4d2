/*
 * Destroys its game object time seconds after Start, by default at that frame's end.
 */
using UnityEngine;

public class DestroyIn : MonoBehaviour 
{
	public float time = 0;
	
	void Start () 
	{
		Destroy(gameObject,time);
	}
}

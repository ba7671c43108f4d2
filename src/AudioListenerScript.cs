/*
 * Each frame moves this object to the followed transform's x, keeping its own y and z.
 */
using UnityEngine;

public class AudioListenerScript : MonoBehaviour
{
	public Transform follow;
 	private Transform thisTransform;
 
	void Start () 
	{
		thisTransform = transform;
	}
 
	void Update()
	{
		Vector3 newPosition = new Vector3(follow.position.x, (thisTransform.position.y), thisTransform.position.z);
		thisTransform.position = newPosition;
	}
}

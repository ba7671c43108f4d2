/*
 * Start has an empty body, so the component changes nothing at runtime.
 */
using UnityEngine;

public class DestroyIfAmazon : MonoBehaviour
{
	void Start ()
	{
	}
}

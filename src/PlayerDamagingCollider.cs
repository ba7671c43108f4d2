/*
 * Moves a damage volume into place, multiplies its prefab scale by the given scale component by
 * component, and destroys it after ttl seconds. For example, a scale of (2, 1, 1) doubles only x.
 */
using UnityEngine;

public class PlayerDamagingCollider : MonoBehaviour
{
	public int damage;
	
	public void Init(Vector3 position, Vector3 scale, float ttl)
	{
		transform.position = position;
		
		Vector3 localScale = transform.localScale;
		localScale.Scale (scale);
		transform.localScale = localScale;
		
		//Self destruct after TTL
		Destroy (gameObject, ttl);
	}
}

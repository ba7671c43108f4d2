/*
 * A Gibs created through PrefabFactory. When it starts, it waits for its inherited ttl and then
 * spawns explosionEffect at its position with a random rotation.
 */
using UnityEngine;
using System.Collections;

public class Grenade : Gibs {
	public GameObject explosionEffect;

	public static Grenade Create(Vector3 position, Quaternion rotation) {
		GameObject grenadeGameObject = PrefabFactory.Instance.CreateGrenade();
		Grenade grenade = grenadeGameObject.GetComponent<Grenade> ();
		grenade.transform.position = position;
		grenade.transform.rotation = rotation;

		return grenade;
	}

	void Start () {
		StartCoroutine(WaitThenExplode(this.ttl));
	}

	IEnumerator WaitThenExplode(float waitTime) {
	    // Waits 0.01 s less than ttl, so the explosion spawns just before that time is up.
	    yield return new WaitForSeconds(waitTime - 0.01f);

		if (explosionEffect != null) {
			// The explosion that the grenade puts out
			Instantiate (explosionEffect, this.transform.position, Random.rotation);
		}
	}
}

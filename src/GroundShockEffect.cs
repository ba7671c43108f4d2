/*
 * Spawns a ground shock that deals damage for ttl seconds, then disables its damage child and
 * stops its particle systems so emitted particles fade out. Create sets ttl before Start reads it,
 * and the object is destroyed after four times ttl.
 */
using UnityEngine;
using System.Collections;

public class GroundShockEffect : MonoBehaviour {
	public GameObject damage;
	private float ttl;

	public static GroundShockEffect Create(Vector3 position, float time) {
		GameObject gameObject = PrefabFactory.Instance.CreateGroundShockEffect();
		GroundShockEffect groundShockEffect = gameObject.GetComponent<GroundShockEffect> ();
		groundShockEffect.transform.position = position;
		groundShockEffect.ttl = time;
		Destroy(gameObject, time * 4);

		return groundShockEffect;
	}

	void Start () {
		StartCoroutine(WaitAndStop(this.ttl));
	}
	
	IEnumerator WaitAndStop(float waitTime) {
		yield return new WaitForSeconds(waitTime);

		damage.SetActive(false);

		// Stop all the particle systems, but let them expire in the world
		foreach(ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) {
			ps.Stop();
		}
	}
}

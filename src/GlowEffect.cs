/*
 * Creates a glow from PrefabFactory at a position and schedules its destruction after the given
 * number of seconds.
 */
using UnityEngine;

public class GlowEffect : MonoBehaviour {
	public static GlowEffect Create(Vector3 position, float time) {
		GameObject glowEffectObject = PrefabFactory.Instance.CreateGlowEffect();
		GlowEffect glowEffect = glowEffectObject.GetComponent<GlowEffect> ();
		glowEffect.transform.position = position;
		Destroy(glowEffectObject, time);

		return glowEffect;
	}
}

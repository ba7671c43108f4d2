/*
 * A hazard that keeps striking random ground points around its emitter. Create configures a coil
 * built by the prefab factory, and Start launches concurrentArcs independent ArcLoop coroutines.
 * Each loop picks a target, waits, shows a glow for one second, plays its sparks, then draws a
 * bolt and a ground shock, and finally starts a fresh loop.
 */
using UnityEngine;
using System.Collections;

public class TeslaCoil : MonoBehaviour {
  private const float glowTime = 1f;
  private const float sparkEffectTime = 0.1f;
  private const float shockTime = 0.4f;
  private const float arcTime = 0.2f;

  public Transform emitter;
  public Color startColor;
  public Color endColor;
  public ParticleSystem[] sparks;

  private float range;
  private float minPeriod;
  private float maxPeriod;
  private int concurrentArcs;
  private bool keepArcing = true;

  public static TeslaCoil Create(float range, float minPeriod, float maxPeriod, int concurrentArcs) {
    GameObject tcObj = PrefabFactory.Instance.CreateTeslaCoil();
    TeslaCoil tc = tcObj.GetComponent<TeslaCoil>();
    tc.range = range;
    tc.minPeriod = minPeriod;
    tc.maxPeriod = maxPeriod;
    tc.concurrentArcs = concurrentArcs;
    return tc;
  }

  void Start() {
    StartArcing();
  }

  private void StartArcing() {
    for (int i = 0; i < concurrentArcs; i++) {
      StartCoroutine(ArcLoop(true));
    }
  }

  IEnumerator ArcLoop(bool first) {
    // Once the coil is destroyed this check fails and the loop ends without rescheduling.
    if (this != null) {
      // The target is offset from the emitter by up to range in x and z, then rounded to whole
      // units, so 3.2 plus 1.6 becomes 5.
      Vector3 space = new Vector3(Mathf.Round(emitter.position.x + Random.Range(-range, range)),
          transform.position.y,
          Mathf.Round(emitter.position.z + Random.Range(-range, range)));
      // Targets within one unit of the coil are skipped; the loop reschedules on the next frame.
      if ((space - transform.position).magnitude > 1f) {
        // The first strike may come at once; later strikes wait at least minPeriod.
        float delay = Random.Range(first ? 0 : minPeriod, maxPeriod);
        yield return new WaitForSeconds(delay);
        if (GameData.gameState != GameState.PAUSED) {
          // Preview
          GlowEffect.Create(space, glowTime);

          // Spark
          float sparkTime = sparks.Length == 0 ? 0 : sparkEffectTime / sparks.Length;
          // The first spark plays 0.9 s into the glow and the rest share the remaining 0.1 s, so
          // four sparks play at 0.9, 0.925, 0.95 and 0.975 s.
          for (int i = 0; i < sparks.Length; i++) {
            if (i == 0) {
              yield return new WaitForSeconds(glowTime - sparkEffectTime);
            }
            else {
              yield return new WaitForSeconds(sparkTime);
            }
            sparks[i].Play();
          }

          // Checked again because a pause may start during the waits above.
          if (GameData.gameState != GameState.PAUSED) {
            // Create bolt
            LightningEffect.Create(emitter.position, space, arcTime, startColor, endColor);

            // Shock
            GroundShockEffect.Create(space, shockTime);
          }
        }
      }
      else {
        yield return null;
      }
      StartCoroutine(ArcLoop(false));
    }
  }
}

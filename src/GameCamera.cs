/*
 * Camera effects driven through static calls on the instance stored in Awake; calls made before
 * any Awake do nothing. A damage effect sets a flag that a coroutine clears after 0.3 seconds, and
 * while it is set Update adds a Perlin-noise offset to the position. A death effect lowers the
 * target orthographic size once; Update then eases the size toward it every frame and, if shaking
 * was asked for, adds a noise offset whose amplitude decays.
 */
using UnityEngine;
using System.Collections;

public class GameCamera : MonoBehaviour
{
    const float zoomSpeed = 1;
    const float zoomedOrthoFactor = 0.8f;
    const float shakeSpeedX = 8;
    const float shakeSpeedY = 8;
    const float shakeDistDecay = 0.05f;
    static GameCamera gameCamera;
    
    bool isDoingDeathEffect;
    bool isShaking;
    float shakeDistX = 0.1f;
    float shakeDistY = 0.1f;
    bool isDoingDamageEffect;
    float targetOrthoSize;

    public static void DoDeathEffect(bool shake = true)
    {
        if (gameCamera != null)
        {
            gameCamera.doDeathEffect(shake);
        }
    }

    public static void DoDamageEffect()
    {
        if (gameCamera != null)
        {
            gameCamera.doDamageEffect();
        }
    }

    void doDeathEffect(bool shake)
    {
        isShaking = isShaking || shake;

        // A later death call can still turn shaking on, but cannot shrink the view again.
        if (isDoingDeathEffect)
        {
            return;
        }

        // For a size of 5 the target becomes 4, which zoomSpeed 1 reaches after 1 second.
        targetOrthoSize *= zoomedOrthoFactor;
        CameraFollow.TargetPlayer();
        isDoingDeathEffect = true;
    }

    void doDamageEffect()
    {
        // A running death effect blocks damage shakes, and an active damage shake is neither
        // restarted nor extended.
        if (isDoingDeathEffect || isDoingDamageEffect)
        {
            return;
        }

        isDoingDamageEffect = true;
        StartCoroutine(WaitThenStopDamageEffect(0.3f));
    }

    IEnumerator WaitThenStopDamageEffect(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        isDoingDamageEffect = false;
    }

    void Awake()
    {
        gameCamera = this;
        targetOrthoSize = camera.orthographicSize;
    }

    void Update()
    {
        if (isDoingDamageEffect)
        {
            transform.position += transform.right * (Mathf.PerlinNoise(Time.time * shakeSpeedX, 0) - 0.5f) * shakeDistX;
            transform.position += transform.up * (Mathf.PerlinNoise(Time.time * shakeSpeedY, 1) - 0.5f) * shakeDistY;
        }

        if (!isDoingDeathEffect)
        {
            return;
        }

        camera.orthographicSize = Mathf.MoveTowards(camera.orthographicSize, targetOrthoSize, zoomSpeed * Time.deltaTime);

        if (isShaking)
        {
            transform.position += transform.right * (Mathf.PerlinNoise(Time.time * shakeSpeedX, 0) - 0.5f) * shakeDistX;
            transform.position += transform.up * (Mathf.PerlinNoise(Time.time * shakeSpeedY, 1) - 0.5f) * shakeDistY;

            // Each amplitude falls by 0.05 per second, so the starting 0.1 reaches zero after 2
            // seconds and the death shake stops.
            shakeDistX = Mathf.MoveTowards(shakeDistX, 0, Time.deltaTime * shakeDistDecay);
            shakeDistY = Mathf.MoveTowards(shakeDistY, 0, Time.deltaTime * shakeDistDecay);
        }
    }
}

/*
 * Shakes the camera: Shake sets statics shared by every instance, and each Update resets the
 * camera to its start, then, while duration remains, adds a random offset and subtracts deltaTime
 * times the decrease factor.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    static float shakeDuration;
    static float shakeAmount;
    static float shakeDecreaseFactor;

    Vector3 originalPosition;

    void Start()
    {
        originalPosition = transform.position;
    }

    public static void Shake(float duration, float amount, float decreaseFactor)
    {
        shakeDuration = duration;
        shakeAmount = amount;
        shakeDecreaseFactor = decreaseFactor;
    }

    void Update()
    {
        transform.position = originalPosition;
        if (shakeDuration > 0)
        {
            transform.position += (Vector3)(Random.insideUnitCircle * shakeAmount);
            shakeDuration -= Time.deltaTime * shakeDecreaseFactor;
        }
    }
}

/*
 * Shakes the object's local position while the static shakeDuration is positive, which any script
 * can set; X and Z restart each frame from the position captured in OnEnable.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public static float shakeDuration = 0f;

    private Vector3 originalPos;

    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    void OnEnable()
    {
        originalPos = transform.localPosition;
    }

    void Update()
    {
        //if there is duration for the shake, it will change the local position
        if (shakeDuration > 0)
        {
            transform.localPosition = new Vector3(originalPos.x, transform.localPosition.y, originalPos.z) + Random.insideUnitSphere * shakeAmount;

            // With decreaseFactor 1, a duration of 0.6 shakes for about 0.6 seconds.
            shakeDuration -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shakeDuration = 0f;
            transform.localPosition = new Vector3(originalPos.x, transform.localPosition.y, originalPos.z);
        }
    }
}

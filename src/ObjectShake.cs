using UnityEngine;

/// <summary>
/// Enabled with a shakeDuration, shakes the local position until the duration has run down, then
/// puts it back and switches itself off.
/// </summary>
public class ObjectShake : MonoBehaviour
{
    public float shakeDuration;
    public float shakeAmount = 0.7f;
    Vector3 originalPosition;

    void OnEnable()
    {
        originalPosition = transform.localPosition;
    }

    void Update()
    {
        if (shakeDuration > 0)
        {
            transform.localPosition = originalPosition + Random.insideUnitSphere * shakeAmount;
            shakeDuration -= Time.deltaTime;
        }
        else
        {
            transform.localPosition = originalPosition;
            enabled = false;
        }
    }
}

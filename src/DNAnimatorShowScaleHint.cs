using UnityEngine;

/// <summary>
/// Pulses the object's scale from its own Update, so destroying the component stops it.
/// </summary>
public class DNAnimatorShowScaleHint : MonoBehaviour
{
    public float scale = 0.1f;
    public float speed = 4f;

    Vector3 origScale;
    float liveTime;

    void Start()
    {
        origScale = transform.localScale;
    }

    void Update()
    {
        liveTime += Time.deltaTime;
        transform.localScale = origScale * (1f + Mathf.Abs(Mathf.Sin(liveTime * speed)) * scale);
    }
}

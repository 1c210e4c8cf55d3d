using UnityEngine;

/// <summary>
/// A dead hangman's soul: it rises swaying around the x it was given, fades out over its life and
/// is then destroyed.
/// </summary>
public class SoulController : MonoBehaviour {

    const float LIFE_TIME = 2f;
    const float RISE_SPEED = 150f;

    SpriteRenderer sprite;
    float x;
    float liveTime;

    void Awake() {
        sprite = GetComponent<SpriteRenderer>();
    }

    public void SetX(float x) {
        this.x = x;
    }

    void Update() {
        liveTime += Time.deltaTime;

        // Sways 30 units to each side of x while it rises.
        transform.localPosition = new Vector3(x + Mathf.Sin(liveTime * 4f) * 30f,
                                              transform.localPosition.y + RISE_SPEED * Time.deltaTime,
                                              transform.localPosition.z);
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, Mathf.Clamp01(1f - liveTime / LIFE_TIME));

        if (liveTime >= LIFE_TIME) {
            Destroy(gameObject);
        }
    }
}

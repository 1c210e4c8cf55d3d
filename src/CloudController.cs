using UnityEngine;

/// <summary>
/// A cloud drifting slowly to the left at its own speed.
/// </summary>
public class CloudController : MonoBehaviour {

    float speed;

    void Start() {
        speed = Random.Range(10f, 30f);
    }

    void Update() {
        transform.localPosition += new Vector3(-speed * Time.deltaTime, 0f);
    }
}

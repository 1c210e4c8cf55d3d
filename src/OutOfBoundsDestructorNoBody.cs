using UnityEngine;

/// <summary>
/// Like OutOfBoundsDestructor, but it does nothing until Activate is called (a frog starts falling
/// only when it is hit).
/// </summary>
public class OutOfBoundsDestructorNoBody : MonoBehaviour {

    Camera cullingCamera;
    bool active = false;

    public void SetCamera(Camera culling_camera) {
        cullingCamera = culling_camera;
    }

    public void Activate() {
        active = true;
    }

    void Update() {
        if (!active || cullingCamera == null)
            return;

        Vector3 d = transform.position - cullingCamera.transform.position;
        if (Mathf.Abs(d.x) > 600f || Mathf.Abs(d.y) > Constants.SCREEN_HEIGHT / 2f + 100f) {
            Destroy(gameObject);
        }
    }
}

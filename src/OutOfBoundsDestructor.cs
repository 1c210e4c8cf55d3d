using UnityEngine;

/// <summary>
/// Destroys the object once it is well out of the camera's view: more than 600 units sideways, or
/// more than half a screen plus 100 vertically, as HangmanController does. An object parsed into the
/// next level starts out of view, so it must have been in view before.
/// </summary>
public class OutOfBoundsDestructor : MonoBehaviour {

    Camera cullingCamera;
    bool wasInView = false;

    public void SetCamera(Camera culling_camera) {
        cullingCamera = culling_camera;
    }

    protected virtual void Update() {
        Vector3 d = transform.position - cullingCamera.transform.position;
        bool outOfView = Mathf.Abs(d.x) > 600f || Mathf.Abs(d.y) > Constants.SCREEN_HEIGHT / 2f + 100f;
        if (!outOfView) {
            wasInView = true;
        }
        else if (wasInView) {
            Destroy(gameObject);
        }
    }
}

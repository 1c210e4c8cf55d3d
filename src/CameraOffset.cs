using UnityEngine;

/// <summary>
/// Keeps the camera offset of the level the object was parsed into.
/// </summary>
public class CameraOffset : MonoBehaviour {

    Vector3 cameraOffset;

    public void SetCameraOffset(Vector3 camera_offset) {
        cameraOffset = camera_offset;
    }
}

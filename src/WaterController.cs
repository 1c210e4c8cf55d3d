/*
 * Scrolls two water layers in opposite directions, bobbing them out of phase near the camera, and
 * moves a physics object to the camera's x each frame. SetCamera must run before the first Update.
 */
using UnityEngine;

public class WaterController : MonoBehaviour {
    public SpriteRenderer frontLayer;
    public SpriteRenderer backLayer;
    public GameObject physics;
    private float liveTime = 0;

    float waveSize;
    Camera objectsCamera;

    const float frontVelocity = 25;
    const float backVelocity = -25;

    float backLayerY, frontLayerY;

    const float sinAmplitude = 4;

    void Start() {
        // The wrap length for both layers is one nineteenth of the front layer's width.
        waveSize = frontLayer.bounds.size.x / 19;
        backLayerY = backLayer.transform.localPosition.y;
        frontLayerY = frontLayer.transform.localPosition.y;
    }

    public void FirstUpdate() {
        liveTime += Time.deltaTime;
        // Subtracting the camera's x, taking the remainder and adding it back keeps the layer
        // within one wrap length of the camera; C# % keeps the dividend's sign.
        backLayer.transform.localPosition = new Vector3((liveTime * backVelocity - objectsCamera.transform.localPosition.x) % waveSize + objectsCamera.transform.localPosition.x, backLayerY + Mathf.Sin(liveTime * 3) * sinAmplitude, 0.6f);

        //частота * время + начальная_фаза
        frontLayer.transform.localPosition = new Vector3((liveTime * frontVelocity - objectsCamera.transform.localPosition.x) % waveSize + objectsCamera.transform.localPosition.x, frontLayerY + Mathf.Sin(-liveTime * 3) * sinAmplitude, -0.4f);
        physics.transform.localPosition = new Vector3(objectsCamera.transform.localPosition.x, physics.transform.localPosition.y);
    }

    void Update() {
        FirstUpdate();
    }

    public void SetCamera(Camera camera) {
        this.objectsCamera = camera;
    }
}

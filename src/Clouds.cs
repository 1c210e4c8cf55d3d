using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps clouds around the objects camera: a set across its view at the start, then, for each cloud
/// that gets well out of the view (it drifted away or the camera scrolled), a new one beyond the
/// opposite edge. On water levels clouds stay in the upper half, above the water.
/// </summary>
public class Clouds : EmptyUpdatable {

    const int CLOUDS_COUNT = 6;
    // How far past the view's edge a cloud must be to count as gone; new ones start at half that.
    const float MARGIN = 400f;
    const float CLOUDS_Z = 0.6f;

    Camera camera;
    Transform layer;
    List<CloudController> clouds = new List<CloudController>();

    public void SetCamera(Camera camera) {
        this.camera = camera;
    }

    public void SetLayer(Transform layer) {
        this.layer = layer;
    }

    public void SpawnStartClouds(bool water_level) {
        Vector3 center = camera.transform.position;
        for (int i = 0; i < CLOUDS_COUNT; ++i) {
            // One cloud in each of CLOUDS_COUNT columns across the view.
            float x = center.x + HalfWidth() * (-1f + 2f * (i + Random.value) / CLOUDS_COUNT);
            CreateCloud(x, RandomY(center.y, water_level));
        }
    }

    /// <summary>
    /// Runs for every state in the stack, so clouds follow the camera also under other screens.
    /// </summary>
    public override void ForceUpdate(float dt) {
        base.ForceUpdate(dt);

        Vector3 center = camera.transform.position;
        float hw = HalfWidth();
        float hh = camera.orthographicSize;

        for (int i = clouds.Count - 1; i >= 0; --i) {
            Vector3 d = clouds[i].transform.position - center;
            if (Mathf.Abs(d.x) <= hw + MARGIN && Mathf.Abs(d.y) <= hh + MARGIN)
                continue;

            Object.Destroy(clouds[i].gameObject);
            clouds.RemoveAt(i);

            bool water = PlayState.GetInstance().IsWaterLevel();
            if (d.x < -hw - MARGIN) {
                CreateCloud(center.x + hw + MARGIN * 0.5f, RandomY(center.y, water));
            }
            else if (d.x > hw + MARGIN) {
                CreateCloud(center.x - hw - MARGIN * 0.5f, RandomY(center.y, water));
            }
            else if (d.y < 0) {
                CreateCloud(center.x + Random.Range(-hw, hw), center.y + hh + MARGIN * 0.5f);
            }
            else {
                CreateCloud(center.x + Random.Range(-hw, hw), center.y - hh - MARGIN * 0.5f);
            }
        }
    }

    float HalfWidth() {
        return camera.orthographicSize / Constants.ASPECT_RATIO;
    }

    float RandomY(float center_y, bool water_level) {
        float spread = camera.orthographicSize * 0.9f;
        return water_level ? Random.Range(center_y, center_y + spread) : Random.Range(center_y - spread, center_y + spread);
    }

    void CreateCloud(float x, float y) {
        var cloud = PlayState.GetInstance().CreateResource("clouds/cloud_" + Random.Range(1, 7), layer).GetComponent<CloudController>();
        cloud.transform.localPosition = new Vector3(x - layer.position.x, y - layer.position.y, CLOUDS_Z);
        clouds.Add(cloud);
    }
}

/*
 * Draws an aiming arc as a row of dot sprites ending in a head sprite. Awake creates the dots,
 * with a count set by the aim upgrade level, and SetData places and rotates them along a
 * gravity-only path from a launch point and velocity. The position, rotation and power members do
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class Trajectory : MonoBehaviour, IAim{

    List<SpriteRenderer> points;
    List<Vector3> pointsPositions;

	void Awake () {
        points = new List<SpriteRenderer>();
        pointsPositions = new List<Vector3>();

        // Aim levels 1 to 4 pick 5, 7, 8 or 9 dots; any other level indexes outside the array.
        int pointCount = new int[]{5, 7, 8, 9}[GameData.GetInstance().GetAimUpgradeLevel() - 1];

        for (int i = 0; i < pointCount - 1; ++i) {
            SpriteRenderer sprite = Utils.CreateResource("trajectory_point").GetComponent<SpriteRenderer>();
            sprite.transform.SetParent(transform);
            points.Add(sprite);
        }

        {
            SpriteRenderer sprite = Utils.CreateResource("trajectory_point_head").GetComponent<SpriteRenderer>();
            sprite.transform.SetParent(transform);
            points.Add(sprite);
        }

        // There are pointCount + 2 slots: the start, one per dot, and one past the head, so each
        // dot's facing can use the samples on both sides.
        for (int i = 0; i < pointCount + 2; ++i) {
            pointsPositions.Add(Vector3.zero);
        }
	}

    public void SetData(Vector2 start_pos_v2, Vector2 speed) {
        Vector3 start_pos = new Vector3(start_pos_v2.x, start_pos_v2.y, -0.7f);
        float gY = Physics2D.gravity.y;

        float t = 0;
        Vector3 lastPos = Vector2.zero;

        pointsPositions[0] = start_pos;
        for (int i = 1; i < pointsPositions.Count; ++i) {
            float distance = 0;
            // Advances time in 0.002 s steps until at least 50 units of path length are covered,
            // so the dots sit about evenly along the curve rather than evenly in time.
            while(distance < 50) {
                t += 0.002f;
                Vector3 temPos = new Vector3(speed.x * t, speed.y * t + gY * t * t * 0.5f, -0.7f);
                distance += (temPos - lastPos).magnitude;
                lastPos = temPos;
            }

            pointsPositions[i] = start_pos + lastPos;            
        }

        for (int i = 1; i < pointsPositions.Count - 1; ++i) {
            points[i - 1].transform.localPosition = pointsPositions[i];
        }

        for (int i = 0; i < pointsPositions.Count - 2; ++i) {
            Vector2 vec = pointsPositions[i] - pointsPositions[i + 2];
            points[i].transform.localRotation = Quaternion.Euler(0, 0, Utils.RadToGrad(Mathf.Atan2(vec.y, vec.x)));
        }

	}

    public void SetColor(Color color) {
        for (int i = 0; i < points.Count; ++i) {
            // Alpha rises by 0.25 per dot from 0, so the first dot is invisible and the fifth and
            // later ones are fully opaque.
            points[i].color = new Color(color.r, color.g, color.b, i * 0.25f);
        }
    }

    public void Show() {
        foreach (SpriteRenderer rend in points) {
            rend.enabled = true;
        }
    }

    public void Hide() {
        foreach (SpriteRenderer rend in points) {
            rend.enabled = false;
        }
    }

    public void SetPosition(Vector3 pos) {

    }

    public void SetRotation(float angle_grad) {
    
    }

    public void SetPower(float power) {
}

}

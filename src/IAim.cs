/*
 * Contract for an aim display: visibility, colour, placement, rotation, power, and a start
 * position with speed.
 */
using UnityEngine;

public interface IAim
{
    void SetColor(Color color);
    void Show();
    void Hide();
    void SetPosition(Vector3 pos);
    void SetRotation(float angle_grad);
    void SetPower(float power);
    void SetData(Vector2 start_pos, Vector2 speed);
}

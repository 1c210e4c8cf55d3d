/*
 * Drives an aim sprite through the IAim calls, setting its colour, visibility and local transform.
 * The sprite is fetched in Awake, so these calls need Awake to have run first.
 */
using UnityEngine;

public class AimDefault : MonoBehaviour, IAim
{
	private SpriteRenderer sprite;

	void Awake()
	{
		sprite = GetComponent<SpriteRenderer>();
	}

	public void SetColor(Color color)
	{
		sprite.color = color;
	}

	public void Show()
	{
		sprite.enabled = true;
	}
	
	public void Hide()
	{
		sprite.enabled = false;
	}

	public void SetPosition(Vector3 pos)
	{
		transform.localPosition = pos;
	}

	public void SetRotation(float angle_grad)
	{
		// The angle is in degrees about the z axis.
		transform.localRotation = Quaternion.Euler(0.0f, 0.0f, angle_grad);
	}

	public void SetPower(float power)
	{
		// Power stretches only the x axis; a power of 2 gives a scale of (2, 1.2).
		transform.localScale = new Vector2(power, 1.2f);
	}

    public void SetData(Vector2 start_pos, Vector2 speed) { }
}

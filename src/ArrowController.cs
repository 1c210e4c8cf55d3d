using UnityEngine;

/// <summary>
/// A shot arrow: it flies facing its velocity until it sticks in something, and counts the hangmen
/// it saves, so a second rope cut by the same arrow scores 2.
/// </summary>
public class ArrowController : MonoBehaviour
{
	public Rigidbody2D body;

	bool stuck = false;
	int savedCount = 0;
	// The tip can touch two segments of one rope in the same frame, before Save removes the rope's
	// colliders at the frame's end; only the first cut of a frame counts. Ropes stand further apart
	// than an arrow flies in a frame.
	bool cutThisFrame = false;

	Camera cullingCamera;

	public void SetVelocity(Vector2 velocity)
	{
		body.velocity = velocity;
		FaceVelocity();
	}

	public void SetCamera(Camera culling_camera)
	{
		cullingCamera = culling_camera;
	}

	void Update()
	{
		cutThisFrame = false;

		if (!stuck)
			FaceVelocity();

		// Removed once more than 600 units sideways or half a screen plus 100 below the camera; an
		// arrow above the view falls back into it.
		Vector3 d = body.transform.position - cullingCamera.transform.position;
		if (Mathf.Abs(d.x) > 600f || d.y < -Constants.SCREEN_HEIGHT / 2f - 100f)
		{
			PlayState.GetInstance().DestroyArrow(this);
		}
	}

	void FaceVelocity()
	{
		if (body.velocity != Vector2.zero)
			body.transform.localRotation = Quaternion.Euler(0, 0, Utils.RadToGrad(Mathf.Atan2(body.velocity.y, body.velocity.x)));
	}

	public bool CanCutTheRope()
	{
		return !stuck;
	}

	public bool CanStickIn()
	{
		return !stuck;
	}

	public void OnAnyContact()
	{
		stuck = true;
		body.velocity = Vector2.zero;
		body.angularVelocity = 0;
		body.isKinematic = true;
	}

	public void OnCutTheRope()
	{
		if (!cutThisFrame)
			savedCount++;
		cutThisFrame = true;
	}

	public void OnSaveSomebody(HangmanController owner)
	{
		if (owner != null && !owner.IsSaved())
		{
			savedCount++;
			cutThisFrame = true;
		}
	}

	public int GetSavedCount()
	{
		return savedCount;
	}

	public bool WillNotSave()
	{
		return !CanCutTheRope();
	}
}

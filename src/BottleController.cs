using UnityEngine;

/// <summary>
/// A bottle on a level: an arrow's head breaks it into pieces.
/// </summary>
public class BottleController : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.tag == "arrow_head")
		{
			PlayState.GetInstance().CreateBottlePieces(transform.localPosition);
			DNSoundManager.GetInstance().PlaySound("bottle_break", 1f);
			Destroy(gameObject);
		}
	}
}

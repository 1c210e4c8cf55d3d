using UnityEngine;

/// <summary>
/// A hangman's body part: a hit by an arrow's head hurts its hangman.
/// </summary>
public class HangmanBodyController : MonoBehaviour
{
	public HangmanController context;

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.collider.tag == "arrow_head")
		{
			context.OnArrowDamage(PlayState.GetInstance().IsPoisonedArrows());
		}
	}
}

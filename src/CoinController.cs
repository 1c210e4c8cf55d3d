using DG.Tweening;
using UnityEngine;

/// <summary>
/// A star coin on a level. An arrow collects it: it flies up and fades but stays on the level, so
/// PlayState.IsAllStarsCollected can count the level's coins.
/// </summary>
public class CoinController : MonoBehaviour
{
	public int value = 1;

	void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.tag == "arrow_body")
		{
			PlayState.GetInstance().AddCoins(value);
			DNSoundManager.GetInstance().PlaySound("coin", 1f);
			// With the collider gone, no later arrow collects this coin again.
			Destroy(GetComponent<Collider2D>());
			transform.DOLocalMoveY(transform.localPosition.y + 100f, 0.5f);
			GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);
		}
	}
}

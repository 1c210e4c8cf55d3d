/*
 * Water splash particle. It starts at a random scale that tweens to another random scale over 0.7
 * s, and it moves from a random velocity picked in SetVelocity under a downward gravity of 1200
 * units/s². It destroys itself after 5 s.
 */
using UnityEngine;
using DG.Tweening;

public class SplashController : MonoBehaviour 
{
	Vector3 gravity = new Vector3(0, -1200);
	Vector3 velocity;
	public SpriteRenderer waterPic;

	float liveTime;
	public void SetVelocity(float vel)
	{
		velocity = new Vector2(Random.Range(-150f, 150f), Random.Range(300f, 600f));
	}

	void Start()
	{
		transform.localScale = new Vector3(Random.Range(0.18f, 0.3f), Random.Range(0.18f, 0.3f)) * Random.Range(0.2f, 0.8f);
		transform.DOScale(new Vector3(Random.Range(0.18f, 0.3f), Random.Range(0.18f, 0.3f)) * Random.Range(0.2f, 0.8f), 0.7f);
	}

	void Update () 
	{
		velocity += Time.deltaTime * gravity;

		transform.Translate(velocity * Time.deltaTime);
		liveTime += Time.deltaTime;
		if (liveTime > 5) {
			Destroy(gameObject);
		}

	}
}

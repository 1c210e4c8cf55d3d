/*
 * Plays a short challenge-completed banner. The background and localized text fade in while the
 * banner stretches open vertically, stay for about two seconds, then fade out, and the object is
 * destroyed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MessageCompletedController : MonoBehaviour {

    public Text text;
    public SpriteRenderer back;

	// Use this for initialization
	void Start () {
        back.color = new Color(back.color.r, back.color.g, back.color.b, 0f);
        back.DOFade(1f, 0.3f);

        text.color = new Color(text.color.r, text.color.g, text.color.b, 0f);
        text.DOFade(1f, 0.3f);

        transform.localScale = new Vector3(1,0,1);
        transform.DOScaleY(1, 0.4f);

        text.text = DNStringManager.GetInstance().GetString("CHALLENGE_COMPLETED");

        // Text wider than 800 units is scaled down to fit: a preferred width of 1000 gives a scale
        // of 0.8.
        if (text.preferredWidth > 800) {
            text.transform.localScale = Vector3.one * 800f / text.preferredWidth;
        }
        
        // Both fades start after 2.2 seconds and take 0.3, and only the background's fade destroys
        // the object.
        text.DOFade(0, 0.3f).SetDelay(2.2f);
        back.DOFade(0, 0.3f).SetDelay(2.2f).OnComplete(
            () => {
                Destroy(gameObject);
            });
	}
}

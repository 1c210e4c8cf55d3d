using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hangman's speech bubble. Show pops it in with the SHOOT_THE_ROPE_NOT_ME text; Hide pops it
/// out and deactivates it.
/// </summary>
public class BubbleHint : MonoBehaviour {

    public Text text;

    public void Show() {
        text.text = DNStringManager.GetInstance().GetString(Strings.SHOOT_THE_ROPE_NOT_ME);
        transform.DOKill();
        transform.localScale = Vector3.zero;
        transform.DOScale(1f, 0.3f).SetEase(Ease.OutQuart);
    }

    public void Hide() {
        transform.DOKill();
        transform.DOScale(0f, 0.2f).OnComplete(() => {
            gameObject.SetActive(false);
        });
    }
}

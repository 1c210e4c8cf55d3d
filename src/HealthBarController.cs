/*
 * Shows a character's remaining health by sliding a green bar sideways, and scales the whole bar
 * in and out with tweens.
 */
using DG.Tweening;
using UnityEngine;

public class HealthBarController : MonoBehaviour
{

    public SpriteRenderer greenBar;

    public void HideTemporary()
    {
        // The instant zero scale stays until Show tweens it back to 0.8.
        transform.localScale = Vector3.zero;
    }

    public void Show()
    {
        transform.DOScale(0.8f, 0.35f);
    }

    public void Hide()
    {
        SetProgress(0);
        transform.DOScale(0, 0.35f).OnComplete(() => {
            gameObject.SetActive(false);
        });
    }

    public void SetProgress(float progress)
    {
        // The bar moves left by the missing fraction of its width, divided by 0.8 to match the
        // scale Show tweens to; at progress 0.5 it shifts by half a width divided by 0.8.
        greenBar.transform.localPosition = new Vector3(-(1f - progress) * greenBar.bounds.size.x / 0.8f, 0f, 
                                                                greenBar.transform.localPosition.z);
    }
}
